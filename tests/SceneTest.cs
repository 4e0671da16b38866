using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The engine stand-in is static state: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts on a new scene, with no saved prefs and time running, and sees the errors logged.
public abstract class SceneTest : IDisposable
{
	protected readonly List<string> errors = new List<string>();

	protected SceneTest()
	{
		Application.LoadLevel("Test");
		PlayerPrefs.DeleteAll();
		Time.timeScale = 1f;
		Application.logMessageReceived += Collect;
	}

	public void Dispose()
	{
		Application.logMessageReceived -= Collect;
	}

	void Collect(string message, string stackTrace, LogType type)
	{
		if (type == LogType.Error)
			errors.Add(message);
	}

	protected static T Add<T>(string name) where T : Component, new()
	{
		return new GameObject(name).AddComponent<T>();
	}

	// Runs frames of 0.1 s for the given seconds of game time.
	protected static void Run(float seconds)
	{
		Engine.RunFrames((int)Math.Round(seconds * 10), 0.1f);
	}
}
