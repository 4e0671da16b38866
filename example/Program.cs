// Starts the game on the engine stand-in, doing only the engine's part: it makes the objects of the
// Flight and PlaneCustomiser scenes as their scene files would, runs frames, and delivers the contacts
// that physics would. It prints the events published, the recording calls, the panel and the hangar.
using System;
using System.Collections.Generic;
using LanriVan;
using UnityEngine;
using UnityEngine.UI;
using Event = StrafeRunEventManager.GeneralGUIEvent;

public static class Program
{
	/// <summary>
	/// Seconds per frame passed to RunFrames: at time scale 1, Time.time grows by this much each
	/// frame, so 30 frames make one second.
	/// </summary>
	const float Frame = 1 / 30f;

	/// <summary>
	/// The new object is active and already in the scene, so AddComponent wakes the component at
	/// once, and its Start comes with the next frame that runs.
	/// </summary>
	static T Add<T>(string name) where T : Component, new()
	{
		return new GameObject(name).AddComponent<T>();
	}

	/// <summary>
	/// Deactivated before any component is added, so those components neither wake nor run in
	/// frames; clones that Instantiate makes from it come out active.
	/// </summary>
	static GameObject Prefab(string name)
	{
		var prefab = new GameObject(name);
		prefab.SetActive(false);
		return prefab;
	}

	/// <summary>
	/// SetParent with false leaves the local position at zero, so the child sits exactly at its
	/// parent's world position.
	/// </summary>
	static GameObject Child(GameObject parent, string name)
	{
		var child = new GameObject(name);
		child.transform.SetParent(parent.transform, false);
		return child;
	}

	// The parts of a plane, set on the script's fields of these names: one part each, or three.
	static void Parts(Component script, string[] single, string[] threes)
	{
		foreach (string field in single)
			Engine.SetField(script, field, Child(script.gameObject, field));
		// Each array field gets three children, all with the field's name.
		foreach (string field in threes)
			Engine.SetField(script, field, new[] { Child(script.gameObject, field), Child(script.gameObject, field), Child(script.gameObject, field) });
		// Every script passed in needs a field of this name, since SetField looks the field up and
		// calls SetValue on the result, which throws when no field is found.
		Engine.SetField(script, "cowlingBlendShape", script.gameObject.AddComponent<SkinnedMeshRenderer>());
	}

	/// <summary>
	/// Builds an inactive enemy prefab and a pool that clones it; the clones become the pool's
	/// children, which is how Main finds live enemies. The model's Collider2D takes the bullet
	/// contact, and the grandchild Collider tagged Enemy is what the plane gets in a crash.
	/// </summary>
	static Pool EnemyPool(string name, float movementSpeed, int enemyPoint, bool shootBullets, Pool explosions)
	{
		GameObject prefab = Prefab(name);
		var enemy = prefab.AddComponent<Enemy>();
		enemy.movementSpeed = movementSpeed;
		enemy.enemyPoint = enemyPoint;
		enemy.shootBullets = shootBullets;
		enemy.explosions = explosions;
		enemy.model = Child(prefab, "Model");
		enemy.model.AddComponent<EnemyModel>().heightSpawnRange = new Vector2(-3, 0);
		enemy.model.AddComponent<Collider2D>();
		Child(enemy.model, "Rigidbody").AddComponent<Collider>().tag = "Enemy";
		Engine.SetField(enemy, "enemyBulletInitialPosition", Child(prefab, "BulletStart").transform);
		var pool = Add<Pool>(name + "s");
		pool.prefab = prefab;
		return pool;
	}

