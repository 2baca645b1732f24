/*
 * Drives the look and the animations of one board card: its symbol and colours by value, a
 * multiplier badge, a super-power highlight, and a set of coroutines for flipping, collecting,
 * falling, shuffling, graying and suggesting. Start caches the transform, the parent Tile, and the
 * resting scale and position that later animations return to. SwitchCard sets the value and copies
 * it into the parent Tile's CardValue. Values 0–3 are coloured symbols that flip in pairs (0↔1,
 * 2↔3), while value 4 is a special tile that skips colour setup and never flips. Most coroutines
 * end by decrementing one of GameManager's counters (flipping, claiming matches, rearranging the
 * board, tiles in/out, adding multipliers).
 */
using UnityEngine;
using System.Collections;

public class Card : MonoBehaviour
{
	public UISprite TileAlpha;
	[SerializeField] private UISprite SelectableFrame;
	public BoxCollider MainCollider;
	public GameObject ExplodingGlow;
	
	[SerializeField] private UISprite SelectableFrameBorder;
	[SerializeField] private UISprite CardSymbol;
	public UISprite MultiplierSprite;
	[SerializeField] private UISprite MultiplierGlow;
	[SerializeField] private UISprite MultiplierBullet;
	[SerializeField] private UILabel MultiplierLabel;
	[SerializeField] private UILabel MultiplierLabelSingle;
	[SerializeField] private UISprite glow;

	[SerializeField] private Transform Scaler;
	[SerializeField] private UISprite SuperPowerHighlight;
	[SerializeField] private ParticleSystem SuperPowerParticles;
	
	public int SuperPower;
	public int CollectionIntensity;
	public int ProvisoryBigMatchGroup;
	public int Value;
	public bool exploding = false;
	public int Multiplier = 1;
	
	/// <summary>
	/// Indexed by Value in SwitchCard, only for values 0–3.
	/// </summary>
	[SerializeField] private Color[] TileColors = new Color[4];
	/// <summary>
	/// Multiplier label colour for value-4 cards, set by SwitchCard and restored when a highlight
	/// ends.
	/// </summary>
	private Color SavedMultiLabelColorForSP4 = new Color(0.63529414f, 0.18039216f, 0.27058825f);
	
	/// <summary>
	/// Tile component on the parent object, found in Start; SwitchCard writes the value into it and
	/// several animations clear its Activated flag.
	/// </summary>
	private Tile myRespectiveTile;
	/// <summary>
	/// One shared particle system found by object name; AddMultiplier moves it onto this card's
	/// badge before emitting.
	/// </summary>
	private ParticleSystem MultiplierParticles;
	private Transform _t;
	/// <summary>
	/// World position at Start, the destination AnimateShufflingInOut returns to.
	/// </summary>
	private Vector3 SavedLocation;
	/// <summary>
	/// Scaler scale at Start. SetupBoard calls Init right after Instantiate, before Start runs, so
	/// this captures the grid-dependent scale Init set.
	/// </summary>
	private Vector3 ScalerSavedScale;
	
	[SerializeField] private AnimationCurve FlippingCurve = new AnimationCurve();
	[SerializeField] private AnimationCurve FadeScalingCurve = new AnimationCurve();
	[SerializeField] private AnimationCurve DisappearingCurve = new AnimationCurve();
	[SerializeField] private AnimationCurve FallingCurve = new AnimationCurve();
	[SerializeField] private AnimationCurve HighlightScaleCurve = new AnimationCurve();
	[SerializeField] private AnimationCurve PulseCurve = new AnimationCurve();
	[SerializeField] private AnimationCurve BulletCurve = new AnimationCurve();
	[SerializeField] private AnimationCurve SuggestionCurve = new AnimationCurve();
		
	private void Start ()
	{
		MultiplierParticles = GameObject.Find("MultiplierParticles").GetComponent<ParticleSystem>();
		_t = transform;
		// Requires the card to already be parented under a Tile by the time Start runs.
		myRespectiveTile = _t.parent.GetComponent<Tile>();
		
		ScalerSavedScale = Scaler.transform.localScale;
		SavedLocation = gameObject.transform.position;
	}
	
