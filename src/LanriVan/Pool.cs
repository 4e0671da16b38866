/*
 * Spawn reuses the first inactive child at the given position. When every child is active, it
 * clones the prefab there as a new child instead.
 */
using UnityEngine;

namespace LanriVan
{
public class Pool : MonoBehaviour
{
	public GameObject prefab;

	public void Spawn(Vector3 pos)
	{
		foreach(Transform pooled in transform)
		{
			if(!pooled.gameObject.activeSelf)
			{
				pooled.position = pos;
				pooled.gameObject.SetActive(true);
				return;
			}
		}

		GameObject tmpObj = Instantiate(prefab, pos, Quaternion.identity) as GameObject;
		tmpObj.transform.parent = transform;
	}
}
}
