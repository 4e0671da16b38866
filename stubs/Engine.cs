// Stand-in for the Unity engine's host (UnityEngine): it runs frames over the loaded scene's
// objects, unloads a scene at LoadLevel and sets serialized fields as Unity's scene loader does.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
public static class Engine
{
	// Runs frames in Unity's order: Start before a behaviour's first Update, Update,
	// coroutines and invokes, LateUpdate.
	public static void RunFrames(int count, float deltaTime)
	{
		for (int i = 0; i < count; i++)
		{
			Time.Advance(deltaTime);
			Each(b =>
			{
				if (!b.started)
				{
					b.started = true;
					b.Message("Start");
				}
			});
			Each(b => b.Message("Update"));
			Each(b => { if (b is MonoBehaviour) ((MonoBehaviour)b).RunRoutines(); });
			Each(b => b.Message("LateUpdate"));
		}
	}

	// Sets a field, private [SerializeField] ones included, as the scene loader does.
	public static void SetField(object target, string field, object value)
	{
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
	}

	// Calls the behaviours of the scene at the phase's start that still run when their turn comes.
	static void Each(Action<Behaviour> call)
	{
		var behaviours = new List<Behaviour>();
		foreach (GameObject go in GameObject.scene)
			foreach (Component c in go.components)
				if (c is Behaviour)
					behaviours.Add((Behaviour)c);
		foreach (Behaviour b in behaviours)
			if (Runs(b))
				call(b);
	}

	static bool Runs(Behaviour b)
	{
		return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
	}

	internal static void Unload()
	{
		foreach (GameObject go in GameObject.scene)
		{
			go.destroyed = true;
			foreach (Component c in go.components)
				c.destroyed = true;
		}
		GameObject.scene.Clear();
	}
}

public static class Time
{
	public static float timeScale = 1f;
	public static float deltaTime { get; private set; }
	public static float time { get; private set; }
	public static int frameCount { get; private set; }

	internal static void Advance(float unscaledDeltaTime)
	{
		deltaTime = unscaledDeltaTime * timeScale;
		time += deltaTime;
		frameCount++;
	}
}

public enum LogType { Error, Log }

public static class Application
{
	public delegate void LogCallback(string condition, string stackTrace, LogType type);

	public static event LogCallback logMessageReceived;

	public static string loadedLevelName { get; private set; } = "";

	public static void LoadLevel(string name)
	{
		Engine.Unload();
		loadedLevelName = name;
		Debug.Log("Level loaded: " + name);
	}

	internal static void Report(object message, LogType type)
	{
		Console.WriteLine((type == LogType.Error ? "ERROR: " : "") + message);
		if (logMessageReceived != null)
			logMessageReceived(message.ToString(), "", type);
	}
}

public static class Debug
{
	public static void Log(object message) { Application.Report(message, LogType.Log); }
	public static void LogError(object message) { Application.Report(message, LogType.Error); }
}

// Kept in memory; a key never set gives 0, 0f or "".
public static class PlayerPrefs
{
	static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

	public static int GetInt(string key) { return Get(key, 0); }
	public static float GetFloat(string key) { return Get(key, 0f); }
	public static string GetString(string key) { return Get(key, ""); }
	public static void SetInt(string key, int value) { prefs[key] = value; }
	public static void SetFloat(string key, float value) { prefs[key] = value; }
	public static void SetString(string key, string value) { prefs[key] = value; }
	public static void DeleteAll() { prefs.Clear(); }

	static T Get<T>(string key, T none)
	{
		object value;
		return prefs.TryGetValue(key, out value) && value is T ? (T)value : none;
	}
}

public static class QualitySettings
{
	public static int antiAliasing { get; set; } = 2;
}

[AttributeUsage(AttributeTargets.Field)]
public class SerializeField : Attribute { }
}