	public void Init(int value)
	{
		// Shrinks cards as the board grows: GridSize 3 gives 1, GridSize 4 gives 0.75, GridSize 6
		// gives 0.5.
		float scale = 3.0f / GameBoard.GridSize;
		Scaler.transform.localScale = new Vector3(scale, scale, 1);
		SwitchCard(value);
		
		ResetMultiplier();
	}
	
	public void OnReturnedToNormal()
	{
		SelectableFrame.alpha = 0;
	}
	
	public void OnSelected()
	{
		SoundManager.Instance.PlaySfx(SoundManager.Clips.ButtonTiny,
					SelectionManager.Instance.SelectionPitch());
		SelectableFrame.color = new Color(0.8745098f, 0.06666667f, 0.45882353f);
	}
	
	public void OnBecameSelectable()
	{
		SelectableFrame.color = Color.white;
	}
	
	public void OnBecameUnselectable()
	{
		SelectableFrame.alpha = 0;
	}
	
	/// <summary>
	/// A negative value means flip: the current Value is swapped with its pair, and for value 4 the
	/// tile is deactivated and the value stays 4.
	/// </summary>
	public void SwitchCard(int value)
	{
		if(value < 0)
		{
			value = Value;
			switch(value)
			{
			case 0: value = 1; break;
			case 1: value = 0; break;
			case 2: value = 3; break;
			case 3: value = 2; break;
			case 4: myRespectiveTile.Activated = false; break;
			}
		}
		
		Value = value;
		
		// Null when called before Start, as from Init, so the Tile is not updated then.
		if(myRespectiveTile != null)
			myRespectiveTile.CardValue = value;
		
		
		
		// Only 0–3 have entries in TileColors and ColorList; value 4 keeps its previous colours
		// apart from the label colour set below.
		if(value < 4)
		{
			Color color = TileColors[value];
		
			SuperPowerHighlight.color = color;
			// Dividing by 6 darkens every channel, so a channel of 0.6 becomes 0.1.
			MultiplierLabel.color = color / 6;
			MultiplierLabel.alpha = 1;
			MultiplierLabelSingle.color = color;
			MultiplierLabelSingle.alpha = 0.8f;
			MultiplierBullet.color = color;
			MultiplierBullet.alpha = 0;


			
			SelectableFrameBorder.color = ColorList.Instance.TargetColorsLight[value];
			SelectableFrameBorder.alpha = 0.5f;
			glow.color = color;
			glow.alpha = 0;
			SuperPowerParticles.startColor = new Color(color.r, color.g, color.b, 0.5f);
		}
		
		// Values 0 and 1 use circle shapes and 2 and 3 diamond/square shapes, so a flip keeps the
		// outline shape; values above 4 change no sprite.
		switch(value)
		{
		case 0:
			CardSymbol.spriteName = "Tile01";
			MultiplierSprite.spriteName = "Tile01Pin";
			SuperPowerHighlight.spriteName = "CircleTileHighlight";
			SelectableFrame.spriteName = "SelectableFrameCircle";
			break;
		case 1:
			CardSymbol.spriteName = "Tile02";
			MultiplierSprite.spriteName = "Tile02Pin";
			SuperPowerHighlight.spriteName = "CircleTileHighlight";
			SelectableFrame.spriteName = "SelectableFrameCircle";
			break;
		case 2:
			CardSymbol.spriteName = "Tile03";
			MultiplierSprite.spriteName = "Tile03Pin";
			SuperPowerHighlight.spriteName = "DiamondTileHighlight";
			SelectableFrame.spriteName = "SelectableFrameSquare";
			break;
		case 3:
			CardSymbol.spriteName = "Tile04";
			MultiplierSprite.spriteName = "Tile04Pin";
			SuperPowerHighlight.spriteName = "DiamondTileHighlight";
			SelectableFrame.spriteName = "SelectableFrameSquare";
			break;
		case 4:
			CardSymbol.spriteName = "Tile05";
			MultiplierSprite.spriteName = "Tile05Pin";
			SelectableFrame.spriteName = string.Empty;
			MultiplierLabel.color = SavedMultiLabelColorForSP4;
			break;
		}
		
		// The frame is hidden after every switch, whatever the value.
		SelectableFrame.alpha = 0;
	}
	
