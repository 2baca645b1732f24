/*
 * Runs one of four power-up buttons. The serialized Value, from 0 to 3, picks its icons, label,
 * price entry and slide-in timing. Start records the original colors and price-tag position, which
 * ToggleBoost(Idle) and CancelPowerUp restore later. It then moves the button off screen so that
 * AnimateIn can slide it into place. Other code moves the button to Available through ToggleBoost.
 * A press then calls SelectPowerUp, which sets InUse, and a second press calls CancelPowerUp,
 * which returns it to Available. ResetButton raises the price and returns the button to Idle. The
 * state is shared through ScoreBoard arrays indexed by Value and through flags on GameManager and
 * SelectionManager.
 */
using UnityEngine;
using Mathfxx;
using System.Collections;

public class UpgradeButton : MonoBehaviour {

	
//	Variables
	public enum PowerUpStages{Idle,Available,AvailableWithoutSP,InUse,Unavailable};

	private Color ButtonColor;
	private Color PowerUpIconColor;
	private Color PowerUpLabelColor;
	private Color PoleColor;
	private Color TagPriceBGColor;

	private Vector3 TagSavedPosition;
	private Vector3 OffScreenPos;
	private Vector3 SavedPos;

	/// <summary>
	/// Value indexes UpgradePrice, TargetColorsLight, BoostCurrency and PriceStageCounter, so it
	/// must be in range for each of them.
	/// </summary>
	[SerializeField]
	private int Value;

	[SerializeField]
	private UISprite CurrencyIcon;

	[SerializeField]
	private UISprite PowerUpIcon;

	[SerializeField]
	private UISprite BoostButtonBG;

	[SerializeField]
	private UISprite TagPriceBG;

	[SerializeField]
	private UISprite PricePole;

	[SerializeField]
	private UISprite ButtonGlow;
	
	[SerializeField]
	private UISprite PriceGlow;
	
	[SerializeField]	
	private UILabel PowerUpLabel;
	
	[SerializeField]	
	private UILabel ReadyLabel;

	[SerializeField]	
	private UILabel PriceTagLabel;
	
	public UISprite ProgressFill;

	[SerializeField]
	private AnimationCurve BlinkCurve;
	
	[SerializeField]
	private AnimationCurve ScaleCurve;

	public GameObject Fader;

	public PowerUpStages PowerUpState;

	//Flags
	public bool firstTimeAvailable {get; set;}




//	Methods

//	Unity Methods

	void Start () {
	
		PowerUpState = PowerUpStages.Idle;

		PoleColor = PricePole.color;

		PowerUpIconColor = PowerUpIcon.color;

		PowerUpLabelColor = PowerUpLabel.color;

		TagPriceBGColor = TagPriceBG.color;

		ButtonColor = BoostButtonBG.color;

		TagSavedPosition = TagPriceBG.transform.localPosition;

		InitButton (Value);

		SaveStartPos ();

	
	}


	void OnPress(bool isPressed){
		// NGUI sends OnPress(true) when the press goes down, and only that edge is handled. An
		// Available button selects the power-up unless one is already pending. Idle plays the
		// wrong sound. InUse normally has the selection blocked by SelectPowerUp, so it falls to
		// the cancel branch.
		if (isPressed){

			if (!(SelectionManager.Instance.SelectionIsBlocked) && PowerUpState != PowerUpStages.Unavailable && PowerUpState != PowerUpStages.AvailableWithoutSP){
				if (PowerUpState == PowerUpStages.Available && !GameManager.Instance.WaitingForSuperPower){

					SelectPowerUp();
					SoundManager.Instance.PlaySfx(SoundManager.Clips.Selected, true,SoundManager.Sources.SFX);
				}
				else{
					SoundManager.Instance.PlaySfx(SoundManager.Clips.Wrong, true,SoundManager.Sources.SFX);
				}
			}
			else if (PowerUpState == PowerUpStages.InUse){
				SoundManager.Instance.PlaySfx(SoundManager.Clips.Wrong, true,SoundManager.Sources.SFX);
				CancelPowerUp();
			}

		}
	}

	
	/// <summary>
	/// Sets the global waiting flag and blocks selection so that the next board input becomes the
	/// tile pick. It also raises the price tag by 15 units and hides the Fader. CancelPowerUp
	/// reverses each of these steps.
	/// </summary>
	public void SelectPowerUp(){
		
		//Block Input
		GameManager.Instance.WaitingForSuperPower = true;
		GameManager.Instance.HighlightSuperPowerTiles(true);
		ScoreBoard.Instance.BoostInUseIs = Value;

		ReadyLabel.text = "PICK A TILE";

		PowerUpState = PowerUpStages.InUse;

		ButtonGlow.alpha = .5f;
		SelectionManager.Instance.SelectionIsBlocked = true;

		TagPriceBG.transform.localPosition = TagSavedPosition + Vector3.up * 15;
		Fader.SetActive(false);
	}
	
	
	void InitButton(int value){

		// The label starts from the current ScoreBoard price for this Value. The glow color is set
		// here, but it stays invisible until UpdateTag flashes it.
		PriceTagLabel.text = ScoreBoard.Instance.UpgradePrice[value].ToString();
		firstTimeAvailable = true;
		PriceGlow.color = ColorList.Instance.TargetColorsLight[value];
		PriceGlow.alpha = 0;

		// A Value outside 0–3 leaves the sprites and label as they are in the prefab.
		switch (value){
		case 0:
			CurrencyIcon.spriteName = "Tile01Icon";
			PowerUpIcon.spriteName = "Tile01SP";
			PowerUpLabel.text = "BOMB";
			break;
			
		case 1:
			CurrencyIcon.spriteName = "Tile02Icon";
			PowerUpIcon.spriteName = "Tile02SP";
			PowerUpLabel.text = "MINE";
			break;
			
		case 2:
			CurrencyIcon.spriteName = "Tile03Icon";
			PowerUpIcon.spriteName = "Tile03SP";
			PowerUpLabel.text = "MAGNET";
			break;
			
		case 3:
			CurrencyIcon.spriteName = "Tile04Icon";
			PowerUpIcon.spriteName = "Tile04SP";
			PowerUpLabel.text = "FLIP ALL";
			break;	
			
		}
	}


