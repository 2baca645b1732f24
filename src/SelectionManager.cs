using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Collections;

// Class to handle the matching logic

public class SelectionManager : MonoBehaviour {
    /// <summary>
    /// Upper limit on how many tiles one drag can select.
    /// </summary>
    public static int SelectionCap = 36;

    public event System.Action OnUpdateSelection, OnResolveSelection;

    public static SelectionManager Instance { get; private set; }
    
    public bool Selecting { get; private set; }
    public bool SelectionIsBlocked { get; set; }
    public List<Tile> SelectableTiles { get; private set; }
    public List<Tile> SelectedTiles { get; private set; }

    void Awake() {
        Instance = this;

        Selecting = false; 
        // Selection starts out blocked and opens only through UnblockSelection.
        SelectionIsBlocked = true;
        SelectableTiles = new List<Tile>();
        SelectedTiles = new List<Tile>();
    }

    /// <summary>
    /// When selection is blocked but a super power is waiting, a press on a tile that holds a super
    /// power uses it instead.
    /// </summary>
    void Update() {
        // Characters animation is playing? Are we on stage? Is a super power being used?
        // If so, we don't want the user to select any tiles.
        // The boolean SelectionIsBlocked is set to false the moment the user can start matching again
        // If we do, it will call the Hittest and accomplish nothing on board, that's what the condition below is for
        if (!SelectionIsBlocked && GameManager.Instance.GameHasStarted) {
            if (Selecting) {
                UpdateSelection();
            }
            else if (PressUtil.GetPressDown()) {
                // Only registered tiles can be picked, and a tile is found through the collider of
                // its card.
                Tile tile = GetCurrentSelection();

                if (tile != null) {
                    SelectedTiles.Add(tile);
                    UpdateSelectableTiles();
                    Selecting = true;
                    
                    StartCoroutine(GameManager.Instance.FadeBoardBG(true, 0.3f));                    
                }
            }
        }  else if (GameManager.Instance.WaitingForSuperPower && PressUtil.GetPressDown()) {
            // Don't forget to always attach Tile to the object with BoxCollider
            Tile tile = GetCurrentSelection();
            if (tile != null && tile.Card.SuperPower > 0) {
                SuperPowers.Instance.UseSuperPower(ScoreBoard.Instance.BoostInUseIs, tile);
            }
        }
    }
	
	private Tile GetCurrentSelection() {
		for (int i = 0; i < SelectableTiles.Count; i++) {
			if (SelectableTiles[i].IsHoveredOver()) {
				return SelectableTiles[i];
			}
		}

		return null;
	}

    // Selecting tiles...
    private void UpdateSelection() {
        if (PressUtil.GetPressUp()) {
            ResolveSelection();
        } else {
            Tile tile = GetCurrentSelection();

            if(tile != null) {
				ModifySelection(tile);
			}
		}
    }

    // Main logic of adding/subtracting tiles from the currently selected
    private void ModifySelection(Tile tile) {
        // Player is selecting a new tile from the ones available
        if (tile.IsSelectable() && SelectedTiles.Count < SelectionCap) {
            SelectedTiles.Add(tile);
            UpdateSelectableTiles();
        // Player is selecting a previously selected tile
        } else if (tile.IsSelected()) {
            // Moving back onto the last tile changes nothing but refreshes the states.
            if (tile != SelectedTiles.Last()) {
                int index = SelectedTiles.IndexOf(tile);

                // If the user goes back over an earlier tile of the selection
                // we drop every tile selected after it
                if (SelectedTiles.Count > 2)
                    SelectedTiles.RemoveRange(index + 1, SelectedTiles.Count - index - 1);
                else
                    SelectedTiles.Remove(SelectedTiles.Last());
            }
            
            UpdateSelectableTiles();
        }
    }
	
	// Update permutations according to current selection
	private void UpdateSelectableTiles() {
        for (int i = 0; i < SelectableTiles.Count; i++) {
            // Selected
            if (SelectedTiles.Contains(SelectableTiles[i])) {
                SelectableTiles[i].SetState(SelectionState.Selected);
            // If the selection is at the cap, all others become unselectable
            } else if (SelectedTiles.Count == SelectionCap) {
                SelectableTiles[i].SetState(SelectionState.Unselectable);
            // Selectable
            } else if (IsAdjacentToSelectedTiles(SelectableTiles[i])) {
                SelectableTiles[i].SetState(SelectionState.Selectable);
            // Unselectable
            } else {
                SelectableTiles[i].SetState(SelectionState.Unselectable);
            }
        }

        // Update tile scale, pitch, etc
        if (OnUpdateSelection != null)
            OnUpdateSelection();
	}

	// Check if the newly selected tile is adjacent to the given ones
	// As we go selecting tiles, the verification is always based on the last one
    private bool IsAdjacentToSelectedTiles(Tile tile) {
        for (int i = 0; i < SelectedTiles.Count; i++) {
            // Only the last selected tile counts, so the loop repeats the same check once per
            // selected tile.
            int distanceRow = Mathf.Abs(tile.Row - SelectedTiles.Last().Row);
            int distanceColumn = Mathf.Abs(tile.Column - SelectedTiles.Last().Column);

            // This allows only orthogonal neighbours at distance 1; diagonal steps add up to 2 and
            // fail.
            if (distanceRow + distanceColumn < 2 && distanceRow < 2 && distanceColumn < 2)
                return true;
        }

        return false;
	}

	// Once the user ends selection
    void ResolveSelection() {
        // Listeners run before the list is cleared, so they can still read SelectedTiles.
        if (OnResolveSelection != null)
            OnResolveSelection ();

        Selecting = false;
		SelectedTiles.Clear();
        
        for (int i = 0; i < SelectableTiles.Count; i++) {
            SelectableTiles[i].SetState(SelectionState.Normal);
        }
	}

    /// <summary>
    /// Does nothing when no SelectionManager exists yet, for example before its Awake has run.
    /// </summary>
    public static void RegisterTile(Tile tile) {
		if (Instance != null) {
			Instance.SelectableTiles.Add(tile);
		}
	}

	public static void DeregisterTile(Tile tile) {
		if (Instance != null) {
			Instance.SelectableTiles.Remove(tile);
		}
    }

    public void UnblockSelection() {
        StartCoroutine(UnblockSelectionCoroutine());
    }

    IEnumerator UnblockSelectionCoroutine() {
        // Waits one frame so the counters set by the current resolve are seen before polling.
        yield return null;

        while (GameManager.Instance.ClaimingMatchesCounter != 0 || 
            GameManager.Instance.AnimatingTargetCounter != 0 ||
            GameManager.Instance.AddingMultiplierCounter != 0 || GameManager.Instance.CheckingForExplosions) {
            yield return null;
        }

        // Short pause after all board activity ends, and selection stays blocked if the target is
        // complete.
        yield return new WaitForSeconds(0.4f);
        if (!LevelManager.Instance.TargetPanel.TargetCompleted)
            SelectionIsBlocked = false;
    }

    public float SelectionPitch() {
        // Rises 0.1 per tile; for example 5 tiles give a pitch of 1.0.
        return 0.5f + SelectedTiles.Count / 10f;
    }
}
