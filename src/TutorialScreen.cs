/*
 * Plays a scripted tutorial level as one long coroutine. Setup lays out a fixed board, turns off
 * every tile and boost collider, forces bad luck to 100 and spawns the hero. StartTutorial then
 * repeats a pattern: show a speech bubble, wait until animating is false, then wait for a click or
 * open a single tile or boost for the player's move. The shared animating flag, set by
 * AnimateSpeechCoroutine, is what keeps the script and the bubble in step. At the end it
 * re-enables all colliders, finishes the level, resets boosts, counts a play and destroys itself.
 */
using UnityEngine;
using Core.Sound;
using System.Collections;
using System.Collections.Generic;

public class TutorialScreen : PopupHelper
{
	//Definitions
	public static TutorialScreen Instance { get; private set; }

	/// <summary>
	/// The fixed tiles for all the level.
	/// </summary>
	[SerializeField] int[] FixedBoardTiles;

	/// <summary> Animator node for play animations. </summary>
	[SerializeField] GameObject AnimatorNode;

	/// <summary>
	/// Stays true for the whole script and is cleared only just before the level is finished.
	/// </summary>
	[HideInInspector]public bool TutorialOnProgress = true;

	private GameObject Hero;
	private Character HeroCac;
	[SerializeField] GameObject CacNest;
	[SerializeField] GameObject SpeechBubble;

	/// <summary>
	/// On-screen resting position of the bubble; BubbleOffscreen puts it 550 units below that.
	/// </summary>
	Vector3 BubblePos = Vector3.zero;
	Vector3 BubbleOffscreen = new Vector3(0f, -550f, 0f);
	/// <summary>
	/// True from the start of AnimateSpeechCoroutine until its slide, typewriter and pause are
	/// done; StartTutorial polls it after every speech.
	/// </summary>
	bool animating;
	/// <summary>
	/// Cached bubble transform assigned in Setup; AnimateSpeechCoroutine reads it, so Setup must
	/// run first.
	/// </summary>
	Transform _t;

	/// <summary>
	/// Typewriter position within the current text, returned to 0 by ResetTypeWriter after every
	/// speech.
	/// </summary>
	private int currentIndex;
	[SerializeField] GameObject Arrow;
	[SerializeField] GameObject ArrowSwipe;
	[SerializeField] GameObject GradientBG;

	/// <summary>
	/// Placed over boost 1 so the boost press can be detected while the boost colliders stay
	/// disabled.
	/// </summary>
	[SerializeField] TutorialButton ClickCollider;
	[SerializeField] Transform MovesPosition;

	[SerializeField] UISprite Highlighter;
	[SerializeField] UILabel TutorialLabel;
	private string typewriterText = string.Empty;

	/// <summary>
	/// Use this for initialization.
	/// </summary>
	void Start()
	{
		Instance = this;
		Setup ();

		// Both coroutines start in the same frame; StartTutorial waits two frames before its first
		// speech.
		StartCoroutine(AnimatePopUp(true, AnimatorNode, null, true));
		StartCoroutine(StartTutorial());
	}

	void Setup()
	{
		// The default false argument writes the fixed card layout and disables every tile and
		// boost collider.
		SetupFixedBoard();

		//Manually set badLuck to its max intensity possible
		GameManager.Instance.BadLuckIntensifier = 100;

		CreateTutorialCharacter();

		_t = SpeechBubble.transform;
		_t.localPosition = BubbleOffscreen;
	}

	void CreateTutorialCharacter()
	{
		string cacID = GameHub.Instance.UserProfile.Character;

		//If the player chose the random function is choose one now.
		if (cacID == "random")
		{
			cacID = MainScreen.Instance._heroID;
		}

		//Get Hero
		CharacterData chaInfo = GameHub.Instance.CharacterDB.GetCharacter(cacID);
		string heroPrefab = chaInfo.MainPrefab;

		//If nothing is found then use the default
		GameObject prefab = Resources.Load<GameObject>("Prefabs/CACs/" + heroPrefab);
		
		// Falls back to a fixed prefab when the character's main prefab is not found under
		// Resources.
		if (prefab == null)
		{
			prefab = Resources.Load<GameObject>("Prefabs/CACs/" + "CAC_001_GroomBoy");
		}
		
		// The hero is parented to CacNest with unit scale and zero local position, so CacNest
		// alone sets where it appears.
		Hero = Instantiate(prefab) as GameObject;
		Hero.transform.parent = CacNest.transform;
		Hero.transform.localScale = Vector3.one;
		Hero.transform.localPosition = Vector3.zero;
		
		HeroCac = Hero.GetComponent<Character>();	
		HeroCac.SwitchEyeBrows(false);
		HeroCac.OpenMouth(true);
		HeroCac.OpenEyes(true);
		HeroCac.WaveLeftArm(false);

	}


