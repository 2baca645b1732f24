/*
 * Exercises the four boosts, indexed 0 to 3 in ScoreBoard.Instance.BoostsArray, through the Game
 * driver. Ready boots a game, lays a board, marks tile 2,2 as special and pays a boost's price.
 * Each test then taps the boost's button and drags onto a tile. It reads the result from the board
 * text through Claimed, or from the cards.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BoostTests
{
	// No group and no tile whose flip makes one: whatever the boosts clear shows as it is.
	static readonly string[] NoMove = { "0 2 0 2 0 2", "1 3 1 3 1 3", "2 0 2 0 2 0", "3 1 3 1 3 1", "0 2 0 2 0 2", "1 3 1 3 1 3" };

	/// <summary>A game on the board above with a special tile at 2,2 and money enough for the boost.</summary>
	static UpgradeButton Ready(int boost, string[] board = null)
	{
		Game.Start();
		Game.Play();
		// SetBoard clears special tiles and multipliers, so the special tile has to be set after
		// it.
		Game.SetBoard(board ?? NoMove);
		Game.Card(2, 2).SetSuperPower(1);
		Game.Card(2, 2).SetMultiplier(2);
		// Passing the boost's own current price is what the first test expects to leave the boost
		// Available.
		ScoreBoard.Instance.UpdateScoreAndBoosts(boost, ScoreBoard.Instance.UpgradePrice[boost]);
		return ScoreBoard.Instance.BoostsArray[boost];
	}

	static string Claimed()
	{
		// Only '.' and line breaks are kept, so each line of the result holds just the claimed
		// cells of one line of the board text.
		return string.Concat(Host.Board().Where(c => c == '.' || c == '\n'));
	}

	[Fact]
	public void AFullBoostUsedOnASpecialTileClearsItsReachForAMoveAndCostsMore()
	{
		UpgradeButton bomb = Ready(0);
		Assert.Equal(UpgradeButton.PowerUpStages.Available, bomb.PowerUpState);
		Game.Run("tap BombButton");
		Assert.Equal(UpgradeButton.PowerUpStages.InUse, bomb.PowerUpState);
		Assert.True(GameManager.Instance.WaitingForSuperPower);

		Game.Run("drag 2,2", "wait 0.5");
		Assert.Equal("\n\n\n...\n...\n...\n\n", Claimed());
		// A used boost takes one move: ten before, as the cancel test shows, and nine after.
		Assert.Equal(9, ScoreBoard.Instance.MovesLeft);
		Assert.Equal(UpgradeButton.PowerUpStages.Idle, bomb.PowerUpState);
		// The bomb's price after one use, which the test expects to be above the price that Ready
		// paid.
		Assert.Equal(25, ScoreBoard.Instance.UpgradePrice[0]);
		Assert.False(GameManager.Instance.WaitingForSuperPower);
		Game.Settle();
		Assert.True(ScoreBoard.Instance.ScoreCount > 40);
	}

	/// <summary>
	/// Tile 2,2 holds a 2 in NoMove, and rows 0, 2 and 4 each hold three 2s, hence the magnet's
	/// three lines of three dots.
	/// </summary>
	[Theory]
	[InlineData(1, "MineButton", "\n.\n.\n.\n......\n.\n.\n")]
	[InlineData(2, "MagnetButton", "\n\n...\n\n...\n\n...\n")]
	public void MineClearsTheRowAndColumnAndMagnetTheTilesOfItsValue(int boost, string button, string claimed)
	{
		Ready(boost);
		Game.Run("tap " + button, "drag 2,2", "wait 0.5");
		Assert.Equal(claimed, Claimed());
	}

	[Fact]
	public void TheSpecialTilesAMagnetGathersAndLeavesOnTheBoardStayInSight()
	{
		Ready(2);
		foreach (int c in new[] { 3, 5 })
		{
			// Tiles 0,3 and 0,5 hold 2s, the value of tile 2,2, so the magnet reaches them.
			Game.Card(0, c).SetSuperPower(1);
			Game.Card(0, c).SetMultiplier(3);
		}
		Game.Run("tap MagnetButton", "drag 2,2");
		Game.Settle();
		Assert.Equal(2, Game.Card(0, 5).Multiplier);
		Assert.All(GameManager.Instance.allTiles, t => Assert.Equal(1f, t.Card.TileAlpha.alpha));
	}

	[Fact]
	public void FlipAllFlipsEveryTile()
	{
		string[] board = { "2 2 0 2 0 2", "1 3 1 3 1 3", "2 0 2 0 2 0", "3 1 3 1 3 1", "0 2 0 2 0 2", "1 3 1 3 1 3" };
		Ready(3, board);
		Game.Run("tap FlipAllButton", "drag 2,2", "wait 0.4");
		for (int r = 0; r < 6; r++)
		{
			for (int c = 0; c < 6; c++)
				Assert.Equal(int.Parse(board[r].Split(' ')[c]) ^ 1, Game.Card(r, c).Value);
		}
		Assert.Equal(0, Game.Card(2, 2).SuperPower);
	}

	[Fact]
	public void PressingTheBoostAgainCancelsAndAPlainTileDoesNothing()
	{
		UpgradeButton mine = Ready(1);
		// Tile 0,0 is plain after SetBoard, so the drag spends no move and the boost keeps
		// waiting.
		Game.Run("tap MineButton", "drag 0,0", "wait 1");
		Assert.Equal(10, ScoreBoard.Instance.MovesLeft);
		Assert.True(GameManager.Instance.WaitingForSuperPower);

		Game.Run("tap MineButton", "wait 1");
		Assert.Equal(UpgradeButton.PowerUpStages.Available, mine.PowerUpState);
		Assert.False(GameManager.Instance.WaitingForSuperPower);
		Assert.False(SelectionManager.Instance.SelectionIsBlocked);
	}

	[Fact]
	public void AFullBoostWaitsWithoutASpecialTileAndTurnsAvailableWhenOneComes()
	{
		Game.Start();
		Game.Play();
		// No tile is special here; dragging 2,0 later is expected to make one.
		Game.SetBoard("0 2 0 2 0 2", "0 3 1 3 1 3", "1 0 0 3 2 0", "3 1 3 1 3 1", "0 2 0 2 0 2", "1 3 1 3 1 3");
		ScoreBoard.Instance.UpdateScoreAndBoosts(3, 20);
		UpgradeButton flipAll = ScoreBoard.Instance.BoostsArray[3];
		Assert.Equal(UpgradeButton.PowerUpStages.AvailableWithoutSP, flipAll.PowerUpState);
		Game.Run("tap FlipAllButton");
		Assert.False(GameManager.Instance.WaitingForSuperPower);

		Game.Run("drag 2,0");
		Game.Settle();
		Assert.True(GameManager.Instance.IsThereAnySuperPowerTile());
		Assert.Equal(UpgradeButton.PowerUpStages.Available, flipAll.PowerUpState);
	}
}
