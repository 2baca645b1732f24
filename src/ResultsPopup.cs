/*
 * Runs the end-of-round results screen. On Awake it shows the score, records a new best, adds the
 * round's gold, and parks the panels off screen. It then plays a staggered slide-in sequence that
 * ends with either the restart button or an ad offer. A shared `clicked` flag lets only one button
 * action run at a time. `waitforanswer` holds the animation coroutine at the ad offer until
 * `PlayAds` clears it. Watching or skipping the ad leads to a coin reward and the restart button,
 * or to a scene reload or the collection popup.
 */
using UnityEngine ;
using System.Collections ;
using System.Collections.Generic ;

public class ResultsPopup : PopupHelper {
	[SerializeField]
	private GameObject Cake;
	[SerializeField]
	private GameObject CakeCacLeft;
	[SerializeField]
	private GameObject CakeCacRight;
	[SerializeField]
	private GameObject GameOver;
	[SerializeField]
	private GameObject Backdrop;
	[SerializeField]
	private GameObject ResultsBackdrop;
	[SerializeField]
	private GameObject DivorceButton;
	[SerializeField]
	private GameObject AdsButtons;
	[SerializeField]
	private GameObject Blackout;
	
	[SerializeField]
	private UILabel ScoreLabel;
	[SerializeField]
	private UILabel BestScoreLabel;
	[SerializeField]
	private UILabel RewardLabel;
	[SerializeField]
	private UILabel RewardTitleLabel;
	[SerializeField]
	private UILabel GoldCountLabel;
	[SerializeField]
	private UILabel GoldNextPrizeLabel;
	
	[SerializeField]
	private UISprite ResultBoxes;
	[SerializeField]
	private UISprite Leaderboard;
	[SerializeField]
	private UISprite NewBestStamp;
	[SerializeField]
	private UISprite NewBestStampGlow;
	
	[SerializeField]
	private GameObject RiceParticles;
	[SerializeField]
	private ParticleSystem NewBestParticles;
	[SerializeField]
	private ParticleSystem NewBestParticles2;
	
	[SerializeField]
	private AnimationCurve ScaleCurve;
	[SerializeField]
	private AnimationCurve CakeCurve;
	
	[SerializeField]
	private AnimationCurve EarnPositionCurve;
	[SerializeField]
	private UISprite EarnMsgBox;
	[SerializeField]
	private UILabel EarnedCoinsAmount;
	[SerializeField]
	private GameObject EarnMsgBoxFX;
	[SerializeField]
	private ParticleSystem EarnParticles1;
	[SerializeField]
	private ParticleSystem EarnParticles2;

	
	private Vector3 CakePos;
	private Vector3 CakeCacLeftPos;
	private Vector3 CakeCacRightPos;
	private Vector3 GameoverPos;
	private Vector3 DivorceButtonPos ;
	private Vector3 AdsButtonsPos;
	private Vector3 BackdropPosition;
	private Vector3 ResultsBackdropPosition;
	/// <summary>
	/// Set to (0,-650,0) in SavePositions. Cake pieces start at its negation, above the screen.
	/// Every other panel starts below the screen.
	/// </summary>
	private Vector3 Offscreen;
	
	GameObject Hero;
	GameObject Villain;
	
	/// <summary>
	/// Base coins for the ad reward, multiplied by GoldMultiplier; with a multiplier of 4 the
	/// player gets 140.
	/// </summary>
	int adsPayoff = 35;
	/// <summary>
	/// Gold threshold used twice: once to choose the collection popup over a reload, once for the
	/// "TO GO" countdown.
	/// </summary>
	int giftPrice = 100;
	/// <summary>
	/// Set by the first accepted button press so later presses are ignored. ShowEarnedCoins clears
	/// it so the restart button works again after the ad reward.
	/// </summary>
	bool clicked = false;
	
	int reward = 0;
	
	/// <summary>
	/// Set only by isHighScore and never reset, so AnimateResultsIn can still see the result after
	/// HighScore has been overwritten.
	/// </summary>
	bool _isHighScore = false;
	