	#region CORE
	IEnumerator StartTutorial()
	{
		LevelManager.Instance.CurrentLevel = -1;
		yield return null;
		yield return null;
		//Start talking
		AnimateSpeech("Hey! Can you help me\nout of this madness?");
		yield return null;


		//wait until the talking part ends
		while (animating)
		{
			yield return null;
		}

		//Wait until the player clicked in the to continue
		while (!Input.GetMouseButtonDown(0))
		{
			yield return null;
		}

		SoundManager.Instance.PlaySfx(SoundManager.Clips.ButtonNormal, false);

		//Hide bubble 
		AnimateSpeech();
		HeroCac.StopArms();
		HeroCac.ResetToPosition();
		yield return null;
		

		while (animating)
		{
			yield return null;
		}

		// Tile indices used in the script refer to the fixed layout from FixedBoardTiles.
		Tile _tile = GameManager.Instance.allTiles[34];

		GameManager.Instance.StartEntranceCoroutine("In");

		Arrow.transform.position = _tile.Card.gameObject.transform.position;
		string speech = "Tapping on a tile will swap its\ncolor! Try matching some coins.";
		AnimateSpeech(speech);
		yield return null;

		while (animating)
		{
			yield return null;
		}

		Arrow.SetActive(true);
		// Only this tile's collider is on, so it is the only tile the player can tap.
		_tile.Card.MainCollider.enabled = true;

		//Wait until the tile is activated
		yield return null;
		// Polls every frame until the tile's Activated flag reads false.
		while(_tile.Activated)
		{
			yield return null;
		}

		SoundManager.Instance.PlaySfx(SoundManager.Clips.ButtonNormal, false);
		_tile.Card.MainCollider.enabled = false;
		Arrow.SetActive(false);

		AnimateSpeech();
		yield return null;

		while (animating)
		{
			yield return null;
		}
		_tile = GameManager.Instance.allTiles[31];
		Arrow.transform.position = _tile.Card.gameObject.transform.position;
		speech = "Awesome! Let’s try matching\nsome diamonds now.";
		AnimateSpeech(speech);
		yield return null;
		
		while (animating)
		{
			yield return null;
		}

		Arrow.SetActive(true);
		_tile.Card.MainCollider.enabled = true;
		
		//Wait until the tile is activated
		yield return null;
		while(_tile.Activated)
		{
			yield return null;
		}
		
		SoundManager.Instance.PlaySfx(SoundManager.Clips.ButtonNormal, false);
		_tile.Card.MainCollider.enabled = false;
		Arrow.SetActive(false);
		
		AnimateSpeech();
		yield return null;
		
		while (animating)
		{
			yield return null;
		}

		speech = "Fantastic! I can taste the\nfreedom already!";
		AnimateSpeech(speech);
		yield return null;
		
		while (animating)
		{
			yield return null;
		}
		
		while (!Input.GetMouseButtonDown(0))
		{
			yield return null;
		}
		
		SoundManager.Instance.PlaySfx(SoundManager.Clips.ButtonNormal, false);
		
		AnimateSpeech();
		yield return null;

		while (animating)
		{
			yield return null;
		}

		Highlighter.transform.position = LevelManager.Instance.TargetPanel.gameObject.transform.position;

		//Targeted Score
		GameManager.Instance.HideCardLabelsAndSuperParticles(false);

		TweenAlpha.Begin(Highlighter.gameObject, 0.4f, 1f);

		speech = "Here is our objective. We must\nmatch this many tiles to\ncomplete the level.";
		AnimateSpeech(speech);
		yield return null;
		
		while (animating)
		{
			yield return null;
		}
		
		while (!Input.GetMouseButtonDown(0))
		{
			yield return null;
		}
		
		SoundManager.Instance.PlaySfx(SoundManager.Clips.ButtonNormal, false);

		TweenAlpha.Begin(Highlighter.gameObject, 0.3f, 0f);
		AnimateSpeech();
		yield return null;

		while (animating)
		{
			yield return null;
		}

		//Moves
		GameManager.Instance.HideCardLabelsAndSuperParticles();

		Highlighter.transform.position = MovesPosition.position;

		GameManager.Instance.HideCardLabelsAndSuperParticles(false);

		TweenAlpha.Begin(Highlighter.gameObject, 0.4f, 1f);
		
		speech = "Here is our move limit.\nIf this reaches zero our chance\nat freedom is gone!";
		AnimateSpeech(speech);
		yield return null;
		
		while (animating)
		{
			yield return null;
		}
		
		while (!Input.GetMouseButtonDown(0))
		{
			yield return null;
		}

		SoundManager.Instance.PlaySfx(SoundManager.Clips.ButtonNormal, false);
		
		TweenAlpha.Begin(Highlighter.gameObject, 0.3f, 0f);

		AnimateSpeech();
		yield return null;

		while (animating)
		{
			yield return null;
		}

		GameManager.Instance.HideCardLabelsAndSuperParticles();

		speech = "You can also select multiple\nadjacent tiles at once.";
		AnimateSpeech(speech);
		yield return null;

		while (animating)
		{
			yield return null;
		}
		
		while (!Input.GetMouseButtonDown(0))
		{
			yield return null;
		}
		
		SoundManager.Instance.PlaySfx(SoundManager.Clips.ButtonNormal, false);

		AnimateSpeech();
		yield return null;

		while (animating)
		{
			yield return null;
		}
		//Enable Super matching tutorial tiles
		_tile = GameManager.Instance.allTiles[26];
		ArrowSwipe.transform.position = _tile.Card.gameObject.transform.position;
		
		speech = "DRAG ACROSS to flip multiple\ntiles at once.";
		AnimateSpeech(speech);
		yield return null;

		while (animating)
		{
			yield return null;
		}

		ArrowSwipe.SetActive(true);
		_tile.Card.MainCollider.enabled = true;

		// The neighbouring tile 25 is also enabled so a drag can cover both tiles.
		GameManager.Instance.allTiles[25].Card.MainCollider.enabled = true;

		//Wait until the tile is activated
		yield return null;
		while(_tile.Activated)
		{
			yield return null;
		}
		
		SoundManager.Instance.PlaySfx(SoundManager.Clips.ButtonNormal, false);

		_tile.Card.MainCollider.enabled = false;
		GameManager.Instance.allTiles[25].Card.MainCollider.enabled = false;
		ArrowSwipe.SetActive(false);

		AnimateSpeech();
		yield return null;
		
		while (animating)
		{
			yield return null;
		}
		
		GameManager.Instance.SuggestionIsAvailable = false;

		//Wait until the cascade stage finishes
		yield return null;
		// Special tiles exist only after the cascade, so the search waits until SelectionIsBlocked
		// clears.
		while (SelectionManager.Instance.SelectionIsBlocked)
		{
			yield return null;
		}

		GradientBG.transform.localScale = new Vector3(1f, 0.5f, 1f);
		// Returns a special tile, forcing one on tile 26 if none is found, so the highlight and
		// boost steps always have a target.
		_tile = FindOneSuper();
		Highlighter.transform.position = _tile.Card.gameObject.transform.position;
		
		TweenAlpha.Begin(Highlighter.gameObject, 0.4f, 1f);
		
		speech = "Sweet! Matches of 4 or more\ntiles will create a SPECIAL TILE";
		AnimateSpeech(speech);
		yield return null;
		
		while (animating)
		{
			yield return null;
		}
		
		while (!Input.GetMouseButtonDown(0))
		{
			yield return null;
		}
		SoundManager.Instance.PlaySfx(SoundManager.Clips.ButtonNormal, false);
		
		TweenAlpha.Begin(Highlighter.gameObject, 0.3f, 0f);
		
		AnimateSpeech();
		yield return null;
		
		while (animating)
		{
			yield return null;
		}

		//Use Powerup
		Arrow.transform.position = ScoreBoard.Instance.BoostsArray[1].gameObject.transform.position;
		Arrow.SetActive(true);

		
		//Update upgrade button stage
		ScoreBoard.Instance.UpdateScoreAndBoosts(1, 20);


		// The catcher sits on the boost's position; the script itself calls SelectPowerUp once the
		// catcher reports a click.
		ClickCollider.transform.position = ScoreBoard.Instance.BoostsArray[1].transform.position;
		ClickCollider.gameObject.SetActive(true);
		
		speech = "Hey, Look! We have a BOOST\navailable now. Let’s use it!";
		AnimateSpeech(speech);
		yield return null;
		
		while (animating)
		{
			yield return null;
		}
		Arrow.SetActive(true);
		//Wait until the player actives the boost
		yield return null;
		while (!ClickCollider.clicked)
		{
			yield return null;
		}

		ClickCollider.gameObject.SetActive(false);
		Arrow.SetActive(false);
		ScoreBoard.Instance.BoostsArray[1].SelectPowerUp();
		
		SoundManager.Instance.PlaySfx(SoundManager.Clips.ButtonNormal, false);
		
		AnimateSpeech();
		yield return null;
		
		while (animating)
		{
			yield return null;
		}
		
		speech = "Notice how you can only use\nyour boosts on Special Tiles.";
		AnimateSpeech(speech);
		yield return null;
		
		while (animating)
		{
			yield return null;
		}
		
		while (!Input.GetMouseButtonDown(0))
		{
			yield return null;
		}
		
		SoundManager.Instance.PlaySfx(SoundManager.Clips.ButtonNormal, false);

		AnimateSpeech();
		yield return null;
		
		while (animating)
		{
			yield return null;
		}
		//Guide
		Arrow.transform.position = _tile.Card.gameObject.transform.position;

		speech = "Tap on the special tile\nto activate the Boost";
		AnimateSpeech(speech);
		yield return null;
		
		while (animating)
		{
			yield return null;
		}
		
		Arrow.SetActive(true);
		
		_tile.Card.MainCollider.enabled = true;
		
		//Wait until the tile is activated
		yield return null;
		// Waits while boost 1 is InUse, that is, until the player has applied it to the special
		// tile.
		while(ScoreBoard.Instance.BoostsArray[1].PowerUpState == UpgradeButton.PowerUpStages.InUse)
		{
			yield return null;
		}
		
		SoundManager.Instance.PlaySfx(SoundManager.Clips.ButtonNormal, false);
		
		_tile.Card.MainCollider.enabled = false;
		Arrow.SetActive(false);
		
		AnimateSpeech();
		yield return null;
		
		while (animating)
		{
			yield return null;
		}

		//Wait until the cascade stage finishes
		yield return null;
		while (SelectionManager.Instance.SelectionIsBlocked)
		{
			yield return null;
		}


		//Msg
		GradientBG.transform.localScale = Vector3.one;
		speech = "Awesome! But be careful.\nUsing a Boost will still\ncount as a move.";		
		AnimateSpeech(speech);
		yield return null;
		
		while (animating)
		{
			yield return null;
		}
		
		while (!Input.GetMouseButtonDown(0))
		{
			yield return null;
		}
		
		SoundManager.Instance.PlaySfx(SoundManager.Clips.ButtonNormal, false);
		
		AnimateSpeech();
		yield return null;
		
		while (animating)
		{
			yield return null;
		}
		
		
		speech = "OK, you seem ready now!\nLet’s get out of here!!!";		
		AnimateSpeech(speech);
		yield return null;
		
		while (animating)
		{
			yield return null;
		}
		
		while (!Input.GetMouseButtonDown(0))
		{
			yield return null;
		}
		
		SoundManager.Instance.PlaySfx(SoundManager.Clips.ButtonNormal, false);

		AnimateSpeech();
		yield return null;
		
		while (animating)
		{
			yield return null;
		}
		
		//Setup normal board
		SetupFixedBoard(true);
		TutorialOnProgress = false;

		LevelManager.Instance._FinishLevel();
		// The slide-out takes 0.3 s, and the destroy below waits the same 0.3 s so it does not cut
		// the animation short.
		TweenPosition.Begin(AnimatorNode, 0.3f, BubbleOffscreen);

		//Setup Boosts
		ScoreBoard.Instance.ResetBoosts();
		ScoreBoard.Instance.UpdateBoostsAvaiability();
		
		//Additional
		GameHub.Instance.UserProfile.TimesPlayed++;
		yield return new WaitForSeconds(0.3f);
		Destroy(gameObject);
	}
	#endregion

