/*
 * Moves a ground object, either an enemy or a currency pickup built on the same component, left at
 * its own speed minus the ground speed. It deactivates the object once it leaves the x range.
 * Bullet hits lower health only while the object is on screen. At zero health it spawns an
 * explosion and a currency pickup carrying enemyPoint. While enabled it can also fire enemy
 * bullets on a random repeating timer. It responds to PlayerPlaneCollide and NewGame events.
 */
using UnityEngine;

namespace LanriVan
{
public class Enemy : MonoBehaviour
{
	/// <summary>
	/// Every Awake overwrites this, so it refers to the most recently awakened enemy.
	/// </summary>
	public static Enemy Instance = null;
	
    public float movementSpeed;
    public float health = 3;

	public Pool explosions;
	
	public int enemyPoint = 1;

	public GameObject model;

	public Vector3 translate;
	
	public float offsetx = 1;
	public float offsety = 1;

	public bool shootBullets;
	
	[SerializeField] float bulletSpeed = 1f;
	
	[SerializeField] Transform enemyBulletInitialPosition;
	
	public float BulletSpeed
	{
		get { return bulletSpeed; }
	}

	private void Awake()
	{
		Instance = this;
	}
	
	private void Start()
	{
		StrafeRunEventManager.Subscribe(StrafeRunEventManager.GeneralGUIEvent.PlayerPlaneCollide,
										new GenericEventManager.GenericEventCallback(PlayerPlaneCollide));
										
		StrafeRunEventManager.Subscribe(StrafeRunEventManager.GeneralGUIEvent.NewGame,
										new GenericEventManager.GenericEventCallback(NewGame));
	}
	
	private void OnEnable()
	{
		if(shootBullets && enemyBulletInitialPosition != null && EnemyBullet.Instance != null)
		{
			// The first shot comes after 1–3 s, then every 3–6 s. Both delays are drawn once per
			// enable, and OnDisable cancels the timer, so reuse from a pool starts a fresh timer.
			InvokeRepeating("SpawnEnemyBullet", Random.Range(1.0f, 3.0f), Random.Range(3.0f, 6.0f));	
		}
	}
	
	private void SpawnEnemyBullet()
	{
		EnemyBullet.Instance.Spawn(enemyBulletInitialPosition.position, movementSpeed, bulletSpeed, offsetx, offsety);	
	}
	
	private void OnDisable()
	{
		CancelInvoke("SpawnEnemyBullet");
	}
	
	private void Update()
	{
		// Net x speed is movementSpeed minus ground speed. For example, with movementSpeed 2 and
		// ground speed 10, the object moves 8 units left per second.
		translate = new Vector3(-PlayerController.GROUND_SPEED * Time.deltaTime + (movementSpeed * Time.deltaTime), 0, 0);
		transform.Translate(translate);
		
		if(transform.position.x < -30f || transform.position.x > 300f)
		{
			gameObject.SetActive(false);
			
			// The pickup passes itself as the payload so listeners know which one was lost.
			if(gameObject.tag == "Currency")
				StrafeRunEventManager.Publish(StrafeRunEventManager.GeneralGUIEvent.CurrencyOutOfBounds, gameObject);
		}
		
		if(EnemyBullet.Instance != null && EnemyBullet.Instance.bulletModel != null)
		{
			if(EnemyBullet.Instance.bulletModel.transform.position.x < -30f)
				EnemyBullet.Instance.bulletModel.transform.localPosition = enemyBulletInitialPosition.localPosition;	
		}
	}

	public void HitByBullet(Vector3 colliderCenter)
	{
		Vector3 screenPos = Camera.main.WorldToViewportPoint(transform.position);
	
	    // Viewport coordinates between 0 and 1 mean the object is on screen, so hits off screen do
	    // no damage.
	    if (screenPos.x >= 0 && screenPos.x <= 1 && screenPos.y >= 0 && screenPos.y <= 1)
	    {
	        health--;
	    }

		if(health <= 0)
		{
			if(explosions != null)
            	explosions.Spawn(colliderCenter);
            
			gameObject.SetActive(false);
			
			Vector3 spawnCurrencyPos = colliderCenter;
				
			// Integer Random.Range excludes its maximum, so the pickup appears 2 or 3 units above
			// the hit point.
			spawnCurrencyPos.y += Random.Range(2, 4);
			spawnCurrencyPos.z = 0;
			
			Currency.Instance.Spawn(spawnCurrencyPos, enemyPoint);
		}
	}
	
	private void OnCollisionEnter2D(Collision2D collision)
	{
		if(collision.collider.name == "Bullet")
		{
			// A hit on the root collider uses the object's own position as the hit point.
			// EnemyModel passes its collider centre instead.
			HitByBullet(transform.position);
		}
	}
	
	void PlayerPlaneCollide(object obj)
	{
		GameObject polyMesh = (GameObject)obj;
		
		// The payload must be a GameObject. Only a collider object named "Rigidbody" causes its
		// grandparent, the whole enemy, to be hidden.
		if(polyMesh.name == "Rigidbody")
			polyMesh.transform.parent.parent.gameObject.SetActive(false);
	}
	
	void NewGame(object obj)
	{
		// Each subscribed enemy hides itself when a new game starts.
		if(gameObject != null)
			gameObject.SetActive(false);
	}
}
}
