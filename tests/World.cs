// Test helpers: a fresh world (engine, persistent folder, process-wide game state) and objects as a scene holds them.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public static class World
{
	/// <summary>A new run of the game: empty world, and a new persistent folder unless one is given (the same device).</summary>
	public static string Fresh(string persistentDir = null)
	{
		persistentDir = persistentDir ?? Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(persistentDir);
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", persistentDir);
		// Downloads go to a closed loopback port unless a test serves them: the remote config fails as offline.
		Environment.SetEnvironmentVariable("UNITY_WWW_REDIRECT", "http://127.0.0.1:9");
		Host.Reset();
		const BindingFlags statics = BindingFlags.NonPublic | BindingFlags.Static;
		typeof(UserData).GetField("_instance", statics).SetValue(null, null);
		typeof(UserData).GetField("_userDataFolder", statics).SetValue(null, null);
		typeof(LevelHintsData).GetField("dataFolder", statics).SetValue(null, Path.Combine(persistentDir, "hintsData"));
		Soomla.Store.SoomlaStandIn.ResetForTests();
		foreach (FieldInfo field in typeof(GameEvents).GetFields(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static))
			if (typeof(Delegate).IsAssignableFrom(field.FieldType)) field.SetValue(null, null);
		return persistentDir;
	}

	/// <summary>Script exceptions are logged by the engine, not thrown: this fails the test on any.</summary>
	public static void NoErrors()
	{
		foreach (string line in Host.Logs)
			if (line.StartsWith("Exception:") || line.StartsWith("Error:")) throw new Xunit.Sdk.XunitException(line);
	}

	public static T Add<T>(string name = null, Transform parent = null) where T : Component
	{
		GameObject go = new GameObject(name ?? typeof(T).Name);
		if (parent != null) go.transform.parent = parent;
		return go.GetComponent<T>() ?? go.AddComponent<T>();
	}
}
