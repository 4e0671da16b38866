using System;
using System.Collections.Generic;
using LanriVan;
using UnityEngine;
using Xunit;
using Event = StrafeRunEventManager.GeneralGUIEvent;

// The engine stand-in is static state: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts on a new scene, with no saved prefs and time running, and sees the errors logged.
public abstract class SceneTest : IDisposable
{
	/// <summary>
	/// Only messages logged as errors are kept.
	/// </summary>
	protected readonly List<string> errors = new List<string>();
	protected readonly List<(Event, object)> published = new List<(Event, object)>();
	/// <summary>
	/// The event manager is static, so subscriptions are kept here and removed in Dispose;
	/// otherwise they would reach later tests.
	/// </summary>
	readonly List<(Event, GenericEventManager.GenericEventCallback)> recorders = new List<(Event, GenericEventManager.GenericEventCallback)>();

	protected SceneTest()
	{
		Application.LoadLevel("Test");
		PlayerPrefs.DeleteAll();
		// Pausing sets timeScale to 0, so each test resets it.
		Time.timeScale = 1f;
		Application.logMessageReceived += Collect;
	}

	public void Dispose()
	{
		Application.logMessageReceived -= Collect;
		foreach (var (e, callback) in recorders)
			StrafeRunEventManager.Unsubscribe(e, callback);
	}

	protected void Record(params Event[] events)
	{
		foreach (Event e in events)
			recorders.Add((e, StrafeRunEventManager.Subscribe(e, o => published.Add((e, o)))));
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
		// seconds * 10 in float can fall just under a whole number, such as 2.9999 for 0.3 s, so
		// it is rounded, not truncated.
		Engine.RunFrames((int)Math.Round(seconds * 10), 0.1f);
	}

	// Scene objects as a scene file would hold them; a prefab is an inactive object.
	protected static GameObject Prefab(string name)
	{
		var prefab = new GameObject(name);
		prefab.SetActive(false);
		return prefab;
	}

	protected static GameObject Child(GameObject parent, string name)
	{
		var child = new GameObject(name);
		// With false the child keeps its local position, rotation and scale.
		child.transform.SetParent(parent.transform, false);
		return child;
	}

	protected static Pool PoolOf(GameObject prefab)
	{
		var pool = Add<Pool>(prefab.name + "Pool");
		pool.prefab = prefab;
		return pool;
	}

	// An enemy: its model at a random height, and the model's "Rigidbody" collider that hits the plane.
	protected static Enemy EnemyPrefab()
	{
		GameObject prefab = Prefab("Enemy");
		var enemy = prefab.AddComponent<Enemy>();
		enemy.model = Child(prefab, "Model");
		enemy.model.AddComponent<EnemyModel>().heightSpawnRange = new Vector2(1, 3);
		enemy.model.AddComponent<Collider2D>();
		// The collider sits on a child named Rigidbody and is tagged Enemy.
		Child(enemy.model, "Rigidbody").AddComponent<Collider>().tag = "Enemy";
		return enemy;
	}

	protected static GameObject CoinPrefab()
	{
		GameObject coin = Prefab("Coin");
		coin.tag = "Currency";
		coin.AddComponent<Enemy>();
		coin.AddComponent<Collider>();
		return coin;
	}

	protected static PlayerController Plane(out AudioSource coinSound)
	{
		var player = Add<PlayerController>("Plane");
		coinSound = player.gameObject.AddComponent<AudioSource>();
		// The private field has no scene to fill it, so it is set here.
		Engine.SetField(player, "coinSound", coinSound);
		player.gameObject.AddComponent<PlaneStats>();
		return player;
	}
}
