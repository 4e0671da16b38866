/*
 * Visual child of an Enemy. Each time it is enabled, it moves to a random local height within
 * heightSpawnRange. It forwards bullet collisions to the parent Enemy, using its collider's centre
 * as the hit point.
 */
using UnityEngine;

namespace LanriVan
{
public class EnemyModel : MonoBehaviour
{
    public Vector2 heightSpawnRange;
    
    private void OnEnable()
    {
    	transform.localPosition = new Vector3(transform.localPosition.x, Random.Range(heightSpawnRange.x, heightSpawnRange.y), transform.localPosition.z);
    }
    
    private void OnCollisionEnter2D(Collision2D collision)
	{
		if(collision.collider.name == "Bullet")
		{
			transform.parent.GetComponent<Enemy>().HitByBullet(GetComponent<Collider2D>().bounds.center);
		}
	}
}
}