	#region HELPERS
	
	/// <summary>
	/// A non-null text slides the bubble in and types the text; a null text slides it out.
	/// </summary>
	void AnimateSpeech(string text = null)
	{
		StartCoroutine(AnimateSpeechCoroutine(text));
	}
	
	IEnumerator AnimateSpeechCoroutine(string text)
	{
		animating = true;

		if (text != null)
		{
			TutorialLabel.text = text;
		}
		SpeechBubble.SetActive(false);
		SpeechBubble.SetActive(true);
		TutorialLabel.text = string.Empty;
		
		Vector3 startPos = _t.localPosition;
		// Example: showing text from offscreen gives start y -550 and end y 0; hiding reverses
		// them.
		Vector3 endPos = (text != null) ? BubblePos : BubbleOffscreen;
		
		float distance = Vector3.Distance(startPos, endPos);
		// Aims past the target by half the travel distance, in the direction of travel. Berp is
		// given 0 to 0.66667, so the slide settles on the target. Example: from offscreen at
		// y -550 to 0, the aim point is y 275.
		Vector3 DeltaPos = (endPos - startPos).normalized * (distance * 0.5f);
		
		//Movin In / Out
		float t = 0.0f;
		// Sliding in takes 0.6 s and sliding out 0.3 s, because t grows by deltaTime divided by
		// these values until it passes 1.
		float seconds = (text != null) ? 0.6f : 0.3f;
		while (t <= 1.0f)
		{
			t += Time.deltaTime/ seconds;
			_t.localPosition = Vector3.Lerp(startPos, endPos + DeltaPos, Mathfx.Berp(0,0.66667f,t));
			yield return null;
		}
		
		if (text != null)
		{
			//Typewriter effect
			while (currentIndex < text.Length && !Input.GetMouseButtonDown(0))
			{
				typewriterText += text[currentIndex];
				TutorialLabel.text = typewriterText;
				currentIndex += 1;
				
				yield return null;
			}
			
			TutorialLabel.text = text;
		}
		
		// This pause lets the click that skipped the typewriter pass, so it does not also satisfy
		// the caller's next wait for a click.
		if (text != null)
		{
			//Wait for the talking part.
			yield return new WaitForSeconds(0.1f);
		}
		
		
		animating = false;
		ResetTypeWriter();
	}