	public void UpdateTag(int value){
		PriceTagLabel.text = value.ToString();

		// The glow flashes to alpha 0.5 and fades to 0 over 0.7 seconds, marking the price change.
		PriceGlow.alpha = .5f;
		TweenAlpha.Begin (PriceGlow.gameObject,.7f,0);
	}


	public void ToggleBoost(PowerUpStages stage){
		// The state is stored before the visuals change. Idle also clears this button's
		// BoostCurrency entry. Available hides the price and shows READY!, and AvailableWithoutSP
		// dims the price and shows FULL.
		PowerUpState = stage;
		switch (stage) {
		case PowerUpStages.Idle:

			BoostButtonBG.spriteName = "BrownFrame";
			TagPriceBG.spriteName = "BrownFrame";
			TagPriceBG.color = TagPriceBGColor;

			BoostButtonBG.color = Color.white;
			
			PowerUpIcon.color = PowerUpIconColor;
			PowerUpLabel.color = PowerUpLabelColor;
			PriceTagLabel.alpha = 1;
			CurrencyIcon.alpha = 1;
			ReadyLabel.gameObject.SetActive (false);
			PricePole.color = PoleColor;

			ScoreBoard.Instance.BoostCurrency[Value] = 0;
			
			ReadyLabel.alpha = 1;

			StartCoroutine(AnimateColorSwap(new Color(.7f,.4f,.3f),ButtonColor));

			break;
		case PowerUpStages.Available:

			BoostButtonBG.spriteName = "PowerUpButton";
			TagPriceBG.spriteName = "PowerUpButton";
			PowerUpIcon.color = Color.white;
			PowerUpLabel.color= Color.white; 
			TagPriceBG.color = Color.white;
			CurrencyIcon.alpha = 0;
			PriceTagLabel.alpha = 0;
			ReadyLabel.gameObject.SetActive (true);
			PricePole.color = new Color(1/255f*151f,1/255f*10f,1/255f*66f);
			ProgressFill.fillAmount = 0;
			ReadyLabel.text = "READY!";
			ReadyLabel.alpha = 1;
			StartCoroutine(AnimateColorSwap(new Color(.2f,.2f,.2f),new Color(.8f,.8f,.8f)));
			
			break;
		case PowerUpStages.AvailableWithoutSP:
			
			BoostButtonBG.spriteName = "PowerUpButton";
			TagPriceBG.spriteName = "PowerUpButton";
			TagPriceBG.color = new Color(.5f,.5f,.5f);
			PowerUpIcon.color = PowerUpIconColor;
			PowerUpLabel.color= PowerUpLabelColor; 
			CurrencyIcon.alpha = .2f;
			PriceTagLabel.alpha = .2f;
			PriceTagLabel.text = "FULL";
			ReadyLabel.gameObject.SetActive (false);
			PricePole.color = new Color(1/255f*151f,1/255f*10f,1/255f*66f);
			ProgressFill.fillAmount = 0;
			StartCoroutine(AnimateColorSwap(new Color(.2f,.2f,.2f),new Color(.5f,.5f,.5f)));
			
			break;

		}
	}

	/// <summary>
	/// t grows by deltaTime/0.6, so the fade lasts about 0.6 seconds. The last step can overshoot
	/// 1, so the loop ends by setting the exact target color.
	/// </summary>
	IEnumerator AnimateColorSwap(Color initcolor, Color newcolor){
		float seconds = .6f;
		float t = 0;
		while (t<=1) {
			t+= Time.deltaTime/seconds;
			BoostButtonBG.color= Color.Lerp(initcolor,newcolor, Mathfxx.Easing.EaseOut(t,EasingType.Quadratic));
			yield return null;
		}
		
		BoostButtonBG.color = newcolor;
	}

