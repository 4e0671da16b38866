/*
 * Each frame, sets the explosion's audio volume from the "SoundLevel" pref and scrolls it left at
 * ground speed so it stays in place on the ground.
 */
using UnityEngine;

namespace LanriVan
{
public class Explosion : MonoBehaviour
{
	[SerializeField] AudioSource audio;
	
	private void OnEnable()
	{
	}
	
	void Update()
	{
	    audio.volume = PlayerPrefs.GetFloat("SoundLevel");
	
		transform.Translate(-PlayerController.GROUND_SPEED * Time.deltaTime, 0, 0);
	}
}
}
