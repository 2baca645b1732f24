using System;
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void BootShowsTheHomeScreenWithItsButtonsCharactersAndBestScore()
	{
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt("HighScore", 1234);
		Host.Boot(3, false);
		string screen = Game.Run("wait 3", "show");

		Assert.Equal(GameStateManager.StateType.Main, GameStateManager.Instance.CurrentStateType);
		Assert.Contains("screen: home", screen);
		Assert.Contains("popups: none", screen);
		string[] buttons = { "CharactersButton", "StoreButton", "LeaderboardsButton", "PlayButton" };
		for (int i = 0; i < buttons.Length; i++)
		{
			Vector3 place = GameObject.Find(buttons[i]).transform.localPosition;
			Assert.InRange(place.y, -421f, -419f);
			Assert.Equal(-225 + 150 * i, place.x, 1);
		}
		foreach (string scaler in new[] { "HeroScaler", "VillainScaler", "EnemyScaler" })
			Assert.NotNull(GameObject.Find(scaler).GetComponentInChildren<Character>());
		Assert.Equal("1,234", Game.Label("TopPanels/Highscore"));
	}

	[Fact]
	public void AProfileFileKeepsTheSettingsForTheNextStart()
	{
		string profile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
		TextReader input = Console.In;
		TextWriter output = Console.Out;
		try
		{
			PlayerPrefs.DeleteAll();
			Console.SetIn(new StringReader("wait 3\ntap SettingsButton\nwait 2\ntap MusicButton\nquit\n"));
			Console.SetOut(new StringWriter());
			Program.Main(new[] { "3", profile });
			PlayerPrefs.DeleteAll();

			Console.SetIn(new StringReader("wait 3\ntap SettingsButton\nwait 2\nshow\n"));
			StringWriter printed = new StringWriter();
			Console.SetOut(printed);
			Program.Main(new[] { "3", profile });
			Assert.Contains("MusicButton/Off: MUSIC OFF", printed.ToString());
		}
		finally
		{
			Console.SetIn(input);
			Console.SetOut(output);
			PlayerPrefs.FilePath = null;
			File.Delete(profile);
		}
	}
}
