/*
 * Runs an endless coroutine from Start that waits 2–4 seconds, then spawns from one of the three
 * pools at this object's position. The integer Random.Range picks an index from 0 to 2.
 */
using System.Collections;
using UnityEngine;

namespace LanriVan
{
public class EnemySpawner : MonoBehaviour
{
	public Pool gunBuggies;
	public Pool tanks;
	public Pool trucks;
	
	private enum enemyTypes
	{
		TriPlane,
		GunBuggy
	}
	
	private void Start()
	{
		StartCoroutine(Spawner());
	}
	
	private IEnumerator Spawner()
	{
		Pool[] pools = { gunBuggies, tanks, trucks };
		
		while(true)
		{
			yield return new WaitForSeconds(Random.Range(2.0f, 4.0f));
			
			pools[Random.Range(0, pools.Length)].Spawn(transform.position);
		}
	}
}
}
