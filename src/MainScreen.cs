/*
 * Runs the home screen: its intro, its menu buttons and the hand-off into gameplay. Start wires
 * the button clicks, spawns hero, villain and enemy characters under their scaler objects, records
 * the buttons' layout positions and parks them off-screen, then plays the intro. The characters,
 * store and settings clicks set BlockMainButtons, slide the bottom buttons away, darken the
 * blackout and load a popup after a short delay; calling the same Load…Screen method with false
 * undoes this. Play runs AnimateHomeScreenAway, which plays the lights-off sequence, starts the
 * game and finally destroys HomeScreen.
 */
using UnityEngine;
using System.Collections;

public class MainScreen : PopupHelper {
	/// <summary>
	/// Assigned in Awake, so other scripts can only rely on it from their own Start onward.
	/// </summary>
	public static MainScreen Instance {get; private set;}
	
	public GameObject HomeScreen;
	public GameObject Gameplay;
	public Transform PopupNest;
	public GameObject Blackout;
	public GameObject HighScorePanel;
	
	/// <summary>
	/// Set to true while a menu screen is open and, for good, once Play is pressed. Only the
	/// characters, store, settings and play handlers check it.
	/// </summary>
	[HideInInspector]
	private bool BlockMainButtons;
	
	/// <summary>
	/// Index order matters: 0 characters, 1 store, 2 leaderboards and 3 play, as wired in
	/// SetupButtons. UpdateStoreButtonVisuals expects a StoreButton on index 1.
	/// </summary>
	[SerializeField] private GameObject[] Buttons = new GameObject[4];
	/// <summary>
	/// In the fancy entrance each button animates for buttonDuration + buttonTimeGap (0.6 s), and a
	/// new one starts every buttonTimeGap / 2 (0.1 s).
	/// </summary>
	[SerializeField] private float buttonDuration = 0.4f;
	[SerializeField] private float buttonTimeGap = 0.2f;
	[SerializeField] private float buttonDelay = 1.0f;
	
	[SerializeField] private GameObject BG;
	[SerializeField] private GameObject Logo;
	[SerializeField] private GameObject TopButtons;
	[SerializeField] private GameObject BottomButtons;
	[SerializeField] private GameObject CharacterNest;
	[SerializeField] private GameObject GodParticles;
	[SerializeField] private GameObject Shadow;
	
	[SerializeField] private UISprite MultiplierStamp;
	[SerializeField] private UITexture MainBG;
	[SerializeField] private ParticleSystem HeroNinjaParticles;
	
	[SerializeField] private GameObject HeroScaler;
	[SerializeField] private GameObject VillainScaler;
	[SerializeField] private GameObject EnemyScaler;
	
	[SerializeField] private UIButton SettingsButton;
	[SerializeField] private UIButton PauseButton;
	[SerializeField] private GameObject storeNotification;

	[SerializeField] private GameObject[] Exclamations;
	
	[SerializeField] private AnimationCurve ScaleCurve;
	[SerializeField] private AnimationCurve LightsOffCurve;
	[SerializeField] private AnimationCurve ElasticCurve;
	
	
	/// <summary>
	/// Filled only when the profile's character is "random", with the IDs picked for that session.
	/// </summary>
	[HideInInspector] public string _heroID;
	[HideInInspector] public string _villainID;
	public GameObject Hero {get; set;}
	public GameObject Villain {get; set;}
	public GameObject Enemy {get; set;}
	private Character HeroCac;
	private Character VillainCac;
	private Character EnemyCac;
	
	/// <summary>
	/// Layout positions captured by SaveButtonPositions, which the fancy entrance animates back to.
	/// </summary>
	private Vector3[] ButtonsPos = new Vector3[4];
	
	void Awake() {
		Instance = this;
	}
	
	/// <summary>
	/// SaveButtonPositions must run before StartAnimations, because the entrance lerps each button
	/// back to ButtonsPos. CreateCharacters must run before Play, because AnimateHomeScreenAway
	/// uses the Character components it stores.
	/// </summary>
	void Start () {
		SetupButtons();
		CreateCharacters();
		SaveButtonPositions();
		UpdateMultiplierStamp();
		StartCoroutine(StartAnimations());
		StartCoroutine(SoundManager.Instance.StartSceneSounds());
	}
	