	/// <summary>
	/// Two phases of 0.15 s each: squash the card along FlippingCurve, swap the value at the
	/// midpoint while it is thinnest, then grow back.
	/// </summary>
	public IEnumerator SwitchCardAnimating()
	{
		if(Value != 4)
		{
			float t = 0;
			float seconds = 0.15f;
			Vector3 SavedScaler = Scaler.localScale;
			// Width to a tenth and height up 15%: a scale of (1,1,1) squashes to (0.1,1.15,1).
			Vector3 SquishedScaler = new Vector3(Scaler.localScale.x / 10,  Scaler.localScale.y * 1.15f, 1);
			
			while(t <= 1)
			{
				t += Time.deltaTime / seconds;
				Scaler.localScale = Vector3.Lerp(SavedScaler, SquishedScaler, FlippingCurve.Evaluate(t));
				yield return null;
			}
	
			switch(Value) 
			{
					case 0: SwitchCard(1); break;
					case 1: SwitchCard(0); break;
					case 2: SwitchCard(3); break;
					case 3: SwitchCard(2); break;
			}
			
			t = 0;
			
			while(t <= 1)
			{
				t += Time.deltaTime / seconds;
				// SmoothStep(0, 2, t) reaches 1 at t = 0.5 and Lerp clamps above 1, so the card is
				// back to full size halfway through this phase and holds there.
				Scaler.localScale = Vector3.Lerp(SquishedScaler, SavedScaler, Mathf.SmoothStep(0, 2, t));
				yield return null;
			}
			
			// The loop ends with t above 1, so the exact scale is set here.
			Scaler.localScale = SavedScaler;
		}
		// Runs for every value, including 4 which skips the animation.
		GameManager.Instance.FlippingCardCounter--;
	}
	
	public void SetSuperPower(int SPvalue)
	{
		// Values other than 0, 1 and 2 change nothing.
		switch(SPvalue)
		{
		case 0:
			SuperPowerHighlight.gameObject.SetActive(false);
			SuperPower = 0;
		
			break;
		case 1:
			SuperPowerHighlight.gameObject.SetActive(true);
			SuperPower = 1;
			
			break;
		case 2:
			SuperPowerHighlight.gameObject.SetActive(true);
			SuperPower = 2;
			print("CASE 2??????");
			break;
		}
	}
	
	public IEnumerator AnimateCollectionGlow()
	{
		if(Value > 3) //for special UI tiles
		{
			// Special tiles only wait, then release their claim on the counter.
			yield return new WaitForSeconds(0.3f);
			GameManager.Instance.ClaimingMatchesCounter--;
			yield break;
		}
		
		myRespectiveTile.Activated = false;
		
		// Before the game starts, a tile with a value from 0 to 3 is deactivated with no animation
		// and the counter is left unchanged.
		if(GameManager.Instance.GameHasStarted)
			{
			if(GameManager.Instance.ComboCounter > 1) 
				yield return new WaitForSeconds(0.1f);
			
			// Intensity 0 starts the glow at 0.8, intensities 1 and 2 at full; other values keep
			// the current glow alpha.
			switch(CollectionIntensity)
			{
			case 0: glow.alpha = 0.8f; break;
			case 1: glow.alpha = 1; break;
			case 2: glow.alpha = 1; break;
			}
		
		
			float seconds = 0.41f;
			float t = 0;
			float glowStart = glow.alpha;
			Vector3 halfScale = new Vector3(0.5f, 0.5f, 1.0f);
			Vector3 savedScale = Scaler.localScale;
			Vector3 stuffedScale = savedScale * 1.2f;
		
			while(t <= 1)
			{
				t += Time.deltaTime / seconds;
				glow.alpha = Mathf.SmoothStep(glowStart, 0, t);
				glow.transform.localScale = Vector3.Lerp(Vector3.one, halfScale, Mathf.SmoothStep(0, 1, t));
				
				// Activated was cleared above, so unless it is set again during the animation, a
				// plain tile at intensity 0 fades and shrinks to half size; the others pulse and
				// stay.
				if(CollectionIntensity == 0 && SuperPower == 0 && ! myRespectiveTile.Activated)
				{
					TileAlpha.alpha = DisappearingCurve.Evaluate(t);
					Scaler.transform.localScale = Vector3.Lerp(stuffedScale, savedScale * 0.5f, FadeScalingCurve.Evaluate(t));
				}
				else
					Scaler.transform.localScale = Vector3.Lerp(savedScale, stuffedScale, PulseCurve.Evaluate(t));
				
				yield return null;
			}
			// Scale and glow are restored even for a faded tile, which stays invisible through
			// TileAlpha.
			Scaler.localScale = savedScale;
			glow.alpha = 0;
			yield return null;
			GameManager.Instance.ClaimingMatchesCounter--;
		}
	}
	