	/// <summary>
	/// This coroutine has to be started by the caller. It eases the fill only while the state is
	/// Idle; any other state zeroes the fill and stops.
	/// </summary>
	public IEnumerator FillProgress(float amount){
		float seconds = .6f;
		float t = 0;
		float initamount = ProgressFill.fillAmount;
		while (t<=1) {
			t+= Time.deltaTime/seconds;
			if(PowerUpState == PowerUpStages.Idle){
				ProgressFill.fillAmount = Mathf.Lerp(initamount,amount, Mathfxx.Easing.EaseOut(t,EasingType.Quadratic));
			}
			else{
				ProgressFill.fillAmount = 0;
				break;
			}
			yield return null;
		}
	}

	/// <summary>
	/// Returns to Available without calling ToggleBoost, so the READY! text and tag position are
	/// restored here by hand.
	/// </summary>
	void CancelPowerUp(){

		GameManager.Instance.WaitingForSuperPower = false;
		GameManager.Instance.HighlightSuperPowerTiles(false);
		PowerUpState = PowerUpStages.Available;
		SelectionManager.Instance.UnblockSelection();
		ButtonGlow.alpha = 0;
		
		TagPriceBG.transform.localPosition = TagSavedPosition;
		ReadyLabel.text = "READY!";

		Fader.SetActive(true);
	}

	public void ResetButton(){
		Fader.SetActive(true);
		firstTimeAvailable = true;

		TagPriceBG.transform.localPosition = TagSavedPosition;
		// The stage counter is incremented before the price is computed.
		ScoreBoard.Instance.PriceStageCounter[Value] +=1;

		// For example, base 100, counter 2, inflation 10 and level 3 give 100 + 2*10 + 10*(3*2) =
		// 180. The result replaces UpgradePrice, so the next reset builds on 180.
		int newPrice = ScoreBoard.Instance.UpgradePrice[Value] + ScoreBoard.Instance.PriceStageCounter[Value]*ScoreBoard.Instance.InflationAmount + ScoreBoard.Instance.InflationAmount *(LevelManager.Instance.CurrentLevel*2);
		UpdateTag(newPrice);
		ScoreBoard.Instance.UpgradePrice[Value] = newPrice;

		ToggleBoost(PowerUpStages.Idle);
		ButtonGlow.alpha = 0;

	}

	/// <summary>
	/// Samples BlinkCurve over 1.2 seconds and ends with the glow off.
	/// </summary>
	public IEnumerator HighlightButton(){
		float seconds = 1.2f;
		float t = 0;
		while (t <=1) {
			t+=Time.deltaTime/seconds;
			ButtonGlow.alpha = BlinkCurve.Evaluate(t);
			yield return null;
						
		}
		ButtonGlow.alpha = 0;
	}

	public IEnumerator AnimateIn(bool animateIn){

		//Wait and Start
		float waitGap = 0.1f;
		float wait = 0;
		// These delays stagger the four buttons. Going in, they wait 0.2, 0, 0.1 and 0.3 seconds
		// for Values 0–3. Going out, they wait 0, 0.1, 0.15 and 0.05 seconds.
		switch (Value) {
			case 0:
				if(animateIn){
					wait = waitGap*2;
				}
				else{
					wait = 0;
				}
				break;

			case 1:
				if(animateIn){
					wait = 0;
				}
				else{
					wait = waitGap;
				}
				break;

			case 2:
				if(animateIn){
					wait = waitGap*1;
				}
				else{
					wait = waitGap*1.5f;
				}
				break;

			case 3:
				if(animateIn){
					wait = waitGap*3;
				}
				else{
					wait = waitGap/2;
				}
				break;

		}
		
		float t = 0;
		float seconds = 0.5f;
		
		yield return new WaitForSeconds(wait);
		


		if(animateIn){
			while (t<=1) {
				t+= Time.deltaTime/seconds;
				// Scale follows ScaleCurve between the two Vector3x values while position eases
				// out from the off-screen spot to the saved spot.
				transform.localScale = Vector3.Lerp(Vector3x.SquishyY,Vector3x.SquishyX,ScaleCurve.Evaluate(t));
				transform.localPosition = Vector3.Lerp(OffScreenPos,SavedPos,Mathfxx.Easing.EaseOut(t,EasingType.Cubic));
				yield return null;
				
			}
			
			transform.localPosition = SavedPos;
		}
		else{
			while (t<=1) {
				t+= Time.deltaTime/seconds;
				// Feeding 1-t into the same ease runs the slide in reverse, from the saved spot
				// back toward the off-screen spot.
				transform.localPosition = Vector3.Lerp(OffScreenPos,SavedPos,Mathfxx.Easing.EaseOut(1-t,EasingType.Cubic));
				yield return null;
				
			}
		}
		
	}

	/// <summary>
	/// Values above 1 (2 and 3) are parked 500 units to the right and the rest 500 units to the
	/// left. The button starts hidden there until AnimateIn(true) runs.
	/// </summary>
	void SaveStartPos(){
		SavedPos = transform.localPosition;
		if(Value >1){
			OffScreenPos = SavedPos + Vector3.right*500;
		}
		else{
			OffScreenPos = SavedPos - Vector3.right*500;
		}
		transform.localPosition = OffScreenPos;
	}

}