	IEnumerator StartAnimations() {
		// The blackout starts fully opaque and is held for two frames. Enabling its TweenAlpha
		// afterwards fades it out.
		Blackout.GetComponent<UISprite>().alpha = 1;
		yield return null;
		yield return null;
		
		SoundManager.Instance.PlaySfx(SoundManager.Clips.Goofy);
		
		SoundManager.Instance.PlaySfx(SoundManager.Clips.Selected);
		Blackout.GetComponent<TweenAlpha>().enabled = true;
		Logo.SetActive(true);
		StartCoroutine(AnimateAllButtons(true, true));
		StartCoroutine(AnimateBGStart());
	}
	
	protected void SetupButtons() {
		UIButton charactersButton = Buttons[0].GetComponent<UIButton>();
		EventDelegate.Set(charactersButton.onClick,  new EventDelegate.Callback(OnCharactersClicked));
		
		UIButton storeButton = Buttons[1].GetComponent<UIButton>();
		EventDelegate.Set(storeButton.onClick,  new EventDelegate.Callback(OnStoreClicked));
		
		UIButton leaderboardsButton = Buttons[2].GetComponent<UIButton>();
		EventDelegate.Set(leaderboardsButton.onClick,  new EventDelegate.Callback(OnLeaderboardClicked));
		
		UIButton playButton = Buttons[3].GetComponent<UIButton>();
		EventDelegate.Set(playButton.onClick,  new EventDelegate.Callback(OnPlayClicked));
		
		EventDelegate.Set(SettingsButton.onClick,  new EventDelegate.Callback(OnSettingsClicked));
		
		EventDelegate.Set(PauseButton.onClick,  new EventDelegate.Callback(OnPauseClicked));
	}
	
	void OnPlayClicked() {
		if (!BlockMainButtons) {
			SoundManager.Instance.PlaySfx(SoundManager.Clips.ButtonNormal, true);
			GameHub.Instance.UserProfile.TimesPlayed ++;
			Core.Debug.Log("TimesPlayed: " + GameHub.Instance.UserProfile.TimesPlayed);
			// Never cleared here, so the menus stay blocked for the rest of the home screen's
			// life.
			BlockMainButtons = true;
			TweenAlpha.Begin(Shadow, 0.5f, 0);
			StartCoroutine(AnimateHomeScreenAway());
		}
	}
	
	void OnCharactersClicked() {
		if (!BlockMainButtons){
		SoundManager.Instance.PlaySfx(SoundManager.Clips.ButtonNormal, true);
			StartCoroutine(AnimateAllButtons(false, false));
			LoadCharactersScreen(true);
		}
	}
	
	void OnStoreClicked() {
		if (!BlockMainButtons){
		SoundManager.Instance.PlaySfx(SoundManager.Clips.ButtonNormal, true);
			StartCoroutine(AnimateAllButtons(false, false));
			LoadStoreScreen(true);
			// Records that the store has been visited and hides the notification badge.
			PlayerPrefsX.SetBool ("storeCliked", true);
			storeNotification.SetActive(false);
		}
	}
	
	void OnSettingsClicked() {
		if (!BlockMainButtons){
		SoundManager.Instance.PlaySfx(SoundManager.Clips.ButtonNormal, true);
			StartCoroutine(AnimateAllButtons(false, false));
			LoadSettingsScreen(true);
		}
	}

	/// <summary>
	/// Not gated by BlockMainButtons, so it also responds while a menu screen is open.
	/// </summary>
	void OnLeaderboardClicked() {
		SoundManager.Instance.PlaySfx(SoundManager.Clips.ButtonNormal, true);
		Prime31Manager.Instance.OpenLeaderboards();
	}
	
	void OnPauseClicked() {
		// Pause opens only while the game has started, selection is not blocked, the pause screen
		// is not already current and no TutorialScreen exists.
		if (GameManager.Instance.GameHasStarted && !SelectionManager.Instance.SelectionIsBlocked && ScreenState.Instance.CurrentScreenState != ScreenState.CurrentScreen.Pause && TutorialScreen.Instance == null) {
			SoundManager.Instance.PlaySfx(SoundManager.Clips.ButtonNormal, true);
			LoadPopupPrefab("PausePopup", Instance.PopupNest);
		}
	}
	