	/// <summary>
	/// True while AnimateResultsIn waits at the ad buttons. PlayAds clears it to end the wait.
	/// NoThanks only acts while it is true.
	/// </summary>
	bool waitforanswer;
	
	void Awake() {
		// setup the audio
		SoundManager.Instance.PlaySfx(SoundManager.Clips.Goofy,true,SoundManager.Sources.SFX);
		
		// The screen state is Results while the popup exists; OnDisable switches it back to Main.
		ScreenState.Instance.CurrentScreenState =  ScreenState.CurrentScreen.Results;
		Setup();
	}

	void OnDisable() {
		ScreenState.Instance.CurrentScreenState =  ScreenState.CurrentScreen.Main;
	}

	/// <summary>
	/// The order matters. RegisterScore fills BestScoreLabel before it overwrites HighScore, so the
	/// label shows the previous best. SavePositions must record targets and move panels off screen
	/// before AnimateResultsIn slides them back.
	/// </summary>
	void Setup(){
		ScoreLabel.text = ScoreBoard.Instance.ScoreCount.ToString("#,##0");
		RegisterScore();
		SavePositions();
		CalculateAndSaveReward();
		SetupButtons();
		StartCoroutine(AnimateResultsIn());
		UpdateRewardTitleLabel();
	}

	void SavePositions(){
		// Vector3.up points along +Y, so negating it gives a point 650 units below centre.
		Offscreen = -Vector3.up * 650;		

		CakePos = Cake.transform.localPosition;
		Cake.transform.localPosition = -Offscreen;
		CakeCacLeftPos = CakeCacLeft.transform.localPosition;
		CakeCacLeft.transform.localPosition = -Offscreen;
		CakeCacRightPos = CakeCacRight.transform.localPosition;
		CakeCacRight.transform.localPosition = -Offscreen;
		GameoverPos = GameOver.transform.localPosition;
		GameOver.transform.localPosition = Offscreen;
		DivorceButtonPos = DivorceButton.transform.localPosition;
		DivorceButton.transform.localPosition = Offscreen;
		BackdropPosition = Backdrop.transform.localPosition;
		Backdrop.transform.localPosition = Offscreen;
		ResultsBackdropPosition = ResultsBackdrop.transform.localPosition;
		ResultsBackdrop.transform.localPosition = Offscreen;
		
		AdsButtonsPos = AdsButtons.transform.localPosition;
		AdsButtons.transform.localPosition = Offscreen;

		Leaderboard.alpha = 0;
		ResultBoxes.alpha = 0;
		EarnMsgBox.alpha = 0;
	}

	protected void SetupButtons() {
		// Buttons are looked up by child name, and any that are missing are left unwired instead
		// of throwing.
		GameObject ResultsButtons = Core.Utils.FindObject(gameObject,"ResultsButtons") ;	
		
		UIButton DivorceButtonButt = Core.Utils.FindComponentUnder<UIButton>(ResultsButtons, "DivorceButton") ;
		if(DivorceButtonButt != null) {
			EventDelegate.Set(DivorceButtonButt.onClick,RestartGame);
		}
		UIButton EarnButton = Core.Utils.FindComponentUnder<UIButton>(ResultsButtons, "EarnButton") ;
		if(EarnButton != null) {
			EventDelegate.Set(EarnButton.onClick, PlayAds);
		}
		UIButton NoThanksButton = Core.Utils.FindComponentUnder<UIButton>(ResultsButtons, "NoThanksButton") ;
		if(NoThanksButton != null) {
			EventDelegate.Set(NoThanksButton.onClick,NoThanks);
		}
		UIButton LeaderboardsButton = Core.Utils.FindComponentUnder<UIButton>(ResultsButtons, "LeaderboardsButton") ;		
		if(LeaderboardsButton != null) {
			EventDelegate.Set(LeaderboardsButton.onClick, OpenLeaderboards);
		}
	}
	
	public void RestartGame(){
		if(!clicked) {
			SoundManager.Instance.PlaySfx(SoundManager.Clips.ButtonNormal,true,SoundManager.Sources.SFX);
			clicked = true;
			
			// With 100 or more gold and characters still to unlock, restart goes to the collection
			// popup instead of reloading.
			if(GameHub.Instance.UserProfile.Gold >= giftPrice && !GameHub.Instance.UnlocksManager.IsCharactersCompleted()) {
				StartCoroutine(LoadCollectionScreen());
				return;
			}
			
			// load the new scene
			StartCoroutine(RestartGameCoroutine());
		}
	}

