/*
 * Runs the post-game and pause UI. A PlaneCrashed event carries a float delay: screenshot,
 * stop-recording and score-reset events are published at once, and after the delay the post-game
 * panel and watch-ad button appear. NewGame hides the panel, and ShowAdvertisement disables the ad
 * button. PauseGame toggles between paused and running by setting timeScale, the audio listener,
 * the button icon and the pause panel, and publishes the matching event. ResumeGame always returns
 * to the running state.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace LanriVan
{
public class UISystemController : MonoBehaviour
{
	public static UISystemController Instance = null;
	
	[SerializeField] GameObject postGame;
	
	[SerializeField] GameObject pausePanel;
	
	float delayInSeconds;
	
	[SerializeField] bool gamePaused;
	
	[SerializeField] AudioListener listener;
	
	[SerializeField] GameObject spriteGameObject;
	
	[SerializeField] Sprite pauseImage;
	
	[SerializeField] Sprite playImage;
	
	[SerializeField] Button watchAdButton;
	
	public GameObject PostGame
	{
		get { return postGame; }
	}
	
	private void Awake()
	{
		Instance = this;
	}
	
	private void Start()
	{
		StrafeRunEventManager.Subscribe(StrafeRunEventManager.GeneralGUIEvent.PlaneCrashed,
										new GenericEventManager.GenericEventCallback(EnablePostGame));
										
		StrafeRunEventManager.Subscribe(StrafeRunEventManager.GeneralGUIEvent.NewGame,
										new GenericEventManager.GenericEventCallback(DisablePostGame));
										
		StrafeRunEventManager.Subscribe(StrafeRunEventManager.GeneralGUIEvent.ShowAdvertisement,
										new GenericEventManager.GenericEventCallback(DisableWatchAdButton));
	}
	
	void EnablePostGame(object obj)
	{
		// The payload must be a boxed float. A boxed int throws InvalidCastException here, which
		// the event manager logs.
		delayInSeconds = (float)obj;
		
		if(this != null)
			StartCoroutine(EnablePostGame()); 
	}
	
	IEnumerator EnablePostGame()
	{
		// These events are published synchronously, during the StartCoroutine call, before the
		// first wait.
		StrafeRunEventManager.Publish(StrafeRunEventManager.GeneralGUIEvent.TakeScreenshot);
		StrafeRunEventManager.Publish(StrafeRunEventManager.GeneralGUIEvent.StopRecording);
		StrafeRunEventManager.Publish(StrafeRunEventManager.GeneralGUIEvent.ResetScore);
	
		// The wait uses scaled time, so the panel stays hidden while the game is paused.
		yield return new WaitForSeconds(delayInSeconds);
		
		watchAdButton.interactable = true;
		
		if(postGame != null)
			postGame.SetActive(true);
	}
	
	void DisablePostGame(object obj)
	{
		if(postGame != null)
			postGame.SetActive(false);
	}
	
	void DisableWatchAdButton(object obj)
	{
		watchAdButton.interactable = false;
	}
	
	public void PauseGame()
	{
		// Collects every Image under spriteGameObject, including its own, so all of them swap
		// between the play and pause icons.
		Image[] spriteImages = spriteGameObject.GetComponentsInChildren<Image>();
		
		gamePaused = !gamePaused;
		
		if(gamePaused == true)
		{
			StrafeRunEventManager.Publish(StrafeRunEventManager.GeneralGUIEvent.PauseGame);
		
			Time.timeScale = 0f;
			// Disabling the listener mutes all audio while paused.
			listener.enabled = false;
			gamePaused = true;
			
			foreach(Image spriteImage in spriteImages)
				spriteImage.sprite = playImage;
			
			pausePanel.SetActive(true);
		}
		else
		{
			StrafeRunEventManager.Publish(StrafeRunEventManager.GeneralGUIEvent.ResumeGame);
				
			Time.timeScale = 1f;
			listener.enabled = true;
			gamePaused = false;
			
			foreach(Image spriteImage in spriteImages)
				spriteImage.sprite = pauseImage;
				
			pausePanel.SetActive(false);
		}
	}
	
	/// <summary>
	/// Forces the running state whatever gamePaused was. Resetting gamePaused keeps the next
	/// PauseGame call from toggling the wrong way.
	/// </summary>
	public void ResumeGame()
	{
		StrafeRunEventManager.Publish(StrafeRunEventManager.GeneralGUIEvent.ResumeGame);
		
		Image[] spriteImages = spriteGameObject.GetComponentsInChildren<Image>();
		
		pausePanel.SetActive(false);
		Time.timeScale = 1f;
		listener.enabled = true;
		gamePaused = false;
		
		foreach(Image spriteImage in spriteImages)
			spriteImage.sprite = pauseImage;
	}
}
}
