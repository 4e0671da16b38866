/*
 * Static front end to one shared GenericEventManager keyed by GeneralGUIEvent. Awake registers
 * every enum value, so subscriptions made before it are dropped. Publish and Subscribe cast the
 * enum to its int id. The component disables itself in Start, and the static methods do not depend
 * on it being enabled.
 */
using UnityEngine;

public class StrafeRunEventManager : MonoBehaviour
{
	public static StrafeRunEventManager Instance = null;
	
	public enum GeneralGUIEvent
	{
		None,
		PlaneCrashed,
		ShowAdvertisement,
		AcquireCurrency,
		ApplyScore,
		CurrencyOutOfBounds,
		NewGame,
		ShareVideo,
		PlayLastRecording,
		GoToHangar,
		PauseGame,
		ResumeGame,
		StartRecording,
		StopRecording,
		TakeScreenshot,
		ResetScore,
		PostScreenshot,
		PlayerPlaneCollide,
	}
	
	/// <summary>
	/// Being static, the manager and its subscribers outlive scene loads. A later Awake calls Init
	/// again, which fails on the first existing id and is logged, leaving the existing lists in
	/// place.
	/// </summary>
	private static GenericEventManager manager = new GenericEventManager();
	
	private void Awake()
	{
		Instance = this;
		
		manager.Init<GeneralGUIEvent>();
	}
	
	private void Start()
	{
		enabled = false;
	}
	
	public static void Publish(GeneralGUIEvent eventType)
	{
		if (manager != null) manager.Publish((int)eventType);
	}

	public static void Publish(GeneralGUIEvent eventType, object eventObject)
	{
		if (manager != null) manager.Publish((int)eventType, null, eventObject);
	}

	public static GenericEventManager.GenericEventCallback Subscribe(GeneralGUIEvent eventType, GenericEventManager.GenericEventCallback callback)
	{
		if (manager != null) manager.Subscribe((int)eventType, callback);
		// Returns the callback so a caller can keep the exact delegate for Unsubscribe.
		// List.Remove matches by delegate equality, so a new delegate for the same method and
		// object also removes it.
		return callback;
	}

	public static void Unsubscribe(GeneralGUIEvent eventType, GenericEventManager.GenericEventCallback callback)
	{
		if (manager != null) manager.Unsubscribe((int)eventType, callback);
	}
}