	/// <summary>
	/// With intro true this hides gameplay, the top buttons and the particles, and turns
	/// CharacterNest off 0.9 s later via ToggleGo. It darkens the blackout to 0.95 over 0.3 s and
	/// opens CharacterPopup after 0.35 s. With false, CharacterNest returns at once, the blackout
	/// fades to 0 over 1 s and the bottom buttons slide back to local zero.
	/// </summary>
	public void LoadCharactersScreen(bool intro) {
		BlockMainButtons = intro;
		Gameplay.SetActive(!intro);
		TopButtons.SetActive(!intro);
		GodParticles.SetActive(!intro);
		StartCoroutine(ToggleGo(CharacterNest, !intro));
		
		if (intro) {
			TweenAlpha.Begin(Blackout, 0.3f, 0.95f);
			StartCoroutine(AnimateAllButtons(false, false));
			Invoke("LoadCharacterPopupPrefab", 0.35f);
		}
		else {
			TweenAlpha.Begin(Blackout, 1, 0);
			StartCoroutine(AnimateAllButtons(true, false));
		}
	}
		
	/// <summary>
	/// Follows the same pattern as LoadCharactersScreen, but leaves CharacterNest alone and opens
	/// StorePopup after only 0.05 s.
	/// </summary>
	public void LoadStoreScreen(bool intro) {
		BlockMainButtons = intro;
		Gameplay.SetActive(!intro);
		TopButtons.SetActive(!intro);
		GodParticles.SetActive(!intro);
		
		if (intro) {
			TweenAlpha.Begin(Blackout, 0.3f, 0.95f);
			StartCoroutine(AnimateAllButtons(false, false));
			Invoke("LoadStorePopupPrefab", 0.05f);
		}
		else {
			TweenAlpha.Begin(Blackout, 1, 0);
			StartCoroutine(AnimateAllButtons(true, false));
		}
	}
	
	/// <summary>
	/// Works like LoadStoreScreen, but the popup it loads is SettingsPopup.
	/// </summary>
	public void LoadSettingsScreen(bool intro) {
		BlockMainButtons = intro;
		Gameplay.SetActive(!intro);
		TopButtons.SetActive(!intro);
		GodParticles.SetActive(!intro);
		
		if (intro) {
			TweenAlpha.Begin(Blackout, 0.3f, 0.95f);
			StartCoroutine(AnimateAllButtons(false, false));
			Invoke("LoadSettingsPopupPrefab", 0.05f);
		}
		else {
			TweenAlpha.Begin(Blackout, 1, 0);
			StartCoroutine(AnimateAllButtons(true, false));
		}
	}
	
	void LoadCharacterPopupPrefab() {
		LoadPopupPrefab("CharacterPopup", PopupNest);
	}
	
	void LoadStorePopupPrefab() {
		LoadPopupPrefab("StorePopup", PopupNest);
	}
	
	void LoadSettingsPopupPrefab() {
		LoadPopupPrefab("SettingsPopup", PopupNest);
	}
	
	
	/// <summary>
	/// Deactivation waits 0.9 s, while activation happens on the first step without a wait.
	/// </summary>
	IEnumerator ToggleGo(GameObject go, bool on) {
		if (!on)
			yield return new WaitForSeconds(0.9f);
		
		go.SetActive(on);
	}
	
	/// <summary>
	/// Only multipliers 2 and 4 show the stamp. Any other value leaves the stamp as it was rather
	/// than hiding it.
	/// </summary>
	public void UpdateMultiplierStamp() {
		int Mult = GameHub.Instance.UserProfile.GoldMultiplier;
		switch (Mult) {
			case 2:
				MultiplierStamp.spriteName = "2x";
				MultiplierStamp.gameObject.SetActive(true);
				break;
			case 4:
				MultiplierStamp.spriteName = "4x";
				MultiplierStamp.gameObject.SetActive(true);
				break;
		}
	}
	
