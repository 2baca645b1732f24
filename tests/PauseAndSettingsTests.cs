using UnityEngine;
using Xunit;

public class PauseAndSettingsTests
{
	static bool LabelsShown()
	{
		return Blanks.Get<UILabel>(Game.Card(0, 0), "MultiplierLabel").gameObject.activeSelf;
	}

	[Fact]
	public void PauseBlocksTheGameResumeGoesOnAndQuitReloadsWithoutCountingThePlay()
	{
		Game.Start(3);
		Game.Play();
		Assert.Contains("popups: PausePopup", Game.Run("tap PauseButton", "wait 1", "show"));
		Assert.True(SelectionManager.Instance.SelectionIsBlocked);
		Assert.False(LabelsShown());
		Assert.Equal(0.95f, MainScreen.Instance.Blackout.GetComponent<UISprite>().alpha, 2);

		Assert.Contains("popups: none", Game.Run("tap ResumeButton", "wait 1", "show"));
		Assert.False(SelectionManager.Instance.SelectionIsBlocked);
		Assert.True(LabelsShown());
		Assert.Equal(0f, MainScreen.Instance.Blackout.GetComponent<UISprite>().alpha, 2);

		Game.Run("tap PauseButton", "wait 1", "tap QuitButton", "wait 0.2");
		Assert.Equal(4, GameHub.Instance.UserProfile.TimesPlayed);
		Assert.Contains("screen: home", Game.Run("tap ReallyQuitButton", "wait 2", "show"));
		Assert.Equal(3, GameHub.Instance.UserProfile.TimesPlayed);
	}

	[Fact]
	public void NoPauseWhileAMoveResolvesOrInTheTutorial()
	{
		Game.Start(3);
		Game.Play();
		Game.SetBoard("0 0 1 2 0 2", "1 3 1 3 1 3", "2 0 2 0 2 0", "3 1 3 1 3 1", "0 2 0 2 0 2", "1 3 1 3 1 3");
		Assert.Contains("popups: none", Game.Run("drag 0,2", "tap PauseButton", "wait 1", "show"));

		Game.Start(0);
		Game.Run("tap PlayButton", "wait 6");
		Assert.Contains("popups: TutorialScreen\n", Game.Run("tap PauseButton", "wait 1", "show"));
	}

	[Fact]
	public void SettingsToggleTheSoundRestoreTheStoreAndOpenTheReview()
	{
		Game.Start();
		Assert.Contains("MusicButton/On: MUSIC ON", Game.Run("tap SettingsButton", "wait 2", "show"));
		AudioSource sfx = SoundManager.Instance.SourceDictionary[SoundManager.Sources.SFX];
		string screen = Game.Run("tap MusicButton", "tap SoundButton", "wait 0.5", "show");
		Assert.Contains("MusicButton/Off: MUSIC OFF", screen);
		Assert.Contains("SoundButton/Off: SOUND OFF", screen);
		Assert.True(SoundManager.Instance.SourceDictionary[SoundManager.Sources.Music].mute);
		int heard = sfx.played.Count;

		Assert.Contains("RestoreFeedback: PURCHASES RESTORED", Game.Run("tap RestoreButton", "wait 0.5", "show"));
		Assert.Null(GameObject.Find("RestoreButton"));
		Assert.Contains("OpenURL: market://details?id=YOUR_APP_ID", Game.Run("tap ReviewButton"));
		Assert.Contains("popups: none", Game.Run("tap TopBar/BackButton", "wait 1", "show"));
		Assert.Equal(heard, sfx.played.Count);
	}

	[Fact]
	public void TheSoundSettingsSurviveAReload()
	{
		Game.Start(3);
		Game.Run("tap SettingsButton", "wait 2", "tap MusicButton", "wait 0.5", "tap TopBar/BackButton", "wait 1");
		Game.Play();
		Game.Run("tap PauseButton", "wait 1", "tap QuitButton", "tap ReallyQuitButton", "wait 2");
		Assert.Contains("MusicButton/Off: MUSIC OFF", Game.Run("tap SettingsButton", "wait 2", "show"));
		Assert.True(SoundManager.Instance.SourceDictionary[SoundManager.Sources.Music].mute);
		Assert.False(SoundManager.Instance.SourceDictionary[SoundManager.Sources.SFX].mute);
	}
}
