// Boots the host's game for a test: its own temporary prefs file, the event bus cleared, the scenes registered.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class TestKit
{
	public static void Boot()
	{
		EngineHost.PrefsFile = Path.Combine(Path.GetTempPath(), "kingdom-test-" + Guid.NewGuid().ToString("N") + ".prefs");
		foreach (FieldInfo field in typeof(CrossingEvents).GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
			if (typeof(Delegate).IsAssignableFrom(field.FieldType)) field.SetValue(null, null);
		NativeToolkit.Shown.Clear();
		HostGame.Boot();
	}

	public static void Load(string scene)
	{
		EngineHost.LoadScene(scene);
		EngineHost.Frames(1);
	}
}
