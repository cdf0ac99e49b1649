// Boots the host's game for a test as a fresh program: its own temporary prefs file, the game's static
// fields (the event buses included) as they start, the device and store records cleared, the scenes registered.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class TestKit
{
	static readonly Dictionary<FieldInfo, object> startValues = typeof(CrossingEvents).Assembly.GetTypes().Append(typeof(ChartboostSDK.Chartboost))
		.Where(type => !type.ContainsGenericParameters)
		.SelectMany(type => type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
		.Where(field => !field.IsLiteral && !field.IsInitOnly)
		.ToDictionary(field => field, field => field.GetValue(null));

	public static void Boot()
	{
		EngineHost.PrefsFile = Path.Combine(Path.GetTempPath(), "kingdom-test-" + Guid.NewGuid().ToString("N") + ".prefs");
		foreach (KeyValuePair<FieldInfo, object> start in startValues) start.Key.SetValue(null, start.Value);
		NativeToolkit.Shown.Clear();
		((IDictionary)typeof(KingdomStore).GetField("purchases", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Clear();
		HostGame.Boot();
	}

	public static void Load(string scene)
	{
		EngineHost.LoadScene(scene);
		EngineHost.Frames(1);
	}
}
