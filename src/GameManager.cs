using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Runs a game: builds the board, turns each selection into a move, collects the groups of three or
/// more equal tiles, refills the columns and decides how the move ends. The counters are decremented
/// by the Card and CollectionFX coroutines, so they are incremented here before each one starts.
/// </summary>
public class GameManager : MonoBehaviour {
	public static GameManager Instance { get; private set; }

	[SerializeField] private GameBoard Board;
	[SerializeField] private GameplayAnimator HUDAnimator;
	[SerializeField] private FeedbackFX FeedbackNumbers;
	[SerializeField] private UISprite BoardBG;
	[SerializeField] private Transform MovesCounter;
	public Transform ShuffleMeetupLocation;
	public float SuggestionDelay = 4f;

	[HideInInspector] public List<Tile> allTiles = new List<Tile>();
	[HideInInspector] public bool GameHasStarted;
	[HideInInspector] public bool WaitingForSuperPower;
	[HideInInspector] public bool CheckingForExplosions;
	[HideInInspector] public bool SuggestionIsAvailable;
	[HideInInspector] public int BadLuckIntensifier = 1;
	[HideInInspector] public int ComboCounter;

	[HideInInspector] public int AnimatingTargetCounter;
	[HideInInspector] public int ClaimingMatchesCounter;
	[HideInInspector] public int AddingMultiplierCounter;
	[HideInInspector] public int FlippingCardCounter;
	[HideInInspector] public int RearrangingBoardCounter;
	[HideInInspector] public int SpecialTilesCounter;
	[HideInInspector] public int AnimatingTilesInOutCounter;

	private GameMode mode;
	private List<Tile> highlightedTiles = new List<Tile>();

	void Awake() {
		Instance = this;
	}

	void Start() {
		SelectionManager.Instance.OnUpdateSelection += UpdateSelection;
		SelectionManager.Instance.OnResolveSelection += ResolveSelection;
	}

	#region START
	public void StartTheGame(float delay) {
		Board.SetupBoard();
		allTiles = new List<Tile>(Board.GetComponentInChildren<Grid>().Tiles);

		mode = GetComponent<GameMode>();
		mode.InitGame(this);
		mode.StartGame();
		BreakOpeningGroups();

		CharactersManager.Instance.StartTheGameScroller();
		HUDAnimator.StartTheGameAnimations();
		StartCoroutine(StartTheGameCoroutine(delay));
	}

	IEnumerator StartTheGameCoroutine(float delay) {
		yield return new WaitForSeconds(delay);
		GameHasStarted = true;

		// The first play is led by the tutorial, which brings the tiles in itself and opens one
		// tile at a time.
		if (GameHub.Instance.UserProfile.TimesPlayed == 1) {
			MainScreen.Instance.LoadPopupPrefab("TutorialScreen", MainScreen.Instance.PopupNest);
			SelectionManager.Instance.UnblockSelection();
			yield break;
		}

		StartEntranceCoroutine("In");
		LevelManager.Instance.StartTheGameTarget();
	}

	public void StartEntranceCoroutine(string inOrOut) {
		for (int i = 0; i < allTiles.Count; i++) {
			AnimatingTilesInOutCounter++;
			StartCoroutine(allTiles[i].Card.AnimateTilesInOut(inOrOut));
		}
	}
	#endregion

	#region SELECTION
	void UpdateSelection() {
		List<Tile> selected = SelectionManager.Instance.SelectedTiles;
		for (int i = 0; i < selected.Count; i++) {
			if (!highlightedTiles.Contains(selected[i])) {
				highlightedTiles.Add(selected[i]);
				StartCoroutine(selected[i].Card.HighlightCard(true));
			}
		}
		for (int i = highlightedTiles.Count - 1; i >= 0; i--) {
			if (!selected.Contains(highlightedTiles[i])) {
				StartCoroutine(highlightedTiles[i].Card.HighlightCard(false));
				highlightedTiles.RemoveAt(i);
			}
		}
	}

	void ResolveSelection() {
		List<Tile> selected = new List<Tile>(SelectionManager.Instance.SelectedTiles);
		StartMove();
		StartCoroutine(PlayMove(selected));
	}

