using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Applies a boost to the special tile the player picked: 0 BOMB clears the tile and its
/// neighbours, 1 MINE its row and column, 2 MAGNET gathers every tile of its value onto it, 3 FLIP
/// ALL flips every tile. It costs a move and the board then resolves like any move.
/// </summary>
public class SuperPowers : MonoBehaviour {
	public static SuperPowers Instance { get; private set; }

	[HideInInspector] public bool UsingSuperPower;

	void Awake() {
		Instance = this;
	}

	public void UseSuperPower(int boost, Tile tile) {
		UsingSuperPower = true;
		ScoreBoard.Instance.BoostsArray[boost].ResetButton();
		GameManager.Instance.WaitingForSuperPower = false;
		GameManager.Instance.HighlightSuperPowerTiles(false);
		StartCoroutine(ApplySuperPower(boost, tile));
	}

	IEnumerator ApplySuperPower(int boost, Tile tile) {
		GameManager gm = GameManager.Instance;
		gm.StartMove();
		tile.Card.SetSuperPower(0);
		tile.Card.ResetMultiplier();

		if (boost == 3) {
			for (int i = 0; i < gm.allTiles.Count; i++) {
				gm.FlippingCardCounter++;
				StartCoroutine(gm.allTiles[i].Card.SwitchCardAnimating());
			}
			while (gm.FlippingCardCounter > 0) {
				yield return null;
			}
			yield return StartCoroutine(gm.ResolveBoard(null));
			yield break;
		}

		List<Tile> cleared = TilesInReach(boost, tile);
		if (boost == 2) {
			for (int i = 0; i < cleared.Count; i++) {
				if (cleared[i] != tile) {
					gm.RearrangingBoardCounter++;
					StartCoroutine(cleared[i].Card.AnimateGatheringTile(tile.Card.transform.position));
				}
			}
			while (gm.RearrangingBoardCounter > 0) {
				yield return null;
			}
		}
		else {
			gm.CheckingForExplosions = true;
			for (int i = 0; i < cleared.Count; i++) {
				cleared[i].Card.PlayPreExplosionAnimation();
			}
			yield return new WaitForSeconds(0.4f);
			for (int i = 0; i < cleared.Count; i++) {
				cleared[i].Card.PlayExplosionAnimation();
			}
			gm.CheckingForExplosions = false;
		}
		yield return StartCoroutine(gm.ResolveBoard(cleared));
	}

	/// <summary>
	/// The tiles a boost clears; value-4 tiles are never cleared.
	/// </summary>
	List<Tile> TilesInReach(int boost, Tile tile) {
		GameManager gm = GameManager.Instance;
		int size = GameBoard.GridSize;
		List<Tile> reach = new List<Tile>();
		for (int r = 0; r < size; r++) {
			for (int c = 0; c < size; c++) {
				Tile other = gm.TileAt(r, c);
				bool inReach;
				switch (boost) {
				case 0: inReach = Mathf.Abs(r - tile.Row) <= 1 && Mathf.Abs(c - tile.Column) <= 1; break;
				case 1: inReach = r == tile.Row || c == tile.Column; break;
				default: inReach = other.Card.Value == tile.Card.Value; break;
				}
				if (inReach && other.Card.Value < 4) {
					reach.Add(other);
				}
			}
		}
		return reach;
	}
}
