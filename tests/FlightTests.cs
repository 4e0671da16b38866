/*
 * Drives the flight scene's behaviours on scenes built in code: pooled enemies and coins, bullet
 * damage, enemy fire, coin pickup, the crash sequence, explosions and pausing. Each test wires
 * inactive prefab objects and their private fields, advances time in 0.1 s frames, then checks
 * positions, active states and the events captured by Record in publish order.
 */
using LanriVan;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Event = StrafeRunEventManager.GeneralGUIEvent;

public class FlightTests : SceneTest
{
	/// <summary>
	/// The tests find the instances a pool handed out among the children of the pool's object.
	/// </summary>
	static Enemy[] Active(params Pool[] pools)
	{
		var found = new System.Collections.Generic.List<Enemy>();
		foreach (Pool pool in pools)
			found.AddRange(pool.gameObject.GetComponentsInChildren<Enemy>());
		return found.ToArray();
	}

	static GameObject ExplosionPrefab()
	{
		GameObject prefab = Prefab("Explosion");
		// Fills the private serialized audio field with the prefab's own AudioSource, and the
		// Renderer supplies the material whose tint ExplosionGlow fades.
		Engine.SetField(prefab.AddComponent<Explosion>(), "audio", prefab.AddComponent<AudioSource>());
		prefab.AddComponent<Renderer>();
		prefab.AddComponent<ExplosionGlow>();
		return prefab;
	}

	[Fact]
	public void SpawnerSendsEnemiesFromItsPools_MovingLeftAtTheirHeights()
	{
		var spawner = Add<EnemySpawner>("Spawner");
		spawner.transform.position = new Vector3(40, 0, 0);
		spawner.gunBuggies = PoolOf(EnemyPrefab().gameObject);
		spawner.tanks = PoolOf(EnemyPrefab().gameObject);
		spawner.trucks = PoolOf(EnemyPrefab().gameObject);

		// Fifty frames, enough for at least one enemy to be sent left of the spawner's x of 40.
		Run(5f);
		Enemy[] enemies = Active(spawner.gunBuggies, spawner.tanks, spawner.trucks);
		Assert.NotEmpty(enemies);
		float x = enemies[0].transform.position.x;
		Assert.True(x < 40);
		Assert.InRange(enemies[0].model.transform.localPosition.y, 1, 3);

		Engine.RunFrames(1, 0.1f);
		// An enemy from this prefab moves with the ground alone: one 0.1 s frame shifts it
		// GROUND_SPEED × 0.1 left.
		Assert.Equal(x - PlayerController.GROUND_SPEED * 0.1f, enemies[0].transform.position.x, 3);
	}

	[Fact]
	public void PoolReusesAnEnemyThatLeft_AndACoinPastTheBoundsIsReported()
	{
		Add<StrafeRunEventManager>("Events");
		Record(Event.CurrencyOutOfBounds);
		Pool coins = PoolOf(CoinPrefab());

		coins.Spawn(new Vector3(-29, 0, 0));
		GameObject coin = Active(coins)[0].gameObject;
		// Spawned at x = -29, the coin is found out of bounds within two frames, deactivated, and
		// reported with itself as the payload.
		Run(0.2f);
		Assert.False(coin.activeSelf);
		Assert.Equal(new[] { (Event.CurrencyOutOfBounds, (object)coin) }, published);

		// The next Spawn hands back the same coin rather than a new copy, moved to x = 5.
		coins.Spawn(new Vector3(5, 0, 0));
		Assert.Equal(new[] { coin }, System.Array.ConvertAll(Active(coins), e => e.gameObject));
		Assert.Equal(5, coin.transform.position.x);
	}

	[Fact]
	public void BulletsCostHealthOnlyOnScreen_AndAtZeroTheEnemyExplodesAndDropsItsCoin()
	{
		Add<Camera>("Main Camera").tag = "MainCamera";
		Add<Currency>("Currency").currencyModel = CoinPrefab();
		Enemy prefab = EnemyPrefab();
		prefab.explosions = PoolOf(ExplosionPrefab());
		prefab.enemyPoint = 3;
		Pool enemies = PoolOf(prefab.gameObject);
		var bullet = new Collision2D { collider = Add<Collider2D>("Bullet") };

		// With the camera at the origin, x = 100 maps to viewport x = 100 / (2 × 5 × 16/9) + 0.5 ≈
		// 6.1, far past the right edge at 1, so this hit costs nothing.
		enemies.Spawn(new Vector3(100, 0, 0));
		Enemy enemy = Active(enemies)[0];
		enemy.gameObject.SendMessage("OnCollisionEnter2D", bullet);
		Assert.Equal(3, enemy.health);

		// At the origin the viewport point is (0.5, 0.5), on screen; the Wall object's hit still
		// leaves health at 3, while three from Bullet bring it to zero.
		enemy.transform.position = Vector3.zero;
		enemy.model.SendMessage("OnCollisionEnter2D", new Collision2D { collider = Add<Collider2D>("Wall") });
		Assert.Equal(3, enemy.health);
		for (int i = 0; i < 3; i++)
			enemy.model.SendMessage("OnCollisionEnter2D", bullet);

		Assert.False(enemy.gameObject.activeSelf);
		Vector3 center = enemy.model.transform.position;
		// An explosion comes out of its pool at the model's world position, and Currency gains
		// exactly one coin worth the enemy's 3 points, 2 or 3 units above it.
		Assert.Equal(center, prefab.explosions.gameObject.GetComponentsInChildren<Explosion>()[0].transform.position);
		Enemy coin = Assert.Single(GameObject.Find("Currency").GetComponentsInChildren<Enemy>());
		Assert.Equal(3, coin.enemyPoint);
		Assert.Contains(System.Math.Round(coin.transform.position.y - center.y, 3), new[] { 2.0, 3.0 });
	}