	/// <summary>
	/// The card's current position is the destination: it jumps to from and falls back along
	/// FallingCurve; the counter changes only once the game has started.
	/// </summary>
	public IEnumerator AnimateFallingTile(Vector3 from, float seconds)
	{
		if(GameManager.Instance.GameHasStarted)
		{
			Vector3 finalPosition = _t.position;
			_t.position = from;
			float t = 0;
			
			while(t <= 1.0f)
			{
				t += Time.deltaTime / seconds;
				_t.position = Vector3.Lerp(from, finalPosition, FallingCurve.Evaluate(t));
				yield return null;
			}
			
			_t.position = finalPosition;
			// One extra frame passes at the final position before the counter drops.
			yield return null;
			GameManager.Instance.RearrangingBoardCounter--;
		}
	}
	
	public IEnumerator AnimateGatheringTile(Vector3 to)
	{
		float seconds = 0.3f;
		
		if(GameManager.Instance.GameHasStarted)
		{
			float t = 0;
			float glowStart = glow.alpha;
			Vector3 savedPosition = _t.position;
			Vector3 halfScale = new Vector3(0.5f, 0.5f, 1.0f);
			
			while(t <= 1)
			{
				t += Time.deltaTime / seconds;
				TileAlpha.alpha = Mathfx.Coserp(1, 0, t);
				_t.position = Vector3.Lerp(savedPosition, to, Mathfxx.Easing.EaseIn(t, Mathfxx.EasingType.Quadratic));
				glow.alpha = Mathf.SmoothStep(glowStart, 0, t);
				glow.transform.localScale = Vector3.Lerp(Vector3.one, halfScale, Mathfx.Coserp(0, 1, t));
				yield return null;
			}
			
			TileAlpha.alpha = 0;
			glow.alpha = 0;
			// Put back in place while fully transparent, ready to show a new value there.
			_t.position = savedPosition;
			GameManager.Instance.RearrangingBoardCounter--;
		}
	}
	
	public IEnumerator AnimateDisappearingTile(float seconds)
	{
		if(GameManager.Instance.GameHasStarted)
		{
			// Super-power tiles skip the fade but still decrement the counter.
			if(SuperPower == 0)
			{
				float t = 0;
				Vector3 SavedScaler = Scaler.localScale;
			
				while(t <= 1)
				{
					t += Time.deltaTime / seconds;
					TileAlpha.alpha = Mathf.SmoothStep(1, 0, t);
					Scaler.localScale = Vector3.Lerp(SavedScaler, Vector3.zero, Mathf.SmoothStep(0, 1, t));
					yield return null;
				}
				
				TileAlpha.alpha = 0;
				// Full scale is restored while alpha is 0, so the card is invisible but sized for
				// reuse.
				Scaler.localScale = SavedScaler;
			}
			GameManager.Instance.RearrangingBoardCounter--;
		}
	}
	
	public IEnumerator AnimateTilesInOut(string InOrOut)
	{
		// Only "in" and "In" choose the slide-in; any other string, null included, runs the
		// slide-out.
		if(InOrOut == "in" || InOrOut == "In")
		{
			Vector3 finalPosition = _t.position;
			// Starts above the board at y 1.2 with the same x and z set to 0, then slides to its
			// original position over 0.5 s.
			Vector3 initialPosition = new Vector3(_t.position.x, 1.2f, 0);
			
			_t.position = initialPosition;
			TileAlpha.alpha = 1;
			
			float seconds = 0.5f;
			float t = 0;
			
			while(t <= 1)
			{
				t += Time.deltaTime / seconds;
				_t.position = Vector3.Lerp(initialPosition, finalPosition, Mathfx.Sinerp(0, 1, t));
				yield return null;
			}
			
			_t.position = finalPosition;
			GameManager.Instance.AnimatingTilesInOutCounter -= 1;
		}
		else
		{
			Vector3 savedPosition = _t.position;
			// Slides to y -1.2 over 0.3 s, then becomes transparent and returns to its saved
			// position.
			Vector3 finalPosition = new Vector3(_t.position.x, -1.2f, 0);
			
			TileAlpha.alpha = 1;
			
			float seconds = 0.3f;
			float t = 0;
			
			while(t <= 1)
			{
				t += Time.deltaTime / seconds;
				_t.position = Vector3.Lerp(savedPosition, finalPosition, Mathfx.Coserp(0, 1, t));
				yield return null;
			}
			
			TileAlpha.alpha = 0;
			_t.position = savedPosition;
			GameManager.Instance.AnimatingTilesInOutCounter -= 1;
		}
	}
	
