/*
 * Sets the awoken plane as the static Instance and exposes its coin sound. Boom publishes
 * PlaneCrashed with the post-game delay, which defaults to 2 seconds.
 */
using UnityEngine;

namespace LanriVan
{
public class PlayerController : MonoBehaviour
{
	public static PlayerController Instance = null;

	public static float GROUND_SPEED = 10f;

	[SerializeField] AudioSource coinSound;

	[SerializeField] float postGameDelay = 2f;

	public AudioSource CoinSound
	{
		get { return coinSound; }
	}

	private void Awake()
	{
		Instance = this;
	}

	public void Boom()
	{
		StrafeRunEventManager.Publish(StrafeRunEventManager.GeneralGUIEvent.PlaneCrashed, postGameDelay);
	}
}
}
