// Boots the host's game for a test as a fresh program: its own temporary prefs file, the game's static
// fields (the event buses included) as they start, the scenes registered (the engine's reset clears the device and
// store records).
// Loads a scene or plays the game scene, and has the scene queries and the wait-until the tests share.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Tests share static fields and one engine host, so running them in parallel is turned off.
/// </summary>
public static class TestKit
{
	/// <summary>
	/// Every settable static field, the event buses included, is recorded on first use of TestKit.
	/// Open generic types are skipped because their fields cannot be read, and constants and
	/// readonly fields are skipped because they cannot be set. Restoring puts back each field's
	/// reference, not the contents of an object it points to.
	/// </summary>
	static readonly Dictionary<FieldInfo, object> startValues = typeof(CrossingEvents).Assembly.GetTypes().Append(typeof(ChartboostSDK.Chartboost))
		.Where(type => !type.ContainsGenericParameters)
		.SelectMany(type => type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
		.Where(field => !field.IsLiteral && !field.IsInitOnly)
		.ToDictionary(field => field, field => field.GetValue(null));

	public static void Boot()
	{
		// Each boot gets a new prefs file, so saved data never carries over between tests.
		EngineHost.PrefsFile = Path.Combine(Path.GetTempPath(), "kingdom-test-" + Guid.NewGuid().ToString("N") + ".prefs");
		// The statics are restored before the host boots, which also drops event handlers added by
		// an earlier test.
		foreach (KeyValuePair<FieldInfo, object> start in startValues) start.Key.SetValue(null, start.Value);
		HostGame.Boot();
	}

	// the scene loaded, beforeStart run on it before its first frame
	public static void Load(string scene, Action beforeStart = null)
	{
		EngineHost.LoadScene(scene);
		// beforeStart runs after the load but before the first frame, so the scene's Start sees
		// its changes.
		if (beforeStart != null) beforeStart();
		EngineHost.Frames(1);
	}

	// the game scene loaded after before (the saved data), with arrange applied to Kingdom City's level before its Start;
	// the hero spawned, the player feedback set up
	public static void PlayGame(Action before = null, Action<GameManagerScript> arrange = null)
	{
		Boot();
		if (before != null) before();
		Load("game_scene", () =>
		{
			if (arrange != null) arrange(Obj("GameHeadManager").GetComponent<GameHeadManagerS>().KingdomCity.GetComponent<GameManagerScript>());
		});
		// 1.2 s lets the hero spawn and the player feedback be set up.
		HostGame.Wait(1.2f);
	}

	// a tile with more than ground, road and coins: a hazard or a power-up
	public static bool Hazard(GameObject tile)
	{
		return tile.GetComponentsInChildren<MonoBehaviour>().Any(c => !(c is GroundTile || c is RoadManager || c is GameResourceManager));
	}

	public static Transform Player { get { return GameObject.FindGameObjectWithTag("Player").transform; } }

	// the scene's object of that name, active or not
	public static GameObject Obj(string name) { return EngineHost.LiveObjects.First(o => o.name == name); }

	// the text of the active label of that name
	public static string Label(string name) { return GameObject.Find(name).GetComponent<UILabel>().text; }

	// the T components of the active objects
	public static IEnumerable<T> Live<T>() where T : Component
	{
		return EngineHost.LiveObjects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<T>()).Where(c => c != null);
	}

	// frame by frame until done, at most the seconds; whether it is done
	public static bool Until(Func<bool> done, float seconds)
	{
		// There are at most seconds / FrameStep frames, and done is checked before each one. With
		// a 0.02 s step, 3 s allow at most 150 frames. done is read once more afterwards to take
		// in the last frame.
		for (int i = 0; i < seconds / EngineHost.FrameStep && !done(); i++) EngineHost.Frames(1);
		return done();
	}
}