	public IEnumerator AnimateTileDrop(Vector3 finalPosition, float seconds)
	{
		// Only value-4 cards move and report their Multiplier; both counters are decremented for
		// every value.
		if(Value == 4)
		{
			myRespectiveTile.Activated = false;
			Vector3 savedPosition = _t.position;
			float t = 0;
			
			while(t <= 1)
			{
				t += Time.deltaTime / seconds;
				_t.position = Vector3.Lerp(savedPosition, finalPosition, Mathf.SmoothStep(0, 1, t));
				yield return null;
			}
			
			TileAlpha.alpha = 0;
			ScoreBoard.Instance.UpdateMoves(Multiplier, false);
			_t.position = savedPosition;
		}
		
		GameManager.Instance.RearrangingBoardCounter--;
		GameManager.Instance.SpecialTilesCounter--;
	}
	
	public void PlayPreExplosionAnimation()
	{
		exploding = true;
		ExplodingGlow.SetActive(true);
	}
	
	public void PlayExplosionAnimation()
	{
		exploding = false;
		ExplodingGlow.SetActive(false);
	}
	
	public void ResetMultiplier()
	{
		Multiplier = 1;
		MultiplierLabel.text = string.Empty;
		MultiplierLabel.alpha = 0;
		MultiplierLabelSingle.text = string.Empty;
		MultiplierLabelSingle.alpha = 0;
		MultiplierGlow.alpha = 0;
		MultiplierSprite.alpha = 0;
	}
	
	public void SetMultiplier(int multiplier)
	{
		// Any value of 1 or less, zero and negatives included, resets to 1.
		if(multiplier <= 1)
			ResetMultiplier();
		else if(SuperPower > 0)
		{
			Multiplier = multiplier;
			// The shown bonus is Multiplier minus one, so 3 displays "+2"; super-power cards use
			// the pin sprite and its label, other cards only the single label.
			MultiplierLabel.text = "+" + (Multiplier - 1).ToString();
			MultiplierSprite.alpha = 1;
			MultiplierLabel.alpha = 1;
			MultiplierLabelSingle.alpha = 0;
		}
		else
		{
			Multiplier = multiplier;
			MultiplierSprite.alpha = 0;
			MultiplierLabel.alpha = 0;
			MultiplierLabelSingle.text = "+" + (Multiplier - 1).ToString();
			MultiplierLabelSingle.alpha = 1;
		}
	}
	
