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
	
	private IEnumerator Spawner()
	{
		return null;
	}
}
}
