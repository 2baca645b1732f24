// The host does Unity's part: it registers the scenes and prefabs, boots the first scene, runs the frames,
// takes touches typed as commands and prints what is on the screen as text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Prime31;
using UnityEngine;

public static class Host
{
	public const int Width = 640, Height = 1136;

	/// <summary>Starts the game from its boot scene. PlayerPrefs are kept, as on a device; newProfile clears them.</summary>
	public static void Boot(int seed, bool newProfile = true)
	{
		if (newProfile)
			PlayerPrefs.DeleteAll();
		Runtime.Reset(Width, Height, seed);
		UICamera.SetTouch(null, false);
		GoogleIAB.Reset();
		PlayGameServices.Reset();
		// The store's configuration: what is on sale and at which price.
		GoogleIAB.PutOnSale("gold_multiplier_2x", "$0.99");
		GoogleIAB.PutOnSale("gold_multiplier_4x", "$1.99");
		CharacterDB characters = new CharacterDB();
		characters.Load();
		foreach (CharacterData character in characters.GetAllCharacters())
		{
			if (!string.IsNullOrEmpty(character.itunesID))
				GoogleIAB.PutOnSale(character.itunesID, "$0.99");
		}

		Runtime.RegisterScene("0_boot", () => new GameObject("GameHub").AddComponent<GameHub>());
		Runtime.RegisterScene("1_frontend", Frontend.Build);
		Prefabs.Register();
		Popups.Register();
		Runtime.LoadLevelNow(0);
	}

	public const string Commands = "tap NAME | touch | drag R,C R,C ... | hold NAME SECONDS | wait SECONDS | show | quit";

	/// <summary>Runs one typed command and returns what it printed: its log lines, or the screen.</summary>
	public static string Run(string line)
	{
		string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		StringBuilder output = new StringBuilder();
		if (words.Length == 0)
			return string.Empty;
		try
		{
			Carry(words, output);
		}
		catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentOutOfRangeException || e is NullReferenceException)
		{
			// A command it cannot carry out (a missing number, a tile off the board, no board).
			output.AppendLine("commands: " + Commands);
		}
		foreach (string logged in Runtime.Log)
			output.AppendLine(logged);
		Runtime.Log.Clear();
		return output.ToString();
	}

	private static void Carry(string[] words, StringBuilder output)
	{
		switch (words[0])
		{
		case "tap":
		case "hold":
			GameObject target = Runtime.Find(words[1], go => OnScreen(go.transform.position));
			if (target == null)
			{
				output.AppendLine("no object named " + words[1] + " on screen");
				break;
			}
			float seconds = words[0] == "hold" ? float.Parse(words[2], CultureInfo.InvariantCulture) : 0f;
			Press(new List<GameObject> { target }, seconds);
			break;
		case "touch":
			Press(new List<GameObject> { null }, 0f);
			break;
		case "drag":
			List<GameObject> path = new List<GameObject>();
			for (int i = 1; i < words.Length; i++)
			{
				string[] cell = words[i].Split(',');
				path.Add(GameManager.Instance.TileAt(int.Parse(cell[0]), int.Parse(cell[1])).Card.MainCollider.gameObject);
			}
			Press(path, 0f);
			break;
		case "wait":
			Runtime.Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
			break;
		case "show":
			output.Append(Show());
			break;
		default:
			output.AppendLine("commands: " + Commands);
			break;
		}
	}

	/// <summary>
	/// The touch device: the finger goes down on the first object, stays one frame on each of the others
	/// (and for the held seconds), and comes up on the last one the next frame.
	/// </summary>
	private static void Press(List<GameObject> path, float heldSeconds)
	{
		Vector3 middle = new Vector3(Width / 2f, Height / 2f, 0f);
		for (int i = 0; i < path.Count; i++)
		{
			UICamera.SetTouch(path[i], true);
			Runtime.SetPointer(middle, true);
			Runtime.Step();
		}
		if (heldSeconds > 0f)
			Runtime.Wait(heldSeconds);
		UICamera.SetTouch(path[path.Count - 1], false);
		Runtime.SetPointer(middle, false);
		Runtime.Step();
	}

	/// <summary>What is on the screen: home or game, the open popups, the labels and the board.</summary>
	public static string Show()
	{
		StringBuilder text = new StringBuilder();
		MainScreen main = MainScreen.Instance;
		if (main == null)
		{
			text.AppendLine("screen: loading");
			return text.ToString();
		}
		text.AppendLine("screen: " + (main.HomeScreen != null ? "home" : "game"));
		List<string> popups = new List<string>();
		foreach (Transform popup in main.PopupNest)
		{
			if (popup.gameObject.activeInHierarchy)
				popups.Add(popup.name);
		}
		text.AppendLine("popups: " + (popups.Count > 0 ? string.Join(", ", popups) : "none"));
		foreach (GameObject go in Runtime.SceneObjects())
		{
			UILabel label = go.GetComponent<UILabel>();
			// A shadow repeats its label.
			if (label == null || !go.activeInHierarchy || string.IsNullOrEmpty(label.text) || label.alpha <= 0f || !OnScreen(go.transform.position) || go.name.EndsWith("Shadow"))
				continue;
			string parent = go.transform.parent != null ? go.transform.parent.name + "/" : string.Empty;
			text.AppendLine("  " + parent + go.name + ": " + label.text.Replace("\n", " / "));
		}
		if (GameManager.Instance != null && GameManager.Instance.GameHasStarted)
			text.Append(Board());
		return text.ToString();
	}

	/// <summary>Within the camera's view: the UI root maps the screen's height to -1..1.</summary>
	private static bool OnScreen(Vector3 world)
	{
		return Mathf.Abs(world.x) < (float)Width / Height + 0.01f && Mathf.Abs(world.y) < 0.999f;
	}

	/// <summary>The board with row 5 on top: each tile's value, * on a special tile, +n a multiplier, . a claimed tile.</summary>
	public static string Board()
	{
		StringBuilder text = new StringBuilder("board:\n");
		for (int r = GameBoard.GridSize - 1; r >= 0; r--)
		{
			text.Append("  ");
			for (int c = 0; c < GameBoard.GridSize; c++)
			{
				Tile tile = GameManager.Instance.TileAt(r, c);
				string cell = tile.Activated ? tile.Card.Value.ToString() : ".";
				if (tile.Card.SuperPower > 0)
					cell += "*";
				if (tile.Card.Multiplier > 1)
					cell += "+" + (tile.Card.Multiplier - 1);
				text.Append(cell.PadRight(5));
			}
			text.AppendLine();
		}
		return text.ToString();
	}
}