	public IEnumerator HighlightCard(bool highlightme)
	{
		// Both targets come from the resting scale, not from the current one.
		Vector3 stuffedScaler = ScalerSavedScale * 1.1f; 
		Vector3 shrunkScaler = ScalerSavedScale * 0.95f;
		
		
		float seconds = 0.30f;
		float t = 0;
		
		Color SingleColor = Color.black;
		
		// Value 4 has no ColorList entry, so it keeps black.
		if(Value != 4)
			SingleColor = ColorList.Instance.TargetColorsDarker[Value];
		
		if(highlightme)
		{
			// Super-power cards grow to 1.1×; other cards shrink to 0.95× and gray their symbol.
			if(SuperPower > 0)
			{
				while(t <= 1)
				{
					t += Time.deltaTime / seconds;
					Scaler.transform.localScale = Vector3.Lerp(ScalerSavedScale, stuffedScaler, HighlightScaleCurve.Evaluate(t)); 
					yield return null;
				}
			}
			else
			{
				if(Multiplier > 1 && SuperPower == 0)
				{
					if(Value == 4)
					{
						MultiplierSprite.color = new Color(0.18431372549019607f, 0.13333333333333333f, 0.13333333333333333f, 0.8862745098039215f);
						MultiplierLabel.color = new Color(0.29411764705882354f, 0.23137254901960785f, 0.24313725490196078f);
					}
					else
					{
						// A quarter of the darker target colour while highlighted; the unhighlight
						// branch restores the full colour.
						MultiplierLabelSingle.color = SingleColor * 0.25f;
						MultiplierLabelSingle.alpha = 1;
					}
				}
				
				while(t <= 1)
				{
					t += Time.deltaTime / seconds;
					CardSymbol.color = Color.Lerp(Color.white, Color.gray * 0.8f, Mathfx.Sinerp(0, 1, t));
					Scaler.transform.localScale = Vector3.Lerp(ScalerSavedScale, shrunkScaler, Mathfx.Sinerp(0, 1, t));
					yield return null;
				}
			}
		}
		else
		{
			// Undoes the value-4 badge tint applied by the highlight branch.
			if(Value == 4 && Multiplier > 1)
			{
				MultiplierSprite.color = Color.white;
				MultiplierLabel.color = SavedMultiLabelColorForSP4;
			}
			
			// Fades from whatever colour the symbol has now, so a half-finished highlight still
			// returns smoothly to white.
			Color SavedColor = CardSymbol.color;
			
			Vector3 currentScale; //depending on it's size when we deselected
			// The start scale is chosen from SuperPower to match the size the highlight branch
			// ends at, not read from Scaler.
			if(SuperPower > 0)
				currentScale = stuffedScaler;
			else
				currentScale = shrunkScaler;
			
			if(Multiplier > 1 && SuperPower == 0)
			{
					MultiplierLabelSingle.color = SingleColor;
			}
			
			while(t <= 1)
			{
				t += Time.deltaTime / seconds;
				Scaler.transform.localScale = Vector3.Lerp(currentScale, ScalerSavedScale, Mathfx.Sinerp(0, 1, t)); 
				CardSymbol.color = Color.Lerp(SavedColor, Color.white, Mathfx.Sinerp(0, 1, t));
				
				yield return null;
			}
		}
		
	}
	
	public IEnumerator AddMultiplier(int addAmount, float seconds)
	{
		// For example, Multiplier 2 with addAmount 1 becomes 3 and displays "+2".
		Multiplier += addAmount;
		
		MultiplierParticles.transform.position = MultiplierSprite.transform.position;
		MultiplierParticles.Emit(50);
		
		float t = 0;
		// Super-power and value-4 cards fade in the pin sprite with its label; other cards fade in
		// only the single label.
		if(SuperPower > 0 || Value == 4)
		{
			MultiplierLabel.text = "+" + (Multiplier - 1).ToString();
			MultiplierLabelSingle.alpha = 0;
			
			while(t <= 1)
			{
				t += Time.deltaTime / seconds;
				MultiplierGlow.alpha = Mathfx.Coserp(1, 0, t);
				MultiplierSprite.alpha = Mathfx.Coserp(0, 1, t);
				MultiplierLabel.alpha = Mathfx.Coserp(0, 1, t);
				yield return null;
			}
		}
		else
		{
			MultiplierLabel.alpha = 0;
			MultiplierLabelSingle.text = "+" + (Multiplier - 1).ToString();
			
			while(t <= 1)
			{
				t += Time.deltaTime / seconds;
				MultiplierGlow.alpha = Mathfx.Coserp(1, 0, t);
				MultiplierLabelSingle.alpha = Mathfx.Coserp(0, 1, t);
				yield return null;
			}
		}
		
		GameManager.Instance.AddingMultiplierCounter--;
	}
	
