// Drives the host for the tests: boots the game on a profile, runs typed commands and reads the scene.
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Game
{
	/// <summary>Boots on a new profile that has played timesPlayed games, and waits out the home screen's entrance.</summary>
	public static void Start(int timesPlayed = 1, int seed = 7)
	{
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt("TimesPlayed", timesPlayed);
		Host.Boot(seed, false);
		Run("wait 3");
	}

	/// <summary>Runs the commands, one a line, and returns what they printed; a game exception fails the test.</summary>
	public static string Run(params string[] commands)
	{
		string printed = string.Concat(commands.Select(Host.Run));
		Assert.Empty(Runtime.Errors);
		return printed;
	}

	/// <summary>From the home screen, Play and wait until the level's target is shown and the selection is open.</summary>
	public static void Play()
	{
		Run("tap PlayButton", "wait 5");
		for (int i = 0; i < 200 && SelectionManager.Instance.SelectionIsBlocked; i++)
			Run("wait 0.1");
	}

	/// <summary>Waits until the move's animations are over and the selection is open again (or the game ended).</summary>
	public static void Settle(float limit = 60f)
	{
		for (float t = 0; t < limit && (SelectionManager.Instance.SelectionIsBlocked && GameManager.Instance.GameHasStarted); t += 0.1f)
			Run("wait 0.1");
	}

	/// <summary>The finger goes down on the first tile, moves over the others and stays down.</summary>
	public static void Touch(params Tile[] path)
	{
		foreach (Tile tile in path)
		{
			UICamera.SetTouch(tile.Card.MainCollider.gameObject, true);
			Runtime.SetPointer(Vector3.zero, true);
			Runtime.Step();
		}
	}

	public static Card Card(int row, int column)
	{
		return GameManager.Instance.TileAt(row, column).Card;
	}

	/// <summary>Sets the board's values, row 0 first; special tiles and multipliers are cleared.</summary>
	public static void SetBoard(params string[] rows)
	{
		for (int r = 0; r < rows.Length; r++)
		{
			string[] values = rows[r].Split(' ');
			for (int c = 0; c < values.Length; c++)
			{
				Card card = Card(r, c);
				card.SetSuperPower(0);
				card.ResetMultiplier();
				card.SwitchCard(int.Parse(values[c]));
			}
		}
	}

	public static string Label(string name)
	{
		GameObject go = GameObject.Find(name);
		return go == null ? null : go.GetComponent<UILabel>().text;
	}
}
