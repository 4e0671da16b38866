/*
 * Each frame moves the bullet along x by movement speed minus ground speed minus
 * bulletSpeed·offsetX, and along y by bulletSpeed·offsetY, scaled by frame time.
 */
using UnityEngine;

namespace LanriVan
{
public class EnemyBulletController : MonoBehaviour
{
	public float movementSpeed;
	public float bulletSpeed;
	public float offsetX;
	public float offsetY;

	private void Update()
	{
		transform.Translate((movementSpeed - PlayerController.GROUND_SPEED - bulletSpeed * offsetX) * Time.deltaTime, bulletSpeed * offsetY * Time.deltaTime, 0);
	}
}
}