	/// <summary>
	/// Every move, a boost included, blocks the selection, stops the suggestion and spends one move.
	/// </summary>
	public void StartMove() {
		SelectionManager.Instance.SelectionIsBlocked = true;
		SuggestionIsAvailable = false;
		StartCoroutine(FadeBoardBG(false, 0.3f));
		ScoreBoard.Instance.UpdateMoves(-1);
	}

	IEnumerator PlayMove(List<Tile> selected) {
		// The cards flip from their own size, once the highlight has let go of them.
		Coroutine letGo = null;
		for (int i = 0; i < highlightedTiles.Count; i++) {
			letGo = StartCoroutine(highlightedTiles[i].Card.HighlightCard(false));
		}
		highlightedTiles.Clear();
		yield return letGo;

		for (int i = 0; i < selected.Count; i++) {
			FlippingCardCounter++;
			StartCoroutine(selected[i].Card.SwitchCardAnimating());
		}
		while (FlippingCardCounter > 0) {
			yield return null;
		}
		yield return StartCoroutine(ResolveBoard(null));
	}
	#endregion

	#region RESOLVING
	/// <summary>
	/// Collects the tiles a boost cleared, if any, then every group, refills the columns and repeats
	/// until no group is left, then ends the move.
	/// </summary>
	public IEnumerator ResolveBoard(List<Tile> cleared) {
		ComboCounter = 0;
		if (cleared != null) {
			ComboCounter++;
			ClaimTiles(cleared, null);
			yield return StartCoroutine(RefillBoard());
		}
		List<List<Tile>> groups = FindGroups();
		while (groups.Count > 0) {
			ComboCounter++;
			int praise = -1;
			for (int i = 0; i < groups.Count; i++) {
				// A group of four or more leaves its first tile, in grid order, as a special tile.
				ClaimTiles(groups[i], groups[i].Count >= 4 ? groups[i][0] : null);
				praise = Mathf.Max(praise, groups[i].Count - 5 + ComboCounter - 1);
			}
			if (praise >= 0) {
				StartCoroutine(FeedbackText.Instance.ShowFeedbackText(praise));
			}
			yield return StartCoroutine(RefillBoard());
			groups = FindGroups();
		}
		yield return StartCoroutine(EndOfMove());
	}

	/// <summary>
	/// Scores the tiles by value, shows each amount and claims every tile but the special one, which
	/// gains a multiplier by the size of its group.
	/// </summary>
	void ClaimTiles(List<Tile> tiles, Tile special) {
		Vector3 bulletTarget = LevelManager.Instance.TargetPanel.TargetCountLabel[0].transform.position;

		if (special != null) {
			special.Card.SetSuperPower(1);
			AddingMultiplierCounter++;
			StartCoroutine(special.Card.AddMultiplier(tiles.Count - 3, 0.4f));
		}

		for (int value = 0; value < 4; value++) {
			List<Tile> ofValue = tiles.FindAll(t => t.Card.Value == value);
			if (ofValue.Count > 0) {
				int amount = ScoreUtil.TriangleNumber(ofValue.Count);
				ScoreBoard.Instance.UpdateScoreAndBoosts(value, amount);
				ShowAmount(amount, value, ofValue);
			}
		}

		for (int i = 0; i < tiles.Count; i++) {
			Card card = tiles[i].Card;
			if (tiles[i] == special) {
				AnimatingTargetCounter++;
				StartCoroutine(CollectionFX.Instance.AnimateCollectionTile(card.Value, card.transform.position, i * 0.05f));
			}
			else if (card.SuperPower > 0 && card.Multiplier > 1) {
				ClaimingMatchesCounter++;
				StartCoroutine(card.RemoveMultiplier(0.4f, bulletTarget));
			}
			else {
				ClaimingMatchesCounter++;
				StartCoroutine(card.AnimateCollectionGlow());
				AnimatingTargetCounter++;
				StartCoroutine(CollectionFX.Instance.AnimateCollectionTile(card.Value, card.transform.position, i * 0.05f));
			}
		}
	}

