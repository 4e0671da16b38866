/*
 * Spawns currency pickups by instantiating currencyModel at a position under the scene object
 * named "Currency". The pickup's value is stored in its Enemy component, so pickups move and leave
 * the screen the way enemies do.
 */
using UnityEngine;

namespace LanriVan
{
public class Currency : MonoBehaviour
{
	public static Currency Instance = null;

	public GameObject currencyModel;	

	Vector3 spawnPoint;	

	private void Awake()
	{
		Instance = this;
	}
	
	public void Spawn(Vector3 pos, int currencyPoint)
	{
		GameObject tmpObj = Instantiate(currencyModel, pos, Quaternion.identity) as GameObject;
		tmpObj.transform.parent = GameObject.Find("Currency").transform;
		tmpObj.GetComponent<Enemy>().enemyPoint = currencyPoint;
	}
}
}