	// this is called once for the intro, but also everytime the player buys a new character
	public void CreateCharacters(bool updateCacs = false) {
		string HeroID = GameHub.Instance.UserProfile.Character;
		string VillainID = GameHub.Instance.UserProfile.Partner;
		
		// On "random", the hero and villain are both drawn from GetRandomLockedCharacter(true).
		if (HeroID == "random") {
			_heroID = GameHub.Instance.UnlocksManager.GetRandomLockedCharacter(true);
			HeroID =  _heroID;
			
			_villainID = GameHub.Instance.UnlocksManager.GetRandomLockedCharacter(true);
			
			bool heroIsMale = GameHub.Instance.CharacterDB.GetCharacter(_heroID).IsMale;
			// && binds tighter than ||, so the loop re-rolls while (i < 20 and the villain equals
			// the hero) or (i < 6 and both share a gender). That allows up to 20 tries to avoid a
			// duplicate and 6 to get the opposite gender. Once those limits are reached, a match
			// can remain.
			for (int i = 0; i < 20 && _heroID == _villainID || i < 6 && heroIsMale == GameHub.Instance.CharacterDB.GetCharacter(_villainID).IsMale; i++)
			{ 
				_villainID = GameHub.Instance.UnlocksManager.GetRandomLockedCharacter(true);
			}
			
			VillainID = _villainID;
		}
		
		string PrefabHero = GameHub.Instance.CharacterDB.GetCharacter(HeroID).MainPrefab;
		GameObject HeroPrefab = Resources.Load<GameObject>("Prefabs/CACs/" + PrefabHero);
		// If the character's prefab cannot be found under Resources, a fixed default prefab is
		// loaded instead.
		if (HeroPrefab == null) {
			HeroPrefab = Resources.Load<GameObject>("Prefabs/CACs/CAC_001_GroomBoy");
		}
		
		// The character is parented to its scaler at unit scale and zero offset, so the scaler
		// object alone sets its placement and size.
		Hero = (GameObject) Instantiate (HeroPrefab);
		Hero.transform.parent = HeroScaler.transform;
		Hero.transform.localScale = Vector3.one;
		Hero.transform.localPosition = Vector3.zero;
		
		string PrefabVillain = GameHub.Instance.CharacterDB.GetCharacter(VillainID).MainPrefab;
		GameObject VillainPrefab = Resources.Load<GameObject>("Prefabs/CACs/" + PrefabVillain);
		if (VillainPrefab == null) {
			VillainPrefab = Resources.Load<GameObject>("Prefabs/CACs/CAC_002_BrideLady");
		}
		
		Villain = (GameObject) Instantiate (VillainPrefab);
		Villain.transform.parent = VillainScaler.transform;
		Villain.transform.localScale = Vector3.one;
		Villain.transform.localPosition = Vector3.zero;
		
		HeroCac = Hero.GetComponent<Character>();
		VillainCac = Villain.GetComponent<Character>();
		HeroCac.GetMad(false);
		VillainCac.GetMad(true);
		
		// When updateCacs is true only the hero and villain are built, so calling this again does
		// not create a second enemy. The enemy always comes from the first level's NPCprefab.
		if (!updateCacs) {
			this.Enemy = (GameObject) Instantiate (LevelManager.Instance.LevelsArray[0].NPCprefab);
			this.Enemy.transform.parent = EnemyScaler.transform;
			this.Enemy.transform.localScale = Vector3.one;
			this.Enemy.transform.localPosition = Vector3.zero;
			
			EnemyCac = this.Enemy.GetComponent<Character>();
			EnemyCac.Hail(false);
			EnemyCac.OpenEyes(false);
			EnemyCac.OpenMouth(true);
			EnemyCac.SwitchEyeBrows(false);
		}
	}
	
	/// <summary>
	/// Keeps each button's x but moves it to y = -650, and puts the logo at y = 760. The entrance
	/// animations bring them back.
	/// </summary>
	void SaveButtonPositions() {
		for(int i = 0; i < Buttons.Length; i++) {
			ButtonsPos[i] = Buttons[i].transform.localPosition;
			Vector3 position = new Vector3(Buttons[i].transform.localPosition.x, -650, 0);
			Buttons[i].transform.localPosition = position;
		}
		
		Logo.transform.localPosition = new Vector3(0,760,0);
	}
	