	void ShowAmount(int amount, int value, List<Tile> tiles) {
		GameObject fx = FeedbackNumbers.FindFXObj();
		if (fx == null) {
			return;
		}
		Vector3 centre = Vector3.zero;
		for (int i = 0; i < tiles.Count; i++) {
			centre += tiles[i].Card.transform.position;
		}
		FeedbackNumber number = fx.GetComponent<FeedbackNumber>();
		number.quantity = amount;
		number.cValue = value;
		number.position = centre / tiles.Count;
		number.inUse = true;
		StartCoroutine(number.AnimateNumberFeedback());
	}

	/// <summary>
	/// Once the claims are done each column falls: a card takes the identity of the next unclaimed
	/// card above and new cards come in from the top. A value-4 tile that reaches the bottom row
	/// drops to the moves counter and its place fills again.
	/// </summary>
	IEnumerator RefillBoard() {
		while (ClaimingMatchesCounter > 0 || AddingMultiplierCounter > 0) {
			yield return null;
		}

		bool dropped = true;
		while (dropped) {
			int[] settled = SettledValues();
			for (int c = 0; c < GameBoard.GridSize; c++) {
				RefillColumn(c, settled);
			}
			while (RearrangingBoardCounter > 0) {
				yield return null;
			}

			dropped = false;
			for (int c = 0; c < GameBoard.GridSize; c++) {
				Card card = TileAt(0, c).Card;
				if (card.Value == 4) {
					dropped = true;
					SpecialTilesCounter++;
					RearrangingBoardCounter++;
					StartCoroutine(card.AnimateTileDrop(MovesCounter.position, 0.5f));
				}
			}
			while (RearrangingBoardCounter > 0 || SpecialTilesCounter > 0) {
				yield return null;
			}
		}
	}

	void RefillColumn(int c, int[] settled) {
		int size = GameBoard.GridSize;
		List<Tile> survivors = new List<Tile>();
		for (int r = 0; r < size; r++) {
			if (TileAt(r, c).Activated) {
				survivors.Add(TileAt(r, c));
				TileAt(r, c).Card.TileAlpha.alpha = 1;
			}
		}
		if (survivors.Count == size) {
			return;
		}

		Vector3 top = TileAt(size - 1, c).transform.position;
		Vector3 gap = TileAt(1, c).transform.position - TileAt(0, c).transform.position;
		for (int r = 0; r < size; r++) {
			Tile tile = TileAt(r, c);
			Card card = tile.Card;
			Vector3 from;
			if (r < survivors.Count) {
				if (survivors[r] == tile) {
					continue;
				}
				card.StealTilesIdentity(survivors[r].Card);
				from = survivors[r].transform.position;
			}
			else {
				int value = NewCardValue(settled, r * size + c);
				card.SetSuperPower(0);
				card.ResetMultiplier();
				card.SwitchCard(value);
				if (value == 4) {
					AddingMultiplierCounter++;
					StartCoroutine(card.AddMultiplier(Random.Range(1, 3), 0.4f));
				}
				from = top + gap * (r - survivors.Count + 1);
			}
			tile.Activated = true;
			card.TileAlpha.alpha = 1;
			RearrangingBoardCounter++;
			StartCoroutine(card.AnimateFallingTile(from, 0.15f + 0.05f * Vector3.Distance(from, tile.transform.position) / Mathf.Max(gap.magnitude, 0.0001f)));
		}
	}

	/// <summary>
	/// The values the board takes once its columns have fallen, with -1 where a new tile comes in.
	/// </summary>
	int[] SettledValues() {
		int size = GameBoard.GridSize;
		int[] settled = new int[allTiles.Count];
		for (int c = 0; c < size; c++) {
			int n = 0;
			for (int r = 0; r < size; r++) {
				if (TileAt(r, c).Activated) {
					settled[n++ * size + c] = TileAt(r, c).Card.Value;
				}
			}
			for (; n < size; n++) {
				settled[n * size + c] = -1;
			}
		}
		return settled;
	}