	IEnumerator RestartGameCoroutine() {
		// loading crossfade
		Blackout.SetActive(true);
		// The reload starts only after the half-second fade to black has finished.
		TweenAlpha.Begin(Blackout,.5f,1);
		yield return new WaitForSeconds(.5f);
		
		// load the new level
		Application.LoadLevelAsync(Application.loadedLevel);
	}
	
	IEnumerator LoadCollectionScreen() {
		 // loading crossfade
		Blackout.SetActive(true);
		float seconds = .5f;
		TweenColor.Begin(Blackout,seconds,ColorList.Instance.ColorBucket[(int)ColorList.Colors.YellowLight]);
		yield return new WaitForSeconds(seconds);
		
		// Gameplay is destroyed before the collection popup is loaded under this popup's parent.
		Destroy(MainScreen.Instance.Gameplay) ;
		LoadPopupPrefab("CollectionPopup",transform.parent) ;
	}
	
	public void PlayAds() {
		if(clicked) return;
		clicked = true;
		SoundManager.Instance.PlaySfx(SoundManager.Clips.ButtonNormal,true,SoundManager.Sources.SFX);
		
		// Clearing this releases the wait loop in AnimateResultsIn, which then slides the ad
		// buttons away.
		waitforanswer = false;

		// A multiplier of 4 skips the ad and grants the payoff directly.
		if(GameHub.Instance.UserProfile.GoldMultiplier != 4) {
			Prime31Manager.Instance.PlayAd() ;
		} else { // VIP user
			PayAdsAway();
		}

		TweenAlpha.Begin(Blackout,.2f,.95f);
	}
	
	public void PayAdsAway() {
		StartCoroutine(ShowEarnedCoins(adsPayoff * GameHub.Instance.UserProfile.GoldMultiplier));
	}

	public void NoThanks() {
		// NoThanks does nothing until the ad buttons are waiting for an answer.
		if(waitforanswer) {
			RestartGame();
		}
	}

	private void OpenLeaderboards() {
		SoundManager.Instance.PlaySfx(SoundManager.Clips.ButtonNormal,true,SoundManager.Sources.SFX);
		
		// The click sound plays even when leaderboards are blocked by an earlier button press.
		if(!clicked) {
			Prime31Manager.Instance.OpenLeaderboards() ;
		}
	}
	
	void RegisterScore(){
		BestScoreLabel.text = GameHub.Instance.UserProfile.HighScore.ToString("#,##0");
		
		if(isHighScore()){
			GameHub.Instance.UserProfile.HighScore = ScoreBoard.Instance.ScoreCount;
			Prime31Manager.Instance.ReportHighScore(ScoreBoard.Instance.ScoreCount);
		}
	}
	
	void CalculateAndSaveReward() {
		GoldNextPrizeLabel.gameObject.SetActive (false);
			
		// The round reward is RewardCount times the multiplier; for example, 12 rewards at x2
		// gives 24 gold.
		reward = ScoreBoard.Instance.RewardCount * GameHub.Instance.UserProfile.GoldMultiplier;
		RewardLabel.text = reward.ToString();
		GameHub.Instance.UserProfile.AddGold(reward);
		
		int Golds = GameHub.Instance.UserProfile.Gold;
		GoldCountLabel.text = Golds.ToString();
		
		// Shows the gap to the gift price. With 76 gold the label reads "24 TO GO"; at 100 or more
		// it stays hidden.
		if(Golds<giftPrice){
			GoldNextPrizeLabel.gameObject.SetActive (true);
			GoldNextPrizeLabel.text = (giftPrice - Golds).ToString() + " TO GO ";
		}
	}
	
