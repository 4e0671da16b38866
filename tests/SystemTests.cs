/*
 * Covers the game's small services: bool prefs stored as ints, the menu's level changes, the FPS
 * counter's anti-aliasing switch, and CustomEveryplay starting, stopping and sharing recordings in
 * answer to the event hub.
 */
using LanriVan;
using UnityEngine;
using Xunit;
using Event = StrafeRunEventManager.GeneralGUIEvent;

public class SystemTests : SceneTest
{
	[Fact]
	public void BoolPrefsKeepsBoolAsOneOrZero()
	{
		// True is stored as 1 and false as 0 under the same int key.
		BoolPrefs.SetBool("AutoRecord", true);
		Assert.Equal(1, PlayerPrefs.GetInt("AutoRecord"));
		Assert.True(BoolPrefs.GetBool("AutoRecord"));

		BoolPrefs.SetBool("AutoRecord", false);
		Assert.Equal(0, PlayerPrefs.GetInt("AutoRecord"));
		Assert.False(BoolPrefs.GetBool("AutoRecord"));
	}

	[Fact]
	public void MenuButtonsLoadTheirLevels()
	{
		var menu = Add<PlayerPrefsMethods>("Menu");

		// GoToGame loads Flight after a delay: still Test after 0.2 s, Flight by 0.4 s, with
		// IsCrashed set.
		menu.GoToGame();
		Run(0.2f);
		Assert.Equal("Test", Application.loadedLevelName);
		Run(0.2f);
		Assert.Equal("Flight", Application.loadedLevelName);
		Assert.True(BoolPrefs.GetBool("IsCrashed"));

		// GoToHangar saves the current level as PreviousScene before loading, and GoBack returns
		// to it.
		menu.GoToHangar();
		Assert.Equal("Flight", PlayerPrefs.GetString("PreviousScene"));
		Assert.Equal("PlaneCustomiser", Application.loadedLevelName);
		menu.GoBack();
		Assert.Equal("Flight", Application.loadedLevelName);
		menu.GoToSettings();
		Assert.Equal("Settings", Application.loadedLevelName);

		BoolPrefs.SetBool("IsCrashed", false);
		menu.GoToMainMenu();
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.True(BoolPrefs.GetBool("IsCrashed"));
	}

	[Fact]
	public void HudFpsTurnsAntiAliasingOffUnder25AndBackOver29()
	{
		Add<HUDFPS>("FPS");

		// Twelve frames at 20 fps drop anti-aliasing to 0; forty at 60 fps bring back 2.
		Engine.RunFrames(12, 1 / 20f);
		Assert.Equal(0, QualitySettings.antiAliasing);

		Engine.RunFrames(40, 1 / 60f);
		Assert.Equal(2, QualitySettings.antiAliasing);
	}

	[Fact]
	public void CustomEveryplayRecordsOnAutoRecordAndAnswersItsEvents()
	{
		Add<StrafeRunEventManager>("Events");
		BoolPrefs.SetBool("AutoRecord", true);
		Add<CustomEveryplay>("Everyplay");
		Run(0.1f);
		Assert.True(Everyplay.IsRecording);

		// Stopping waits: still recording 0.3 s after StopRecording, stopped by 0.6 s, while
		// NewGame restarts at once.
		StrafeRunEventManager.Publish(Event.StopRecording);
		Run(0.3f);
		Assert.True(Everyplay.IsRecording);
		Run(0.3f);
		Assert.False(Everyplay.IsRecording);

		StrafeRunEventManager.Publish(Event.NewGame);
		Assert.True(Everyplay.IsRecording);

		PlayerPrefs.SetString("GameName", "Strafe Run");
		PlayerPrefs.SetInt("Coins", 12);
		PlayerPrefs.SetFloat("Distance", 345.6f);
		int shown = Everyplay.SharingModalsShown, played = Everyplay.RecordingsPlayed;
		StrafeRunEventManager.Publish(Event.ShareVideo);
		StrafeRunEventManager.Publish(Event.PlayLastRecording);
		Assert.Equal("Strafe Run", Everyplay.Metadata["gamename"]);
		Assert.Equal(12, Everyplay.Metadata["coins"]);
		// Distance 345.6 reaches the metadata as the int 345.
		Assert.Equal(345, Everyplay.Metadata["distance"]);
		Assert.True(Everyplay.SharingModalsShown > shown);
		Assert.True(Everyplay.RecordingsPlayed > played);
	}

	[Fact]
	public void CustomEveryplayWithoutAutoRecordStopsAtStart()
	{
		// Without AutoRecord, read as false after DeleteAll, Start stops the recording begun here.
		Everyplay.StartRecording();
		Add<CustomEveryplay>("Everyplay");
		Run(0.1f);
		Assert.False(Everyplay.IsRecording);
	}
}
