/*
 * Creates enemy bullets. Spawn instantiates bulletModel at the given position under the scene
 * object named "EnemyBullet". It copies the firing enemy's movement speed, bullet speed and
 * offsets into the bullet's EnemyBulletController. Enemy reaches this component through Instance.
 */
using UnityEngine;

namespace LanriVan
{
public class EnemyBullet : MonoBehaviour
{
	public static EnemyBullet Instance = null;
	
	public GameObject bulletModel;

	Vector3 spawnPoint;

	private void Awake()
	{
		Instance = this;
	}

	public void Spawn(Vector3 pos, float movementSpeed, float bulletSpeed, float offsetx, float offsety)
	{
		GameObject tmpObj = Instantiate(bulletModel, pos, Quaternion.identity) as GameObject;
		tmpObj.transform.parent = GameObject.Find("EnemyBullet").transform;
		tmpObj.GetComponent<EnemyBulletController>().movementSpeed = movementSpeed;
		tmpObj.GetComponent<EnemyBulletController>().bulletSpeed = bulletSpeed;
		tmpObj.GetComponent<EnemyBulletController>().offsetX = offsetx;
		tmpObj.GetComponent<EnemyBulletController>().offsetY = offsety;
	}
}
}