	void PayAdsAway(int coinsAmount) {
		// Music volume is set back to the stored MusicVolume before the coins are granted.
		SoundManager.Instance.SourceDictionary[SoundManager.Sources.Music].volume = SoundManager.Instance.MusicVolume;
		
		GameHub.Instance.UserProfile.AddGold(coinsAmount);
		GoldCountLabel.text = GameHub.Instance.UserProfile.Gold.ToString();
		GoldCountLabel.gameObject.transform.localScale = Vector3.zero;
		// The gold label pops from zero scale to double size using the squishy curve.
		TweenScale _tweenS = TweenScale.Begin (GoldCountLabel.gameObject, .3f , Vector3.one * 2f);
		_tweenS.animationCurve = AnimationCurvesList.Instance.SquishyScale;
	}
		
	bool isHighScore() {
		// The comparison is strict, so equalling the best score is not a new high score.
		if(GameHub.Instance.UserProfile.HighScore < ScoreBoard.Instance.ScoreCount) {
			_isHighScore = true;
			return true;
		}
		return false;
	}
	
	bool IsItTimeForAds() {
		// Three conditions must all hold: an ad is available, the play count is a multiple of
		// AdsFrequency, and characters remain to unlock. With a frequency of 3, plays 3, 6, 9…
		// qualify.
		if(Prime31Manager.Instance.IsAdAvailable() && GameHub.Instance.UserProfile.TimesPlayed % Prime31Manager.Instance.AdsFrequency == 0 && !GameHub.Instance.UnlocksManager.IsCharactersCompleted()) {
			return true ;
		} else {
			return false ;
		}
	}
	
	void UpdateRewardTitleLabel() {
		int coinMultiplier = GameHub.Instance.UserProfile.GoldMultiplier ;
		if(coinMultiplier > 1) {
			// The bracketed tags are NGUI colour markup around the multiplier text. With x1 the
			// default title is kept.
			RewardTitleLabel.text = "REWARD [6deec5](x" + coinMultiplier +")[-]";
		}
	}
	
	IEnumerator AnimateResultsIn() {
		// InterpolateObj adds its own one-second delay, so every slide below starts one second
		// after its stagger point. Characters are created at 0.3 s, before their parents move.
		Invoke("CreateCharacters",.3f);
		StartCoroutine(InterpolateObj(Backdrop,BackdropPosition,.4f));
		StartCoroutine(InterpolateObj(ResultsBackdrop,ResultsBackdropPosition,.65f));
		
		yield return new WaitForSeconds(.2f);
		
		StartCoroutine(InterpolateObj(GameOver,GameoverPos,.6f));
		
		yield return new WaitForSeconds(.2f);
		
		StartCoroutine(InterpolateObj(Cake,CakePos,1f));
		SoundManager.Instance.PlaySfx(SoundManager.Clips.Drop,false,SoundManager.Sources.SFX);
		
		yield return new WaitForSeconds(.2f);
		
		StartCoroutine(InterpolateObj(CakeCacLeft,CakeCacLeftPos,3f));
		StartCoroutine(InterpolateObj(CakeCacRight,CakeCacRightPos,4f));
		
		yield return new WaitForSeconds(.9f);
		
		TweenAlpha.Begin(ResultBoxes.gameObject,.5f,1);
		TweenAlpha.Begin(Leaderboard.gameObject,2f,1);
		
		// On a high score, the stamp animation starts 1.5 s after the rice particles appear. The
		// button step below is also delayed by that 1.5 s.
		if(_isHighScore) {
			RiceParticles.SetActive(true);
			yield return new WaitForSeconds(1.5f);
			StartCoroutine(AnimateNewBestStamp());
		}
		
		if(IsItTimeForAds()) {
			StartCoroutine(InterpolateObj(AdsButtons,AdsButtonsPos,.4f));
			
			// wait for the answer
			waitforanswer = true;
			// Polls once per frame until PlayAds clears the flag. NoThanks leaves the flag set, so
			// the loop keeps running until the scene changes.
			while(waitforanswer){
				yield return null;
			}
			// hide buttons
			TweenPosition.Begin(AdsButtons, 0.2f, Offscreen) ;
		} else {
			StartCoroutine(InterpolateObj(DivorceButton,DivorceButtonPos,.4f));
		}
	}
	