	/// <summary>
	/// Now and then a value-4 tile, the rarer the larger BadLuckIntensifier; else the mode's value,
	/// which with a chance of BadLuckIntensifier per cent completes no group with the tiles around it.
	/// </summary>
	int NewCardValue(int[] settled, int i) {
		if (Random.value * BadLuckIntensifier < 0.05f) {
			return settled[i] = 4;
		}
		settled[i] = mode.GetCardValue();
		if (Random.value * 100 < BadLuckIntensifier) {
			CalmValue(settled, i);
		}
		return settled[i];
	}

	IEnumerator EndOfMove() {
		// The target count goes up only when the collected icons land.
		while (AnimatingTargetCounter > 0) {
			yield return null;
		}
		ScoreBoard.Instance.UpdateBoostsAvaiability();

		if (LevelManager.Instance.TargetPanel.TargetCompleted) {
			LevelManager.Instance._FinishLevel();
			yield break;
		}
		if (ScoreBoard.Instance.MovesLeft <= 0) {
			StartCoroutine(GameOver());
			yield break;
		}

		Tile suggestion = CheckForSuggestions();
		while (RearrangingBoardCounter > 0) {
			yield return null;
		}
		SelectionManager.Instance.UnblockSelection();
		StartCoroutine(suggestion.Card.AnimateSuggestCard(SuggestionDelay));
	}

	IEnumerator GameOver() {
		GameHasStarted = false;
		SelectionManager.Instance.SelectionIsBlocked = true;
		SuggestionIsAvailable = false;

		StartEntranceCoroutine("Out");
		HUDAnimator.AnimateTopPanelAway();
		StartCoroutine(CharactersManager.Instance.AnimateCharactersGameOver());

		while (!CharactersManager.Instance.FinishedGameIsOver) {
			yield return null;
		}
		MainScreen.Instance.LoadPopupPrefab("ResultsPopup", MainScreen.Instance.PopupNest);
	}
	#endregion

	#region BOARD RULES
	public Tile TileAt(int row, int column) {
		return allTiles[row * GameBoard.GridSize + column];
	}

	int[] BoardValues() {
		int[] values = new int[allTiles.Count];
		for (int i = 0; i < allTiles.Count; i++) {
			values[i] = allTiles[i].Card.Value;
		}
		return values;
	}

	/// <summary>
	/// The orthogonally connected tiles of the start tile's value; value 4 never groups.
	/// </summary>
	static List<int> Flood(int[] values, int start) {
		List<int> group = new List<int>();
		if (values[start] > 3) {
			return group;
		}
		int size = GameBoard.GridSize;
		group.Add(start);
		for (int i = 0; i < group.Count; i++) {
			int r = group[i] / size, c = group[i] % size;
			int[] neighbours = { r > 0 ? group[i] - size : -1, r < size - 1 ? group[i] + size : -1, c > 0 ? group[i] - 1 : -1, c < size - 1 ? group[i] + 1 : -1 };
			foreach (int n in neighbours) {
				if (n >= 0 && values[n] == values[start] && !group.Contains(n)) {
					group.Add(n);
				}
			}
		}
		return group;
	}

	static List<List<int>> Groups(int[] values) {
		List<List<int>> groups = new List<List<int>>();
		bool[] seen = new bool[values.Length];
		for (int i = 0; i < values.Length; i++) {
			if (seen[i]) {
				continue;
			}
			List<int> group = Flood(values, i);
			foreach (int g in group) {
				seen[g] = true;
			}
			if (group.Count >= 3) {
				groups.Add(group);
			}
		}
		return groups;
	}

