/*
 * Checks the Google Play leaderboard panel: the sign-in label, reporting a new best, merging the
 * stored best with the service's, and the four-slot ranking window. Boot starts the game with a
 * chosen HighScore in PlayerPrefs. Friend scores are added to PlayGameServices before the panel is
 * tapped.
 */
using System.Linq;
using Prime31;
using UnityEngine;
using Xunit;

public class LeaderboardTests
{
	const string Board = "YOUR_LEADERBOARD_ID";

	static void Boot(int highScore)
	{
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt("TimesPlayed", 4);
		PlayerPrefs.SetInt("HighScore", highScore);
		Host.Boot(7, false);
		Game.Run("wait 3");
	}

	static string Slots(string field)
	{
		// Joins the Slot0 to Slot3 labels of one field, e.g. Slot0Name through Slot3Name.
		return string.Join(" ", Enumerable.Range(0, 4).Select(i => Game.Label("Slot" + i + field)));
	}

	[Fact]
	public void ThePanelSaysSignInUntilSignedInAndShowsTheNewBestReportedAfterARestart()
	{
		Boot(0);
		Assert.Contains("SignInLabel: SIGN IN TO GOOGLE PLAY", Game.Run("show"));
		Game.Run("tap LeaderboardsButton");
		Game.Play();
		Game.SetBoard("0 0 1 2 0 2", "1 3 1 3 1 3", "2 0 2 0 2 0", "3 1 3 1 3 1", "0 2 0 2 0 2", "4 4 4 3 1 3");
		ScoreBoard.Instance.ScoreCount = 20000;
		// With one move left, the drag ends the game and the score of 20000 is submitted.
		ScoreBoard.Instance.SetMoves(1);
		Assert.Contains("PlayGameServices: submitted 20000", Game.Run("drag 3,3", "wait 12"));
		Assert.Contains("showing leaderboard", Game.Run("tap ResultsButtons/LeaderboardsButton"));
		string screen = Game.Run("tap DivorceButton", "wait 3", "show");
		Assert.Contains("SignInLabel: INVITE FRIENDS ON GOOGLE PLAY", screen);
		Assert.Contains("Slot1/Slot1Name: YOU", screen);
		Assert.Contains("Slot1/Slot1Score: 20,000", screen);
	}

	[Theory]
	[InlineData(800, "YOU:800 ANA:700", false)]
	[InlineData(300, "ANA:700 YOU:500", true)]
	public void SigningInLoadsTheFriendsScoresAndKeepsTheHigherBestOnBothSides(int stored, string rows, bool reported)
	{
		// A stored 800 beats the local 500 and is kept without reporting. A stored 300 loses, so
		// 500 is submitted and shown for YOU.
		Boot(500);
		PlayGameServices.AddFriendScore(Board, "ANA", 700);
		PlayGameServices.AddLocalPlayerScore(Board, stored);
		string log = Game.Run("tap LeaderboardsButton");
		Assert.True(Prime31Manager.Instance.IsLeaderboardAvailable());
		Assert.Equal(rows, string.Join(" ", Prime31Manager.Instance.playersStats.Select(p => p.playerName + ":" + p.playerScore)));
		Assert.Equal(System.Math.Max(stored, 500), PlayerPrefs.GetInt("HighScore"));
		Assert.Equal(reported, log.Contains("PlayGameServices: submitted 500"));
	}

	[Theory]
	[InlineData(50000, "1", "YOU MARTA KENJI OLIVER")]
	[InlineData(20000, "7", "TOMAS YOU GRACE IVAN")]
	[InlineData(8000, "10", "SOFIA YOU BEN ELLA")]
	[InlineData(0, "10", "SOFIA BEN ELLA YOU")]
	public void TheWindowOfFourHoldsYouAtTheTopTheMiddleAndTheBottom(int highScore, string firstRank, string names)
	{
		// HighScore sets where YOU falls: 50000 ranks first and 0 ranks last.
		Boot(highScore);
		Assert.Equal(firstRank, Game.Label("Slot0Rank"));
		Assert.Equal(names, Slots("Name"));
	}
}