	[Fact]
	public void ShootingEnemyFiresMovingBullets_UntilDisabled()
	{
		var bullets = Add<EnemyBullet>("EnemyBullet");
		bullets.bulletModel = Prefab("Bullet");
		bullets.bulletModel.AddComponent<EnemyBulletController>();
		Enemy prefab = EnemyPrefab();
		prefab.shootBullets = true;
		prefab.movementSpeed = 4;
		prefab.offsety = 0.5f;
		Engine.SetField(prefab, "bulletSpeed", 2f);
		Engine.SetField(prefab, "enemyBulletInitialPosition", Child(prefab.gameObject, "BulletStart").transform);
		var enemy = (GameObject)Object.Instantiate(prefab.gameObject, new Vector3(5, 0, 0), Quaternion.identity);

		// Thirty-one frames; the directly instantiated enemy has fired by then, and its bullets
		// land under the EnemyBullet object.
		Run(3.1f);
		EnemyBulletController[] fired = bullets.gameObject.GetComponentsInChildren<EnemyBulletController>();
		Assert.NotEmpty(fired);
		Assert.Equal((4f, 2f, 1f, 0.5f), (fired[0].movementSpeed, fired[0].bulletSpeed, fired[0].offsetX, fired[0].offsetY));
		Vector3 before = fired[0].transform.position;
		Engine.RunFrames(1, 0.1f);
		// One 0.1 s frame moves a bullet by (4 − GROUND_SPEED − 2) × 0.1 in x and 0.1 in y.
		Assert.Equal((4 - PlayerController.GROUND_SPEED - 2) * 0.1f, fired[0].transform.position.x - before.x, 3);
		Assert.Equal(0.1f, fired[0].transform.position.y - before.y, 3);

		// Once the enemy is inactive, ten more seconds add no bullet and remove none already
		// fired.
		enemy.SetActive(false);
		Run(10f);
		Assert.Equal(fired.Length, bullets.gameObject.GetComponentsInChildren<EnemyBulletController>().Length);
	}

	[Fact]
	public void PlanePicksUpACoin_WithItsSoundAndPoints()
	{
		Add<StrafeRunEventManager>("Events");
		AudioSource coinSound;
		PlayerController plane = Plane(out coinSound);
		Run(0.1f);
		var coin = Add<Collider>("Coin");
		coin.tag = "Currency";
		coin.gameObject.AddComponent<Enemy>().enemyPoint = 4;
		Record(Event.AcquireCurrency, Event.ApplyScore);

		// The Currency tag makes this a pickup: AcquireCurrency carries the coin object, then
		// ApplyScore its 4 points.
		plane.gameObject.SendMessage("OnTriggerEnter", coin);

		Assert.Equal(new[] { (Event.AcquireCurrency, (object)coin.gameObject), (Event.ApplyScore, 4) }, published);
		Assert.True(coinSound.isPlaying);
	}