	/// <summary>
	/// Slides an object from where it is now to a target. The easing is chosen by the object's
	/// name: "Character", "Cake", "Backdrop", or anything else.
	/// </summary>
	IEnumerator InterpolateObj(GameObject go, Vector3 to, float seconds) {
		yield return new WaitForSeconds(1f);
		
		// The start point is the parked position from SavePositions, read after the one-second
		// wait.
		Vector3 startPos = go.transform.localPosition;
		
		// interpolate
		float t = 0;
		
		// move from the left
		if(go.name.Contains("Character")) {
			
			SoundManager.Instance.PlaySfx(SoundManager.Clips.BigWoosh,false,SoundManager.Sources.SFX);
			
			while (t <= 1f) {
				t += Time.deltaTime / seconds;
				go.transform.localPosition = Vector3.Lerp(startPos, to, Mathfxx.Easing.EaseOut(t,Mathfxx.EasingType.Quartic));
				yield return null;
			}		
		// for the cake
		} else if(go.name == "Cake") {
			
			while (t <= 1f) {
				t += Time.deltaTime / seconds;
				go.transform.localPosition = Vector3.Lerp(startPos, to, CakeCurve.Evaluate(t));
				go.transform.localScale = Vector3.Lerp(Vector3x.SquishyX, Vector3x.SquishyY, ScaleCurve.Evaluate(t));
				yield return null;
			}
			SoundManager.Instance.PlaySfx(SoundManager.Clips.Drop,false,SoundManager.Sources.SFX);			
		// the dimmer for the bg
		} else if(go.name.Contains("Backdrop")) {
			// The lerp aims at the target plus its own distance, which is a mirror point past the
			// target. Berp is capped at 0.5, so it ends halfway along: parked 650 below, mirror
			// 650 above, halfway lands exactly on the target.
			float distance = Vector3.Distance(startPos, to);
			Vector3 DeltaPos = Vector3.up * distance;
			
			while (t <= 1f) {
				t += Time.deltaTime /seconds;
				go.transform.localPosition = Vector3.Lerp(startPos, to + DeltaPos, Mathfx.Berp( 0 , .5f , t ) );
				yield return null;
			}
		// the rest of UI elements
		} else {
			float distance = Vector3.Distance(startPos, to);
			Vector3 DeltaPos = Vector3.up * distance;
			
			while (t <= 1f) {
				t += Time.deltaTime / seconds;
				go.transform.localPosition = Vector3.Lerp(startPos, to + DeltaPos, Mathfx.Berp( 0 , .5f , t ) );
				go.transform.localScale = Vector3.Lerp(Vector3x.SquishyX, Vector3x.SquishyY, ScaleCurve.Evaluate(t));
				yield return null;
			}
			
			// Only this branch resets the scale, undoing the squash from ScaleCurve.
			go.transform.localScale = Vector3.one;
		}
	}
	
	IEnumerator AnimateNewBestStamp() {
		float t = 0 ;
		float seconds = .4f;
		SoundManager.Instance.PlaySfx(SoundManager.Clips.FallingTile,false,SoundManager.Sources.SFX);
		while (t <= 1f) {
			t += Time.deltaTime / seconds;
			// Over 0.4 s the stamp shrinks from 3x to normal, fades in, and rotates from 60° about
			// Z back to upright.
			NewBestStamp.gameObject.transform.localScale = Vector3.Lerp(Vector3.one * 3, Vector3.one, Mathfxx.Easing.EaseIn(t,Mathfxx.EasingType.Quintic));
			NewBestStamp.alpha = Mathfxx.Easing.EaseIn(t,Mathfxx.EasingType.Quadratic);
			NewBestStamp.gameObject.transform.localEulerAngles = Vector3.Lerp(Vector3.forward * 60, Vector3.zero,Mathfxx.Easing.EaseIn(t,Mathfxx.EasingType.Quadratic));
			yield return null;
		}
		
		// Once the stamp lands, the glow flashes fully and fades over 2 s while two particle
		// bursts fire.
		NewBestStampGlow.alpha = 1; 
		TweenAlpha.Begin(NewBestStampGlow.gameObject,2,0);
		NewBestParticles.Emit(30);
		NewBestParticles2.Emit(12);
	}
	
