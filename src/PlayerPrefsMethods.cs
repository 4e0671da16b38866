/*
 * Scene navigation for UI buttons, each loading a named scene. GoToHangar records the current
 * scene under "PreviousScene" so that GoBack can return to it. GoToGame waits 0.3 s before
 * loading. Both the game and main-menu paths also set the "IsCrashed" bool pref.
 */
using UnityEngine;
using System.Collections;

public class PlayerPrefsMethods : MonoBehaviour
{
	public void GoToGame()
	{
		StartCoroutine(GoToGameIEnum());
	}
	
	IEnumerator GoToGameIEnum()
	{
		yield return new WaitForSeconds(0.3f);
		Application.LoadLevel("Flight");
		BoolPrefs.SetBool("IsCrashed", true);
	}
	
	public void GoToMainMenu()
	{
		Application.LoadLevel("MainMenu");
		BoolPrefs.SetBool("IsCrashed", true);
	}
	
	public void GoToSettings()
	{
		Application.LoadLevel("Settings");
	}
	
	public void GoToHangar()
	{
		PlayerPrefs.SetString("PreviousScene", Application.loadedLevelName);
		Application.LoadLevel("PlaneCustomiser");
	}
	
	public void GoBack()
	{
		Application.LoadLevel(PlayerPrefs.GetString("PreviousScene"));
	}
}