	public IEnumerator RemoveMultiplier(float seconds, Vector3 bulletFinalPos)
	{
		SoundManager.Instance.PlaySfx(SoundManager.Clips.Laser, true, SoundManager.Sources.SFX);
		
			GameManager.Instance.AnimatingTargetCounter++;
	
		// Started on this card, so the effect runs as this card's coroutine.
		StartCoroutine(CollectionFX.Instance.AnimateCollectionTile(Value, _t.position, 0.25f));

		bool animateTileOut = false;
		// From 3 the card drops to 2 and shows "+1"; from 2 it reaches 1, is deactivated, reset,
		// and faded out during the animation.
		Multiplier -= 1;
		
		if(Multiplier > 1)
		{
			MultiplierLabel.text = "+" + (Multiplier - 1).ToString();
		}
		else
		{
			myRespectiveTile.Activated = false;
			ResetMultiplier();
			animateTileOut = true;
		}
		
		Vector3 halfScale = new Vector3(0.5f, 0.5f, 1.0f);
		Vector3 shrunkScale = ScalerSavedScale * 0.8f;
		// Saved so the bullet can fly to bulletFinalPos and then snap back hidden for the next
		// use.
		Vector3 BulletStartPos = MultiplierBullet.transform.position;
		MultiplierBullet.alpha = 1;

		float t = 0;

		while(t <= 1)
		{
			t += Time.deltaTime / seconds;
			glow.alpha = Mathf.SmoothStep(1, 0.5f, t);
			glow.transform.localScale = Vector3.Lerp(halfScale, Vector3.one, Mathf.SmoothStep(0, 1, t));
			Scaler.transform.localScale = Vector3.Lerp(ScalerSavedScale, shrunkScale, PulseCurve.Evaluate(t));
			MultiplierBullet.transform.position = Vector3.Lerp(BulletStartPos, bulletFinalPos, BulletCurve.Evaluate(t));
			
			if(animateTileOut)
			{
				TileAlpha.alpha = Mathfx.Coserp(1, 0, t);
			}
			
			yield return null;
		}
		
		if(animateTileOut)
		{
			TileAlpha.alpha = 0;
		}
			
		MultiplierBullet.transform.position = BulletStartPos;
		MultiplierBullet.alpha = 0;
		Scaler.transform.localScale = ScalerSavedScale;
		glow.alpha = 0;
		
		GameManager.Instance.ClaimingMatchesCounter--;
	}
	
	public void StealTilesIdentity(Card stolenTilefrom)
	{
		// SuperPower is set first because SetMultiplier picks the label layout from it; SwitchCard
		// runs last to apply this card's colours for the copied value.
		SuperPower = stolenTilefrom.SuperPower;
		SetMultiplier(stolenTilefrom.Multiplier);
		SetSuperPower(stolenTilefrom.SuperPower);
		SwitchCard(stolenTilefrom.Value);
	}
	
	public IEnumerator AnimateShufflingInOut(bool toTheCenter)
	{
		Vector3 from = _t.position;
		// 1 when heading to the centre, fading out; 0 when heading back to SavedLocation, fading
		// in.
		int startAlpha = 0;
		
		Vector3 to;
		if(toTheCenter)
		{
			to = GameManager.Instance.ShuffleMeetupLocation.position;
			startAlpha = 1;
		}
		else
			to = SavedLocation;
		
		float t = 0;
		float seconds = 0.3f;
		
		while(t <= 1)
		{
			t += Time.deltaTime / seconds;
			_t.position = Vector3.Lerp(from, to, Mathf.SmoothStep(0, 1, t));
			// With startAlpha at 1, alpha goes from 1 to 0 on the way to the centre. With it at 0,
			// it goes from 0 to 1 on the way back.
			TileAlpha.alpha = Mathf.Lerp(startAlpha, 1 - startAlpha, Mathfxx.Easing.EaseInOut(t, Mathfxx.EasingType.Quartic));
			yield return null;
		}
		TileAlpha.alpha = 1 - startAlpha;
		
		// On the way back the multiplier display is restored to the layout that matches
		// SuperPower.
		if(! toTheCenter)
		{
			if(SuperPower > 0)
			{
				MultiplierSprite.alpha = 1;
				MultiplierLabel.alpha = 1;
				MultiplierLabelSingle.alpha = 0;
			}
			else
			{
				MultiplierSprite.alpha = 0;
				MultiplierLabel.alpha = 0;
				MultiplierLabelSingle.alpha = 1;
			}
		}
		
		// Holds 0.3 s after arriving before the counter drops.
		yield return new WaitForSeconds(0.3f);
		GameManager.Instance.RearrangingBoardCounter--;
	}
	