	/// <summary>
	/// A tile whose flip alone makes a group, or -1.
	/// </summary>
	static int FindSuggestion(int[] values) {
		for (int i = 0; i < values.Length; i++) {
			if (values[i] > 3) {
				continue;
			}
			int[] flipped = (int[])values.Clone();
			flipped[i] ^= 1;
			if (Flood(flipped, i).Count >= 3) {
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Gives tile i the first value, counting on from its own, that completes no group; where every value
	/// would, the tile keeps its own.
	/// </summary>
	static void CalmValue(int[] values, int i) {
		int own = values[i];
		for (int k = 0; k < 4; k++) {
			values[i] = (own + k) % 4;
			if (Flood(values, i).Count < 3) {
				return;
			}
		}
		values[i] = own;
	}

	/// <summary>
	/// The opening board holds no group: each tile that stands in one takes a new value that
	/// completes none, for at most as many passes as there are tiles.
	/// </summary>
	void BreakOpeningGroups() {
		int[] values = BoardValues();
		for (int pass = 0; pass < values.Length && Groups(values).Count > 0; pass++) {
			for (int i = 0; i < values.Length; i++) {
				if (Flood(values, i).Count >= 3) {
					values[i] = mode.GetCardValue();
					CalmValue(values, i);
				}
			}
		}
		for (int i = 0; i < values.Length; i++) {
			allTiles[i].Card.SwitchCard(values[i]);
		}
	}

	List<List<Tile>> FindGroups() {
		List<List<Tile>> groups = new List<List<Tile>>();
		foreach (List<int> group in Groups(BoardValues())) {
			groups.Add(group.ConvertAll(i => allTiles[i]));
		}
		return groups;
	}

	/// <summary>
	/// Never returns null: with no possible group the board shuffles to new values until one exists.
	/// </summary>
	public Tile CheckForSuggestions() {
		int[] values = BoardValues();
		int suggestion = FindSuggestion(values);
		if (suggestion >= 0) {
			return allTiles[suggestion];
		}

		while (suggestion < 0 || Groups(values).Count > 0) {
			for (int i = 0; i < values.Length; i++) {
				if (values[i] < 4) {
					values[i] = mode.GetCardValue();
				}
			}
			suggestion = FindSuggestion(values);
		}
		StartCoroutine(ShuffleBoard(values));
		return allTiles[suggestion];
	}

	IEnumerator ShuffleBoard(int[] values) {
		for (int i = 0; i < allTiles.Count; i++) {
			RearrangingBoardCounter++;
			StartCoroutine(allTiles[i].Card.AnimateShufflingInOut(true));
		}
		StartCoroutine(MsgBox.Instance.ShowShufflingMsg(true, 0.5f));
		while (RearrangingBoardCounter > 0) {
			yield return null;
		}
		for (int i = 0; i < allTiles.Count; i++) {
			allTiles[i].Card.SwitchCard(values[i]);
			RearrangingBoardCounter++;
			StartCoroutine(allTiles[i].Card.AnimateShufflingInOut(false));
		}
		yield return new WaitForSeconds(0.5f);
		StartCoroutine(MsgBox.Instance.ShowShufflingMsg(false, 0.3f));
	}
	#endregion

	#region BOARD LOOKS
	public IEnumerator GrayOutTiles(bool grayOut) {
		for (int i = 0; i < allTiles.Count; i++) {
			StartCoroutine(allTiles[i].Card.AnimateGrayOut(grayOut));
		}
		yield return new WaitForSeconds(0.3f);
	}

	public IEnumerator FadeBoardBG(bool fadeIn, float seconds) {
		float from = BoardBG.alpha;
		float to = fadeIn ? 0.6f : 0f;
		float t = 0;
		while (t <= 1) {
			t += Time.deltaTime / seconds;
			BoardBG.alpha = Mathf.Lerp(from, to, t);
			yield return null;
		}
		BoardBG.alpha = to;
	}

	public void HideCardLabelsAndSuperParticles(bool activeState = true) {
		for (int i = 0; i < allTiles.Count; i++) {
			allTiles[i].Card.HideLabelsAndSuperParticles(activeState);
		}
	}

	public bool IsThereAnySuperPowerTile() {
		for (int i = 0; i < allTiles.Count; i++) {
			if (allTiles[i].Card.SuperPower > 0) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// While a boost waits for its tile the special tiles stand out and the rest greys.
	/// </summary>
	public void HighlightSuperPowerTiles(bool highlight) {
		for (int i = 0; i < allTiles.Count; i++) {
			if (allTiles[i].Card.SuperPower == 0) {
				StartCoroutine(allTiles[i].Card.AnimateGrayOut(highlight));
			}
			else if (highlight) {
				StartCoroutine(allTiles[i].Card.AnimateCardPulse(0.6f));
			}
		}
	}
	#endregion
}