	/// <summary>
	/// Indexes FixedBoardTiles by tile position, so it needs at least as many entries as allTiles
	/// has tiles.
	/// </summary>
	void SetupFixedBoard(bool state = false)
	{
		
		List<Tile> tiles = GameManager.Instance.allTiles;
		
		for (int i = 0; i < tiles.Count; i++)
		{			
			if (!state)
			{
				tiles[i].Card.SwitchCard(FixedBoardTiles[i]);
			}
			
			tiles[i].Card.MainCollider.enabled = state;
		}

		//Setup Boosts
		UpgradeButton[] boosts = ScoreBoard.Instance.BoostsArray;
		
		for (int i = 0; i < boosts.Length; i++)
		{
			boosts[i].GetComponent<BoxCollider>().enabled = state;
		}
	}

	void ResetTypeWriter()
	{
		currentIndex = 0;
		typewriterText = string.Empty;
	}

	/// <summary>
	/// Finds the first one of a super.
	/// </summary>
	/// <returns>The one super.</returns>
	Tile FindOneSuper()
	{
		List<Tile> tiles = GameManager.Instance.allTiles;

		// The search starts at index 12 and returns the first tile whose SuperPower is above 0.
		for (int i = 12; i < tiles.Count; i++)
		{
			if (tiles[i].Card.SuperPower > 0)
			{
				return tiles[i];
			}
		}
		// When no special tile exists, tile 26 is given super power 1 and multiplier 2 and
		// returned.
		tiles[26].Card.SetSuperPower(1);
		tiles[26].Card.SetMultiplier(2);

		return tiles[26];
	}
	#endregion
}