	/// <summary>
	/// With In and fancy, it waits buttonDelay and then staggers AnimateButton over every button.
	/// With In alone, it slides BottomButtons to local zero over 0.35 s using a quartic ease-in.
	/// With In false, it slides BottomButtons to (0, -400, 0) the same way.
	/// </summary>
	IEnumerator AnimateAllButtons(bool In, bool fancy) {
		if (In) {
			if (fancy) {
				yield return new WaitForSeconds(buttonDelay);
				SoundManager.Instance.PlaySfx(SoundManager.Clips.Woosh, true);
				for(int i = 0; i < Buttons.Length; i++) {
					StartCoroutine(AnimateButton(Buttons[i], ButtonsPos[i], buttonDuration + buttonTimeGap));
					yield return new WaitForSeconds(buttonTimeGap / 2.0f);
				}
			}
			else {
				SoundManager.Instance.PlaySfx(SoundManager.Clips.Woosh, true);
				float seconds = 0.35f;
				float t = 0;
				Vector3 BottomButtonsPos = BottomButtons.transform.localPosition;

				while (t <= 1.0f) {
					t += Time.deltaTime / seconds;
					BottomButtons.transform.localPosition = Vector3.Lerp(BottomButtonsPos, Vector3.zero, Mathfxx.Easing.EaseIn(t, Mathfxx.EasingType.Quartic));
					yield return null;
				}
			}
		}
		else {
			SoundManager.Instance.PlaySfx(SoundManager.Clips.Woosh, true);
			float seconds = 0.35f;
			float t = 0;
			Vector3 BottomButtonsOffScreen = new Vector3(0f,-400f,0f);
			Vector3 BottomButtonsPos = BottomButtons.transform.localPosition;
			
			while (t <= 1.0f) {
				t += Time.deltaTime / seconds;
				BottomButtons.transform.localPosition = Vector3.Lerp(BottomButtonsPos, BottomButtonsOffScreen, Mathfxx.Easing.EaseIn(t, Mathfxx.EasingType.Quartic));
				yield return null;
			}
		}
		
	}
	
	/// <summary>
	/// Targets a point half the travel distance above to, at fraction Mathfx.Berp(0, 0.66667, t).
	/// For example, a button going from y -650 to y 100 travels 750, so the target is y 475. If
	/// Berp ends at 0.66667, two thirds of the way from -650 to 475 is exactly 100.
	/// </summary>
	IEnumerator AnimateButton(GameObject go, Vector3 to, float seconds) {
		Vector3 savedPosition = go.transform.localPosition;
		float distance = Vector3.Distance(savedPosition, to);
		Vector3 DeltaPos = Vector3.up * (distance*0.5f);
		float t = 0.0f;
		
		while (t <= 1.0f) {
			t += Time.deltaTime / seconds;
			go.transform.localPosition = Vector3.Lerp(savedPosition, to + DeltaPos, Mathfx.Berp(0f, 0.66667f, t));
			go.transform.localScale = Vector3.Lerp(Vector3x.SquishyX, Vector3x.SquishyY, ScaleCurve.Evaluate(t));
			yield return null;
		}
		// ScaleCurve may stop at a squished scale, so the scale is reset once the move ends.
		go.transform.localScale = Vector3.one;
	}
	
	IEnumerator AnimateBGStart() {
		float seconds = 5.0f;
		float t = 0;
		yield return null;					// delayed by one frame so that the logo can have its start values
		// Drifts the backdrop 60 units left over 5 s with a cubic ease-out.
		Vector3 bgPos = BG.transform.localPosition - Vector3.right*60;
		Vector3 bgPosStart = BG.transform.localPosition;
		while (t <= 1.0f) {
				t += Time.deltaTime / seconds;
				
				BG.transform.localPosition = Vector3.Lerp(bgPosStart, bgPos, Mathfxx.Easing.EaseOut(t, Mathfxx.EasingType.Cubic));
				yield return null;
			}
	}
	