	public static void Main()
	{
		// What a saved game holds.
		BoolPrefs.SetBool("AutoRecord", true);
		// PlayerPrefs live in a static dictionary, so these values outlast the LoadLevel below.
		PlayerPrefs.SetString("GameName", "Strafe Run");
		PlayerPrefs.SetInt("Coins", 7);
		PlayerPrefs.SetFloat("Distance", 1234.5f);
		PlayerPrefs.SetInt("TotalCoins", 150);
		PlayerPrefs.SetFloat("SoundLevel", 0.8f);

		// LoadLevel destroys and clears every object in the scene list, so the scene's objects are
		// made only after it.
		Application.LoadLevel("Flight");
		Add<Camera>("Main Camera").tag = "MainCamera";
		Add<StrafeRunEventManager>("StrafeRunEventManager");
		// Each loop pass captures its own e, so every printer names the event it was subscribed
		// to.
		foreach (Event e in Enum.GetValues(typeof(Event)))
			StrafeRunEventManager.Subscribe(e, obj => Console.WriteLine("  event " + e + (obj == null ? "" : ": " + obj)));

		var ui = Add<UISystemController>("UISystem");
		// Starts inactive; the main loop below runs until a script shows it.
		GameObject postGame = Prefab("PostGame");
		Engine.SetField(ui, "postGame", postGame);
		Engine.SetField(ui, "pausePanel", Prefab("PausePanel"));
		Engine.SetField(ui, "watchAdButton", Child(postGame, "WatchAd").AddComponent<Button>());
		Add<CustomEveryplay>("CustomEveryplay");
		Add<HUDFPS>("HUDFPS");

		var currency = Add<Currency>("Currency");
		currency.currencyModel = Prefab("Coin");
		currency.currencyModel.tag = "Currency";
		// The coin also carries an Enemy, which is how the loop below finds coins under the
		// Currency object.
		currency.currencyModel.AddComponent<Enemy>();
		currency.currencyModel.AddComponent<Collider>();
		var enemyBullet = Add<EnemyBullet>("EnemyBullet");
		enemyBullet.bulletModel = Prefab("Bullet");
		enemyBullet.bulletModel.tag = "EnemyBullet";
		enemyBullet.bulletModel.AddComponent<EnemyBulletController>();

		GameObject explosion = Prefab("Explosion");
		Engine.SetField(explosion.AddComponent<Explosion>(), "audio", explosion.AddComponent<AudioSource>());
		explosion.AddComponent<Renderer>();
		explosion.AddComponent<ExplosionGlow>();
		var explosions = Add<Pool>("Explosions");
		explosions.prefab = explosion;
		var spawner = Add<EnemySpawner>("EnemySpawner");
		spawner.transform.position = new Vector3(40, 0, 0);
		spawner.gunBuggies = EnemyPool("GunBuggy", 3, 1, true, explosions);
		spawner.tanks = EnemyPool("Tank", 1, 3, true, explosions);
		spawner.trucks = EnemyPool("Truck", 2, 2, false, explosions);

		var player = Add<PlayerController>("Plane");
		GameObject plane = player.gameObject;
		// Coins are handed to the plane once their x drops to -6, this x.
		plane.transform.position = new Vector3(-6, 0, 0);
		Engine.SetField(player, "coinSound", plane.AddComponent<AudioSource>());
		Parts(plane.AddComponent<PlaneStats>(), new[] { "mainCylinderLevel", "cowlingLevel", "pilotLevel", "mainWing", "wheelsLevel", "propellerLevel" },
			new[] { "cylinderLevel", "gunsLevel", "strutsLevel", "fuselageLevel", "wingsLevel" });

		// Physics' part: a bullet for each enemy on screen every frame, the coins that reach the plane,
		// then, after three kills, the next enemy on screen into the plane.
		var bullet = new Collision2D { collider = Add<Collider2D>("Bullet") };
		// HashSet.Add returns false for a coin already handed over, so each coin object is
		// delivered only once.
		var collected = new HashSet<Enemy>();
		int kills = 0;
		// Once set, no further bullets or crash are sent.
		bool crashed = false;
		while (!postGame.activeSelf)
		{
			Engine.RunFrames(1, Frame);
			// An enemy counts as on screen when its viewport x is at most 1. With the camera at
			// the origin, size 5 and aspect 16/9, x/(10·16/9) + 0.5 ≤ 1 gives world x ≤ about 8.9.
			// The spawner sits at x = 40.
			foreach (Pool pool in new[] { spawner.gunBuggies, spawner.tanks, spawner.trucks })
				foreach (Enemy enemy in pool.gameObject.GetComponentsInChildren<Enemy>())
					if (Camera.main.WorldToViewportPoint(enemy.transform.position).x <= 1 && !crashed)
					{
						// After three kills, the next on-screen enemy hits the plane instead of
						// being shot. The Collider passed is the first in the model's children,
						// the one tagged Enemy, since the model itself holds only a Collider2D.
						if (kills == 3)
						{
							Console.WriteLine(string.Format("t={0:F1}s: {1} hits the plane", Time.time, enemy.name));
							crashed = true;
							plane.SendMessage("OnTriggerEnter", enemy.model.GetComponentsInChildren<Collider>()[0]);
							continue;
						}
						// Every on-screen enemy gets one bullet contact per frame, and it counts
						// as a kill only if its object is now inactive, back in its pool.
						enemy.model.SendMessage("OnCollisionEnter2D", bullet);
						if (!enemy.gameObject.activeSelf)
						{
							kills++;
							Console.WriteLine(string.Format("t={0:F1}s: {1} shot down at {2}, {3} enemy bullets fired so far", Time.time, enemy.name,
								enemy.transform.position, enemyBullet.gameObject.GetComponentsInChildren<EnemyBulletController>().Length));
						}
					}
			// GetComponentsInChildren lists only active objects, so inactive coins are skipped.
			foreach (Enemy coin in currency.gameObject.GetComponentsInChildren<Enemy>())
				if (coin.transform.position.x <= plane.transform.position.x && collected.Add(coin))
					plane.SendMessage("OnTriggerEnter", coin.GetComponent<Collider>());
		}
		Console.WriteLine(string.Format("t={0:F1}s: post-game panel shown; recording: {1}", Time.time, Everyplay.IsRecording));
		// Published with no object, so the printer shows only the event name.
		StrafeRunEventManager.Publish(Event.ShareVideo);

		// postGame is active by now, so the added component wakes before GoToHangar is called.
		postGame.AddComponent<PlayerPrefsMethods>().GoToHangar();
		var hangar = Add<PlaneUpgradeController>("PlaneUpgrade");
		Parts(hangar, new[] { "mainCylinder", "cowling", "pilot", "mainWing", "wheels", "propeller" },
			new[] { "cylinders", "guns", "struts", "fuselage", "wings" });
		var texts = new Dictionary<string, Text>();
		// Each of the six buttons carries both a Button and a Text, bound to the fields
		// part+"Button" and part+"Text"; the dictionary keeps each Text so the shown cost can be
		// read.
		foreach (string part in new[] { "cylinders", "guns", "wings", "wheels", "propeller", "fuselage" })
		{
			GameObject button = Child(hangar.gameObject, part + "Button");
			Engine.SetField(hangar, part + "Button", button.AddComponent<Button>());
			Engine.SetField(hangar, part + "Text", texts[part] = button.AddComponent<Text>());
		}
		GameObject status = Child(hangar.gameObject, "Status");
		var statusText = status.AddComponent<Text>();
		Engine.SetField(hangar, "statusGameobject", status);
		Engine.SetField(hangar, "statusText", statusText);
		// One frame runs Start on the hangar's scripts before any press.
		Engine.RunFrames(1, Frame);

		var buttons = new (string part, Action press)[] { ("cylinders", hangar.UpgradeCylinders), ("guns", hangar.UpgradeGuns),
			("wings", hangar.UpgradeWings), ("wheels", hangar.UpgradeWheels), ("propeller", hangar.UpgradePropeller), ("fuselage", hangar.UpgradeFuselage) };
		// Presses the six upgrades in turn, with a frame after each, until one reports
		// insufficient coins. The break ends the inner pass, and the while test then ends the
		// loop.
		while (statusText.text != "Insufficient coins!")
			foreach (var (part, press) in buttons)
			{
				// Read before the press, which may change the text to the next cost.
				string cost = texts[part].text;
				press();
				Engine.RunFrames(1, Frame);
				Console.WriteLine(string.Format("{0} ({1}): {2} TotalCoins {3}, next {4}", part, cost, statusText.text,
					PlayerPrefs.GetInt("TotalCoins"), texts[part].text));
				if (statusText.text == "Insufficient coins!")
					break;
			}
	}
}