	void CreateCharacters() {
		// Hero
		string heroID = GameHub.Instance.UserProfile.Character;
		// For "random", the hero chosen by MainScreen is used instead of a stored ID.
		if(heroID == "random") {
			heroID = MainScreen.Instance._heroID;
		}

		string CACName = GameHub.Instance.CharacterDB.GetCharacter(heroID).MainPrefab;
		GameObject prefab = Resources.Load<GameObject>("Prefabs/CACs/" + CACName);
		// for testing
		if(prefab == null) {
			// If the lookup fails, a default groom prefab is loaded.
			prefab = Resources.Load<GameObject>("Prefabs/CACs/CAC_001_GroomBoy");
		}
		Hero = Instantiate(prefab) as GameObject;
		
		// Parenting to the cake piece and zeroing the local transform makes the character ride
		// that piece's slide-in.
		Hero.transform.parent = CakeCacLeft.transform;
		Hero.transform.localScale = Vector3.one;
		Hero.transform.localPosition = Vector3.zero;
		
		Character auxCharacter = Hero.GetComponent<Character>();
		auxCharacter.SwitchEyeBrows(false);
		auxCharacter.OpenMouth(false);
		auxCharacter.OpenEyes(true);
		
		// Villain
		string villainID = GameHub.Instance.UserProfile.Partner;
		// The villain's random substitution checks the hero's Character setting, not Partner.
		if(GameHub.Instance.UserProfile.Character == "random") {
			villainID = MainScreen.Instance._villainID; 
		}

		CACName = GameHub.Instance.CharacterDB.GetCharacter(villainID).MainPrefab;
		prefab = Resources.Load<GameObject>("Prefabs/CACs/" + CACName);
		// for testing
		if(prefab == null) {
			prefab = Resources.Load<GameObject>("Prefabs/CACs/CAC_002_BrideLady");
		}
		Villain = Instantiate(prefab) as GameObject;
		Villain.transform.parent = CakeCacRight.transform;
		Villain.transform.localScale = Vector3.one;
		Villain.transform.localPosition = Vector3.zero;

		// The villain is put in its angry pose; the hero gets neutral brows, a closed mouth and
		// open eyes.
		Villain.GetComponent<Character>().GetMad(true);
	}
	
	IEnumerator ShowEarnedCoins(int coinsAmount) {
		float duration = 3f ;
		// The coin message appears 2 s after the ad path begins.
		yield return new WaitForSeconds(2f);

		EarnedCoinsAmount.text = coinsAmount.ToString () ;
		EarnMsgBox.gameObject.SetActive (true);
		TweenAlpha.Begin(EarnMsgBox.gameObject,.3f,1);

		// The box rises from 750 below centre to 750 above over 3 s, shaped by EarnPositionCurve.
		Vector3 offscreen = new Vector3(0, 750, 0) ;
		EarnMsgBox.transform.localPosition = -offscreen;
		TweenPosition _tweenP = TweenPosition.Begin(EarnMsgBox.gameObject, duration, offscreen);
		_tweenP.animationCurve = EarnPositionCurve;

		EarnMsgBox.transform.localScale = Vector3.zero;
		TweenScale _tweenS = TweenScale.Begin (EarnMsgBox.gameObject, .7f , Vector3.one * 2f);
		_tweenS.animationCurve = ScaleCurve;

		yield return new WaitForSeconds(.6f);
		EarnMsgBoxFX.SetActive (true);
		EarnParticles1.Emit (50);
		// One particle is emitted per coin earned.
		EarnParticles2.Emit (coinsAmount);

		// Waits for the rest of the 3 s rise before fading out the blackout that PlayAds dimmed.
		yield return new WaitForSeconds(duration - .6f);
		TweenAlpha.Begin(Blackout,.3f,0);
		yield return new WaitForSeconds(.25f);
		EarnMsgBox.gameObject.SetActive (false);

		// Clearing these lets the restart button work. Gold is added only at the end, in
		// PayAdsAway(int).
		clicked = false;
		waitforanswer = false;
		StartCoroutine(InterpolateObj(DivorceButton,DivorceButtonPos,.4f));
		PayAdsAway(coinsAmount);

	}
}