	IEnumerator AnimateHomeScreenAway() {
		StartCoroutine(SoundManager.Instance.StartGameplaySounds());
		// Starts gameplay sounds, quiets the villain and enemy, and sends the logo to y 1000 over
		// 0.3 s. The bottom buttons are then eased to y -1000 before the top buttons are hidden.
		VillainCac.Invoke("StopTalking", 0.1f);
		EnemyCac.Invoke("StopTalking", 0.1f);
		EnemyCac.Invoke("StopArms", 0.3f);
		
		Vector3 logoOffScreen = new Vector3(0f,1000f,0f);
		Logo.gameObject.GetComponent<TweenPosition>().delay = 0;	// For some strange reason delay gets changed after it's called, so before setting it you need
																	// to make sure it's 0
		TweenPosition logoTween = TweenPosition.Begin(Logo.gameObject, 0.3f, logoOffScreen);
		logoTween.animationCurve = AnimationCurvesList.Instance.Coserp;
		
		float t = 0;
		float seconds = 0.3f;
		
		Vector3 BottomButtonsOffScreen = new Vector3(0f,-1000f,0f);
		Vector3 BottomButtonsPos = BottomButtons.transform.localPosition;
		
		while (t <= 1.0f) {
			t += Time.deltaTime / seconds;
			BottomButtons.transform.localPosition = Vector3.Lerp(BottomButtonsPos, BottomButtonsOffScreen, Mathfxx.Easing.EaseIn(t, Mathfxx.EasingType.Quartic));
			yield return null;
		}
		TopButtons.SetActive(false);
		
		// seconds is still 0.3 here, so the particles fire at 0.18 s, the hero disappears at 0.15
		// s and the prop drops at 2.4 s. These calls must come before seconds is reassigned.
		Invoke("EmitNinjaParticles", seconds * 0.6f);
		Invoke("DropProp", seconds * 8);
		HeroCac.Invoke("Disappear", seconds / 2);
		
		t = 0;
		seconds = 1.3f;
		
		// The character tints run alongside the background loop below, with the same 1.3 s
		// duration and LightsOffCurve, so everything darkens together.
		StartCoroutine(EnemyCac.TintCharacter(Color.black, seconds, LightsOffCurve));
		StartCoroutine(VillainCac.TintCharacter(Color.black, seconds, LightsOffCurve));
		
		while (t <= 1.0f) {
			t += Time.deltaTime / seconds;
			MainBG.color = Color.Lerp(Color.white, Color.black, LightsOffCurve.Evaluate(t));
			yield return null;
		}
		
		yield return new WaitForSeconds(0.2f);
		// Each exclamation mark starts 0.1 s after the previous one.
		int i = 0;
		while (i < Exclamations.Length) {
			StartCoroutine(AnimateExclamationMarks(Exclamations[i]));
			yield return new WaitForSeconds(0.1f);
			i++;
		}
		
		// The game start is given the same 1.4 s that this coroutine waits before showing Gameplay
		// and sliding MainBG 2900 units left over 1.8 s.
		GameManager.Instance.StartTheGame(1.4f);
		yield return new WaitForSeconds(1.4f);
		
		Vector3 savedMainBGPos = MainBG.transform.localPosition;
		Vector3 savedMainBGPosFinal = MainBG.transform.localPosition + (-Vector3.right)*2900;
		Gameplay.SetActive(true);
		
		t = 0;
		seconds = 1.8f;
		
		while (t <= 1.0f) {
			t += Time.deltaTime / seconds;
			MainBG.transform.localPosition = Vector3.Lerp(savedMainBGPos, savedMainBGPosFinal, Mathfxx.Easing.EaseInOut(t, Mathfxx.EasingType.Quadratic));
			yield return null;
		}
		
		yield return new WaitForSeconds(0.5f);
		
		// After a 0.5 s pause the whole home screen object is destroyed.
		Destroy(HomeScreen.gameObject);
	}
	
	void EmitNinjaParticles() {
		HeroNinjaParticles.Emit(40);
	}
	
	void DropProp() {
		HeroCac.DropProp();
		SoundManager.Instance.PlaySfx(SoundManager.Clips.Drop);
	}
	
	/// <summary>
	/// Pops the object from scale 0 to 2 along ElasticCurve over 0.3 s. It then runs four 0.5 s
	/// squish cycles and leaves whatever scale the last cycle ends on.
	/// </summary>
	IEnumerator AnimateExclamationMarks(GameObject go) {
		go.SetActive(true);
		
		float t = 0;
		float seconds = 0.3f;
		while (t <= 1.0f) {
			t += Time.deltaTime / seconds;
			go.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one*2, ElasticCurve.Evaluate(t));
			yield return null;
		}
		
		seconds = 0.5f;
		t = 0;
		int i = 0;
		while (i < 4) {
			t = 0;
			while (t <= 1.0f) {
				t += Time.deltaTime / seconds;
				go.transform.localScale = Vector3.Lerp(Vector3x.SquishyX, Vector3x.SquishyY, ScaleCurve.Evaluate(t));
				yield return null;
			}
			i ++;
		}
	}

	public void UpdateStoreButtonVisuals() {
		// Assumes the store button at index 1 carries a StoreButton component.
		Buttons[1].GetComponent<StoreButton>().UpdateButtonVisuals();
	}
}