	[Fact]
	public void EnemyContactCrashesThePlane_StopsRecording_AndShowsThePostGamePanelAfterTheDelay()
	{
		Add<StrafeRunEventManager>("Events");
		var ui = Add<UISystemController>("UI");
		var postGame = Prefab("PostGame");
		var watchAd = Add<Button>("WatchAd");
		Engine.SetField(ui, "postGame", postGame);
		Engine.SetField(ui, "watchAdButton", watchAd);
		// AutoRecord makes CustomEveryplay record from its first frame, so the crash has a
		// recording to stop.
		BoolPrefs.SetBool("AutoRecord", true);
		Add<CustomEveryplay>("Everyplay");
		AudioSource coinSound;
		PlayerController plane = Plane(out coinSound);
		Enemy prefab = EnemyPrefab();
		var enemy = (GameObject)Object.Instantiate(prefab.gameObject, new Vector3(5, 0, 0), Quaternion.identity);
		var other = (GameObject)Object.Instantiate(prefab.gameObject, new Vector3(9, 0, 0), Quaternion.identity);
		Run(0.1f);
		Record(Event.PlaneCrashed, Event.TakeScreenshot, Event.StopRecording, Event.ResetScore, Event.PlayerPlaneCollide);

		Collider body = enemy.GetComponentsInChildren<Collider>()[0];
		plane.gameObject.SendMessage("OnTriggerEnter", body);

		// Publish order: screenshot, stop recording, reset score, PlaneCrashed carrying 2, then
		// PlayerPlaneCollide carrying the touched Rigidbody object; the hit enemy's root is
		// deactivated.
		Assert.Equal(new[] { (Event.TakeScreenshot, (object)null), (Event.StopRecording, null), (Event.ResetScore, null),
			(Event.PlaneCrashed, 2f), (Event.PlayerPlaneCollide, body.gameObject) }, published);
		Assert.False(enemy.activeSelf);
		Run(0.6f);
		// Recording has stopped by 0.6 s, but the panel appears only between 0.6 s and 2.1 s,
		// bracketing the 2 carried by PlaneCrashed.
		Assert.False(Everyplay.IsRecording);
		Assert.False(postGame.activeSelf);
		Run(1.5f);
		Assert.True(postGame.activeSelf);
		Assert.True(watchAd.interactable);

		// NewGame hides the panel and also deactivates the enemy that was never hit.
		StrafeRunEventManager.Publish(Event.NewGame);
		Assert.False(postGame.activeSelf);
		Assert.False(other.activeSelf);
		StrafeRunEventManager.Publish(Event.ShowAdvertisement);
		Assert.False(watchAd.interactable);
	}

	[Fact]
	public void ExplosionMovesWithTheGroundAtSoundLevel_AndItsGlowFadesOverTwoSeconds()
	{
		PlayerPrefs.SetFloat("SoundLevel", 0.4f);
		var explosion = (GameObject)Object.Instantiate(ExplosionPrefab(), new Vector3(5, 0, 0), Quaternion.identity);
		Material material = explosion.GetComponent<Renderer>().material;

		// After ten frames the explosion has drifted GROUND_SPEED left, and the red tint fits a
		// fade from 1 at 0.5 per second: 1 − 0.5 × 1 = 0.5, held at 0 by 2.5 s.
		Run(1f);
		Assert.Equal(5 - PlayerController.GROUND_SPEED, explosion.transform.position.x, 3);
		Assert.Equal(0.4f, explosion.GetComponent<AudioSource>().volume);
		Assert.Equal(0.5f, material.GetColor("_TintColor").r, 3);
		Run(1.5f);
		Assert.Equal(0f, material.GetColor("_TintColor").r);

		// Reactivating restarts the fade: one 0.1 s frame gives 1 − 0.5 × 0.1 = 0.95.
		explosion.SetActive(false);
		explosion.SetActive(true);
		Engine.RunFrames(1, 0.1f);
		Assert.Equal(0.95f, material.GetColor("_TintColor").r, 3);
	}

	[Fact]
	public void PauseButtonPausesThenResumes_AndResumeGameDoesAsTheSecondPress()
	{
		Add<StrafeRunEventManager>("Events");
		var ui = Add<UISystemController>("UI");
		var listener = ui.gameObject.AddComponent<AudioListener>();
		GameObject pausePanel = Prefab("PausePanel"), pauseButton = new GameObject("PauseButton");
		Image icon = Child(pauseButton, "Icon").AddComponent<Image>();
		Sprite pauseImage = new Sprite(), playImage = new Sprite();
		Engine.SetField(ui, "listener", listener);
		Engine.SetField(ui, "pausePanel", pausePanel);
		Engine.SetField(ui, "spriteGameObject", pauseButton);
		Engine.SetField(ui, "pauseImage", pauseImage);
		Engine.SetField(ui, "playImage", playImage);
		Record(Event.PauseGame, Event.ResumeGame);

		// Checks a whole pause state: last event, time scale 0 or 1, listener off and play icon
		// shown while paused, pause icon otherwise, and the panel.
		void Check(bool paused, Event last)
		{
			Assert.Equal(last, published[published.Count - 1].Item1);
			Assert.Equal(paused ? 0f : 1f, Time.timeScale);
			Assert.Equal(!paused, listener.enabled);
			Assert.Same(paused ? playImage : pauseImage, icon.sprite);
			Assert.Equal(paused, pausePanel.activeSelf);
		}

		// PauseGame toggles; ResumeGame after a pause leaves the next PauseGame pausing again, as
		// a second press would.
		ui.PauseGame();
		Check(true, Event.PauseGame);
		ui.PauseGame();
		Check(false, Event.ResumeGame);
		ui.PauseGame();
		ui.ResumeGame();
		Check(false, Event.ResumeGame);
		ui.PauseGame();
		Check(true, Event.PauseGame);
	}
}
