/*
 * Drives Everyplay screen recording from game events. On Start it starts or stops recording
 * according to the "AutoRecord" bool pref. It then subscribes handlers so that NewGame starts
 * recording and StopRecording stops it after a short delay. ShareVideo tags the clip with values
 * from PlayerPrefs and opens the sharing dialog, and PlayLastRecording replays the last clip.
 */
using UnityEngine;
using System.Collections;

namespace LanriVan
{
public class CustomEveryplay : MonoBehaviour
{
	public static CustomEveryplay Instance = null;
	
	private void Awake()
	{
		Instance = this;
	}
	
	private void Start()
	{
		if(BoolPrefs.GetBool("AutoRecord") == true)
		{
			Debug.Log("Start Recording");
			Everyplay.StartRecording();
		}
		else
			Everyplay.StopRecording();
		
		// Subscribing in Start rather than Awake matters: all Awake calls finish first, so
		// StrafeRunEventManager has already registered the event ids, and Subscribe would
		// otherwise drop these callbacks.
		StrafeRunEventManager.Subscribe(StrafeRunEventManager.GeneralGUIEvent.NewGame,
										new GenericEventManager.GenericEventCallback(StartRecording));
										
		StrafeRunEventManager.Subscribe(StrafeRunEventManager.GeneralGUIEvent.StopRecording,
										new GenericEventManager.GenericEventCallback(StopRecording));
									
		StrafeRunEventManager.Subscribe(StrafeRunEventManager.GeneralGUIEvent.ShareVideo,
										new GenericEventManager.GenericEventCallback(ShareVideo));
										
		StrafeRunEventManager.Subscribe(StrafeRunEventManager.GeneralGUIEvent.PlayLastRecording,
										new GenericEventManager.GenericEventCallback(PlayLastRecording));
	}
	
	void StartRecording(object obj)
	{
		Debug.Log("Start Recording");
		Everyplay.StartRecording();
	}
	
	void StopRecording(object obj)
	{
		Debug.Log("Stop Recording");
		
		StartCoroutine(IEnumStopRecording());
	}
	
	IEnumerator IEnumStopRecording()
	{
		// WaitForSeconds uses scaled time, so the stop waits 0.5 s of game time and stays pending
		// while Time.timeScale is 0.
		yield return new WaitForSeconds(0.5f);
		
		Everyplay.StopRecording();
	}
	
	void ShareVideo(object obj)
	{
		Everyplay.SetMetadata("gamename", PlayerPrefs.GetString("GameName"));
		Everyplay.SetMetadata("coins", PlayerPrefs.GetInt("Coins"));
		// Distance is stored as a float and truncated, for example 123.9 becomes 123.
		Everyplay.SetMetadata("distance", (int)PlayerPrefs.GetFloat("Distance"));
		Everyplay.ShowSharingModal();
	}
	
	void PlayLastRecording(object obj)
	{
		Everyplay.PlayLastRecording();
	}
}
}
