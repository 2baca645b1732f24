using UnityEngine;
using Xunit;

public class LevelAndResultsTests
{
	// No group; tapping 0,2 makes the group 0,0 0,1 0,2, tapping 3,3 only a pair.
	static readonly string[] Board = { "0 0 1 2 0 2", "1 3 1 3 1 3", "2 0 2 0 2 0", "3 1 3 1 3 1", "0 2 0 2 0 2", "4 4 4 3 1 3" };

	/// <summary>A game in the given level with that many moves, three tiles short of its target.</summary>
	static void NearTheTarget(int level, int moves)
	{
		Game.Start();
		Game.Play();
		LevelManager.Instance.CurrentLevel = level;
		ScoreBoard.Instance.SetMoves(moves);
		Game.SetBoard(Board);
		LevelManager.Instance.TargetPanel.StartCoroutine(LevelManager.Instance.TargetPanel.InitTarget(3));
	}

	/// <summary>Plays the last move, a pair, and waits for the results.</summary>
	static ResultsPopup LastMove()
	{
		ScoreBoard.Instance.SetMoves(1);
		Game.Run("drag 3,3", "wait 12");
		return MainScreen.Instance.PopupNest.GetComponentInChildren<ResultsPopup>();
	}

	[Fact]
	public void ReachingTheTargetTurnsTheMovesLeftIntoRewardAndStartsTheNextLevel()
	{
		NearTheTarget(0, 6);
		Game.Run("drag 0,2", "wait 6.5");
		Assert.Contains("RewardsText/RewardsCountLabel: +5", Game.Run("show"));
		Game.Settle();
		Assert.Equal(1, LevelManager.Instance.CurrentLevel);
		Assert.Equal("70", Game.Label("TargetPanel/TargetCount"));
		Assert.Equal("10", Game.Label("Moves/MovesLeftLabel"));
		Assert.Equal(5, ScoreBoard.Instance.RewardCount);
		Assert.Equal(2, GameManager.Instance.BadLuckIntensifier);
	}

	[Fact]
	public void TheLastLevelRepeatsAndMoreThanTenMovesLeftAreRewardedAsTen()
	{
		NearTheTarget(4, 13);
		Game.Run("drag 0,2");
		Game.Settle();
		Assert.Equal(4, LevelManager.Instance.CurrentLevel);
		Assert.Equal("200", Game.Label("TargetPanel/TargetCount"));
		Assert.Equal(10, ScoreBoard.Instance.RewardCount);
	}

	[Fact]
	public void TheResultsShowTheScoreTheBestAndPayTheRewardTimesTheMultiplier()
	{
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt("TimesPlayed", 4);
		PlayerPrefs.SetInt("HighScore", 450);
		PlayerPrefs.SetInt("Gold", 10);
		PlayerPrefs.SetInt("GoldMultiplier", 2);
		Host.Boot(7, false);
		Game.Run("wait 3");
		Game.Play();
		Game.SetBoard(Board);
		ScoreBoard.Instance.ScoreCount = 500;
		ScoreBoard.Instance.RewardCount = 7;
		LastMove();

		string screen = Game.Run("show");
		Assert.Contains("ResultsPopup/ScoreLabel: 500", screen);
		Assert.Contains("ResultsPopup/BestScoreLabel: 450", screen);
		Assert.Contains("ResultsPopup/RewardLabel: 14", screen);
		Assert.Contains("ResultsPopup/GoldCountLabel: 24", screen);
		Assert.Equal(24, PlayerPrefs.GetInt("Gold"));
		Assert.Contains("ResultsPopup/GoldNextPrizeLabel: 76 TO GO", screen);
		Assert.Equal(500, GameHub.Instance.UserProfile.HighScore);
		Assert.Equal(1, Blanks.Get<UISprite>(MainScreen.Instance.PopupNest.GetComponentInChildren<ResultsPopup>(), "NewBestStamp").alpha);
	}

	[Fact]
	public void MatchingTheBestIsNoNewBest()
	{
		Game.Start(4);
		Game.Play();
		Game.SetBoard(Board);
		GameHub.Instance.UserProfile.HighScore = 300;
		ScoreBoard.Instance.ScoreCount = 300;
		ResultsPopup results = LastMove();
		Assert.False(Blanks.Get<bool>(results, "_isHighScore"));
		Assert.Equal(0, Blanks.Get<UISprite>(results, "NewBestStamp").alpha);
	}

	[Theory]
	[InlineData(2, true)]
	[InlineData(3, false)]
	public void TheAdIsOfferedOnEveryThirdPlayAndPaysOnce(int timesPlayed, bool offered)
	{
		Game.Start(timesPlayed);
		Game.Play();
		Game.SetBoard(Board);
		ResultsPopup results = LastMove();
		Assert.Equal(offered, Blanks.Get<bool>(results, "waitforanswer"));
		if (!offered)
			return;

		Game.Run("tap EarnButton", "tap EarnButton", "wait 10");
		Assert.Equal(35, GameHub.Instance.UserProfile.Gold);
		Assert.False(Blanks.Get<bool>(results, "waitforanswer"));
		Game.Run("wait 10");
		Assert.Equal(35, GameHub.Instance.UserProfile.Gold);
	}

	[Theory]
	[InlineData(99, "popups: none")]
	[InlineData(100, "CollectionPopup")]
	public void ContinuingRestartsOrOpensTheGiftFromAHundredGold(int gold, string popups)
	{
		Game.Start(4);
		Game.Play();
		Game.SetBoard(Board);
		GameHub.Instance.UserProfile.Gold = gold;
		LastMove();
		Game.Run("tap DivorceButton", "wait 2");
		string screen = Game.Run("show");
		Assert.Contains(popups, screen);
		Assert.Contains(gold < 100 ? "screen: home" : "screen: game", screen);
	}
}
