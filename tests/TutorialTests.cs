using UnityEngine;
using Xunit;

public class TutorialTests
{
	/// <summary>The first play, up to the tutorial's first tile step: "Tapping on a tile will swap its color!".</summary>
	static void FirstTileStep(int seed)
	{
		Game.Start(0, seed);
		Assert.Contains("popups: TutorialScreen", Game.Run("tap PlayButton", "wait 6", "show"));
		Game.Run("touch", "wait 5");
	}

	[Fact]
	public void TheFirstPlayLeadsThroughTheTutorialIntoLevelZero()
	{
		FirstTileStep(3);
		Game.Run("drag 5,4");
		// Between the lessons the speech bubble slides down off screen.
		float lowest = 0;
		for (int i = 0; i < 80; i++)
		{
			Game.Run("wait 0.05");
			lowest = Mathf.Min(lowest, GameObject.Find("SpeechBubble").transform.localPosition.y);
		}
		Assert.True(lowest < -540, "the bubble went down only to " + lowest);
		Assert.Contains("Let’s try matching / some diamonds now.", Game.Run("show"));
		Game.Run("drag 5,1", "wait 4", "touch", "wait 5", "touch", "wait 5", "touch", "wait 5", "touch", "wait 5");
		Assert.Contains("DRAG ACROSS", Game.Run("show"));
		Game.Run("drag 4,2 4,1", "wait 10");
		Assert.Contains("will create a SPECIAL TILE", Game.Run("show"));
		Game.Run("touch", "wait 6");
		Assert.Contains("MineButton/ReadyLabel: READY!", Game.Run("show"));
		Game.Run("tap ClickCollider", "wait 5", "touch", "wait 6");
		Assert.Contains("Tap on the special tile", Game.Run("show"));

		// The arrow points at the special tile.
		Vector3 arrow = GameObject.Find("Arrow").transform.position;
		Tile special = GameManager.Instance.allTiles.Find(t => Vector3.Distance(t.Card.transform.position, arrow) < 0.01f);
		Assert.True(special.Card.SuperPower > 0);
		Game.Run("drag " + special.Row + "," + special.Column, "wait 8", "touch", "wait 6", "touch", "wait 6", "touch", "wait 15");

		string screen = Game.Run("show");
		Assert.Contains("popups: none", screen);
		Assert.Contains("TargetPanel/TargetCount: 40", screen);
		Assert.Contains("Moves/MovesLeftLabel: 10", screen);
		Assert.Equal(0, LevelManager.Instance.CurrentLevel);
		Assert.Equal(2, GameHub.Instance.UserProfile.TimesPlayed);
		Assert.All(ScoreBoard.Instance.BoostsArray, b => Assert.Equal(UpgradeButton.PowerUpStages.Idle, b.PowerUpState));
		Assert.False(SelectionManager.Instance.SelectionIsBlocked);
	}

	[Fact]
	public void ATileTheStepDoesNotOpenDoesNothing()
	{
		FirstTileStep(3);
		string board = Host.Board();
		Game.Run("drag 0,0", "wait 2");
		Assert.Equal(board, Host.Board());
		Assert.Equal(10, ScoreBoard.Instance.MovesLeft);
	}

	[Fact]
	public void QuittingTheAppDuringTheTutorialShowsItAgain()
	{
		FirstTileStep(3);
		Host.Boot(3, false);
		Assert.Contains("popups: TutorialScreen", Game.Run("wait 3", "tap PlayButton", "wait 6", "show"));
	}
}