	public IEnumerator AnimateGrayOut(bool AnimateIN)
	{
		float seconds = 0.3f;
   		float graytone = 0.3f;
		
		Color startColor, finalColor;
		float finalAlpha;
		// AnimateIN true grays the symbol to 0.3 and dims labels to 0.2; false brings them back to
		// white and full alpha.
		if(! AnimateIN)
		{
			startColor = new Color(graytone, graytone, graytone);
			finalColor = Color.white;
			finalAlpha = 1;
		}
		else
		{
			startColor = Color.white;
			finalColor = new Color(graytone, graytone, graytone);
			finalAlpha = 0.2f;
		}
		
		if(SuperPower > 0)
		{
			// Super-power particles and highlight are off while grayed; the badge colour and
			// single-label alpha change at once, and only the symbol colour animates.
			SuperPowerParticles.enableEmission = ! AnimateIN;
			SuperPowerHighlight.gameObject.SetActive(! AnimateIN);
			MultiplierSprite.color = finalColor;
		}
		else if(Multiplier > 1)
			MultiplierLabelSingle.alpha = finalAlpha;
		
		float t = 0;
		while(t <= 1)
		{
			t += Time.deltaTime / seconds;
			CardSymbol.color = Color.Lerp(startColor, finalColor, Mathfx.Sinerp(0, 1, t));

			yield return null;
		}
	}
	
	public IEnumerator AnimateSuggestCard(float delay)
	{
		// No hint for players with TimesPlayed of 1 or less, or while a TutorialScreen instance
		// exists.
		if(GameHub.Instance.UserProfile.TimesPlayed <= 1 || TutorialScreen.Instance != null)
			yield break;
		
		float seconds = 0.8f;
		float t = 0;
		float angle = 8;
		// Clearing the flag for two frames makes every other running copy of this coroutine, which
		// checks the flag each frame, leave its loops before this one sets it again.
		GameManager.Instance.SuggestionIsAvailable = false;
		yield return null;
		yield return null;
		GameManager.Instance.SuggestionIsAvailable = true;
		
		// Waits delay seconds before the first wiggle, cut short if the flag is cleared.
		while(t <= 1 && GameManager.Instance.SuggestionIsAvailable)
		{
			t += Time.deltaTime / delay;
			yield return null;
		}
		
		while(GameManager.Instance.SuggestionIsAvailable)
		{
			t = 0;
			// Alternates direction each wiggle, starting at -8 degrees, then 8, and so on.
			angle *= -1;
			
			// A wiggle stops early while selection is blocked or in progress, then is reset and
			// the cycle waits again.
			while(t <= 1 && GameManager.Instance.SuggestionIsAvailable && ! SelectionManager.Instance.SelectionIsBlocked && ! SelectionManager.Instance.Selecting)
			{
				t += Time.deltaTime / seconds;
				Scaler.transform.localScale = Vector3.Lerp(ScalerSavedScale, ScalerSavedScale * 1.1f, SuggestionCurve.Evaluate(t));
				Scaler.transform.rotation = Quaternion.Euler(0, 0, Mathf.Lerp(0, angle, SuggestionCurve.Evaluate(1 - t)));
				yield return null;
			}
			
			// Scale and rotation are reset after every wiggle, including an interrupted one.
			Scaler.localScale = ScalerSavedScale;
			Scaler.transform.eulerAngles = Vector3.zero;
			
			t = 0;
			while(t <= 1 && GameManager.Instance.SuggestionIsAvailable)
			{
				// Pause between wiggles is GameManager.SuggestionDelay seconds.
				t += Time.deltaTime / GameManager.Instance.SuggestionDelay;
				yield return null;
			}
		}
	}
	
	public IEnumerator AnimateCardPulse(float seconds)
	{
		float t = 0;
		
		while(t <= 1)
		{
			t += Time.deltaTime / seconds;
			glow.alpha = Mathf.SmoothStep(1, 0, t);
			Scaler.transform.localScale = Vector3.Lerp(ScalerSavedScale, ScalerSavedScale * 1.1f, PulseCurve.Evaluate(t));
			yield return null;
		}
	}
	
	/// <summary>
	/// true shows both labels and the particles, false hides them.
	/// </summary>
	public void HideLabelsAndSuperParticles(bool activeState)
	{
		MultiplierLabel.gameObject.SetActive(activeState);
		MultiplierLabelSingle.gameObject.SetActive(activeState);
		SuperPowerParticles.gameObject.SetActive(activeState);
	}
	
}
