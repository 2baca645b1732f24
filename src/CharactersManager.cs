/*
 * Drives the scrolling battle scene: it slides the hero and enemy along horizontal animator
 * transforms, sets their vertical bob tween speed, and eases background scroll speed, colour and
 * zoom. It also swaps the enemy between levels. Start caches the tweens and parks both characters
 * off-screen. StartTheGameScroller then runs AnimateStart, which imports the characters from
 * MainScreen, and the other public coroutines depend on that import having happened. Each
 * animation is a frame loop in which t rises by Time.deltaTime/seconds and feeds eased Lerps,
 * often followed by a snap to the exact end values.
 */
using UnityEngine;
using System.Collections;
using Mathfxx;

public class CharactersManager : MonoBehaviour
{

	/// <summary>
	/// Assigned in Awake; if several instances wake, the last one wins.
	/// </summary>
	public static CharactersManager Instance { get; private set; }

	void Awake ()
	{
		Instance = this;
	}

	/// <summary>
	/// Holds the prefab until AnimateCharactersGameOver overwrites this field with the scene
	/// instance it creates.
	/// </summary>
	[SerializeField]
	private GameObject brawler;
	private ParticleSystem brawlerParticles;
	private ParticleSystem brawlerParticlesSub;

	[SerializeField]
	private GameObject StampedeRopes;

	[SerializeField]
	private UITexture BG;
	[SerializeField]
	private Transform bgScaler;
	/// <summary>
	/// Zoomed-in background scale used while characters are off-screen; Vector3.one is the resting
	/// scale.
	/// </summary>
	private Vector3 bgStuffedScale = Vector3.one * 1.18f;

	[SerializeField]
	private Transform HeroHorizontalAnimator;
	[SerializeField]
	private Transform HeroVerticalAnimator;
	[SerializeField]
	private Transform EnemyHorizontalAnimator;
	[SerializeField]
	private Transform EnemyVerticalAnimator;

	private GameObject dropParticles;
	/// <summary>
	/// Pixel margin that EnemyNewPosition uses as the enemy's nearest x distance and, doubled, to
	/// shrink the usable half-screen width.
	/// </summary>
	private int PlayerDistanceOffset = 85;

	[SerializeField]
	private UILabel NextLevelLabel;
	[SerializeField]
	private UILabel NextLevelLabelShadow;
	[SerializeField]
	private UILabel NextSubLevelLabel;
	[SerializeField]
	private Color BgLightColor;
	[SerializeField]
	private Color BgDarkColor;
	[SerializeField]
	private AnimationCurve DoplerCurve;
	[HideInInspector]
	public bool FinishedGameIsOver = false;

	private Vector3 HeroInitialPos;
	private Vector3 OffScreenPos;

	/// <summary>
	/// Move count read once in Start; EnemyNewPosition divides by it, or by the current count when
	/// that is larger.
	/// </summary>
	private int initialMoves;

	private GameObject Hero;
	private GameObject Enemy;
	private Character HeroCac;
	private Character EnemyCac;
	/// <summary>
	/// Seconds per vertical bob cycle: the small value gives fast bobbing and the large one gives
	/// slow motion.
	/// </summary>
	private float cacVerticalNormal = .31f;
	private float cacVerticalSlow = 12f;
	private TweenPosition HeroTween;
	private TweenPosition EnemyTween;
	/// <summary>
	/// Scale given to every character placed under the vertical animators.
	/// </summary>
	private Vector3 CacNewSize = new Vector3(.85f, .85f, 1f);
	// Use this for initialization
	void Start ()
	{
		// Start must run before any coroutine here, because they all drive these cached tweens.
		HeroTween = HeroVerticalAnimator.GetComponent<TweenPosition>();
		HeroTween.animationCurve = AnimationCurvesList.Instance.VertMovement;
		HeroTween.duration = cacVerticalNormal;

		EnemyTween = EnemyVerticalAnimator.GetComponent<TweenPosition>();
		EnemyTween.duration = cacVerticalNormal;
		EnemyTween.animationCurve = AnimationCurvesList.Instance.VertMovement;


		// Also hides the background at alpha 0, light colour and zoomed in, until AnimateStart
		// fades it in.
		SavePositionsAndColors();

		// Taken before play changes MovesLeft, so later enemy positions are scaled against the
		// starting count.
		initialMoves = ScoreBoard.Instance.MovesLeft;

		BG.gameObject.SetActive(false);
	}

	public void StartTheGameScroller ()
	{
		StartCoroutine(AnimateStart());
	}

	/// <summary>
	/// Over 0.7 s, eases scroll speed from its current value to SpeedNormal and the bob duration
	/// from slow to normal. The characters must already be imported by AnimateStart.
	/// </summary>
	public IEnumerator ChangeToNormalSpeed ()
	{
		float t = 0f;
		float seconds = .7f;

		HeroCac.ChangeSpeed(false, false, seconds);
		EnemyCac.ChangeSpeed(false, false, seconds);
		float scrollCurrentSpeed = BGscroller.ScrollSpeed;
		float scrollNormal = BGscroller.SpeedNormal;

		// The last pass sees t slightly above 1 because t grows in frame-sized steps.
		while (t <= 1f) {
			t += Time.deltaTime / seconds;
			BGscroller.ScrollSpeed = Mathf.Lerp(scrollCurrentSpeed, scrollNormal, Easing.EaseOut(t, EasingType.Quintic));
			HeroTween.duration = Mathfx.Lerp(cacVerticalSlow, cacVerticalNormal, Easing.EaseOut(t, EasingType.Quartic));
			EnemyTween.duration = Mathfx.Lerp(cacVerticalSlow, cacVerticalNormal, Easing.EaseOut(t, EasingType.Quartic));
			yield return null;
		}
	}

	public IEnumerator AnimateCharactersGameOver ()
	{
		// The instance is parented beside the hero, 50 units up at unit scale.
		brawler = (GameObject)Instantiate(brawler);
		brawlerParticles = brawler.GetComponent<ParticleSystem>();
		brawler.transform.parent = Hero.transform.parent;
		brawler.transform.localPosition = Vector3.up * 50f;
		brawler.transform.localScale = Vector3.one;
		// The instance is deactivated just below. Both this delayed call and the Invoke re-enable
		// it, at 0.3 s and 0.4 s.
		StartCoroutine(SetMeActive(brawler, .3f, true));

		// Objects are looked up by name, so they must exist in the scene or the chained calls
		// throw.
		brawlerParticlesSub = GameObject.Find("DebrisParticles").GetComponentInChildren<ParticleSystem>();
		dropParticles = GameObject.Find("DropsParticles");
		brawler.SetActive(false);
		dropParticles.SetActive(false);
		Invoke("TurnOnBrawlerParticles", .4f);

		float t = 0f;
		Vector3 EnemysavedPos = EnemyHorizontalAnimator.localPosition;
		Color currentBGcolor = BG.color;
		// Mirror of OffScreenPos across x = 0. With Screen.width 1024, OffScreenPos.x is -592 and
		// this is +592.
		Vector3 OffScreenPosRight = new Vector3(-OffScreenPos.x, OffScreenPos.y, 0f);
		float seconds = .7f;
		// Phase 1 (0.7 s): the background brightens while the enemy slides onto the hero's home
		// spot.
		while (t <= 1f) {
			t += Time.deltaTime / seconds;
			BG.color = Color.Lerp(currentBGcolor, BgLightColor, Easing.EaseIn(t, EasingType.Cubic));
			EnemyHorizontalAnimator.transform.localPosition = Vector3.Lerp(EnemysavedPos, HeroInitialPos, Easing.EaseIn(t, EasingType.Quintic));

			yield return null;
		}
		StampedeRopes.SetActive(true);
		HeroCac.ResetToPosition();
		HeroCac.StopTalking();
		HeroCac.OpenEyes(false);
		yield return new WaitForSeconds(1.6f);
		// Emission stops 0.15 s after the 1.6 s wait, and the drop particles appear at the same
		// moment.
		Invoke("TurnOffEmission", .15f);

		StartCoroutine(LevelManager.Instance.TargetPanel.AnimateTargetOut());
		float scrollNormal = BGscroller.SpeedNormal;
		Invoke("FinishGameIsOverBool", .5f);
		t = 0f;
		seconds = 1f;
		// Phase 2 (1 s): scrolling eases to a stop while the enemy leaves to the right.
		while (t <= 1f) {
			t += Time.deltaTime / seconds;
			BGscroller.ScrollSpeed = Mathf.Lerp(scrollNormal, 0f, Easing.EaseIn(t, EasingType.Quadratic));
			EnemyHorizontalAnimator.transform.localPosition = Vector3.Lerp(HeroInitialPos, OffScreenPosRight, Easing.EaseIn(t, EasingType.Quartic));

			// Feeding t/2 covers only the first half of the ease-in curve. The next loop continues
			// the same curve from 0.5 to 1 over 2 s, so the zoom has no jump.
			bgScaler.localScale = Vector3.Lerp(Vector3.one, bgStuffedScale, Easing.EaseIn(t / 2f, EasingType.Cubic));
			yield return null;
		}

		t = 0f;
		seconds = 2f;
		while (t <= 1f) {
			t += Time.deltaTime / seconds;
			bgScaler.localScale = Vector3.Lerp(Vector3.one, bgStuffedScale, Easing.EaseIn(.5f + t / 2f, EasingType.Cubic));
			yield return null;
		}
		// The characters are parented beneath these animators, so they are destroyed with them and
		// cannot be animated afterwards.
		UnityEngine.Object.Destroy(EnemyHorizontalAnimator.gameObject);
		UnityEngine.Object.Destroy(HeroHorizontalAnimator.gameObject);

	}

	/// <summary>
	/// Run through Invoke by its string name, so renaming it silently stops the call.
	/// </summary>
	void FinishGameIsOverBool ()
	{
		FinishedGameIsOver = true;
	}

	void TurnOffEmission ()
	{
		brawlerParticles.enableEmission = false;
		brawlerParticlesSub.enableEmission = false;
		dropParticles.SetActive(true);
	}

	void TurnOnBrawlerParticles ()
	{
		brawler.SetActive(true);
	}

	IEnumerator SetMeActive (GameObject go, float delay, bool state)
	{
		yield return new WaitForSeconds(delay);
		go.SetActive(state);
	}

	/// <summary>
	/// Plays the between-level sequence in five phases. First the scene speeds up and zooms in.
	/// Both characters then leave, the next level's title shows, and a new enemy and background
	/// arrive. Finally it settles back into dark slow motion.
	/// </summary>
	public IEnumerator AnimateLevelTransition ()
	{
		float t = 0f;
		Vector3 EnemysavedPos = EnemyHorizontalAnimator.localPosition;
		float scrollCurrentSpeed = BGscroller.ScrollSpeed;
		float scrollSlow = BGscroller.SpeedSlowMo;
		float scrollNormal = BGscroller.SpeedNormal;
		Vector3 OffScreenPosRight = new Vector3(-OffScreenPos.x, OffScreenPos.y, 0f);

		NextLevelLabel.text = LevelManager.Instance.LevelsArray[LevelManager.Instance.CurrentLevel].LevelTitle;
		NextLevelLabelShadow.text = NextLevelLabel.text;
		NextSubLevelLabel.text = LevelManager.Instance.LevelsArray[LevelManager.Instance.CurrentLevel].LevelSubTitle;
		// When moves remain, phase 1 and the fade to black each gain 2 s, giving 4.5 s and an 8 s
		// tween instead of 2.5 s and 6 s.
		int msgDelay = 0;
		if (ScoreBoard.Instance.MovesLeft > 0) {
			msgDelay = 2;
		}
		TweenColor tc = TweenColor.Begin(BG.gameObject, 6 + msgDelay, Color.black);
		tc.animationCurve = AnimationCurvesList.Instance.Coserp;
		float seconds = 2.5f + msgDelay;
		HeroCac.ChangeSpeed(false, false, seconds);
		EnemyCac.ChangeSpeed(false, false, seconds);
		while (t <= 1f) {
			t += Time.deltaTime / seconds;
			BGscroller.ScrollSpeed = Mathf.Lerp(scrollCurrentSpeed, scrollNormal, Easing.EaseIn(t, EasingType.Quintic));
			HeroTween.duration = Mathfx.Lerp(cacVerticalSlow, cacVerticalNormal, Easing.EaseOut(t, EasingType.Quartic));
			EnemyTween.duration = Mathfx.Lerp(cacVerticalSlow, cacVerticalNormal, Easing.EaseOut(t, EasingType.Quartic));
			bgScaler.localScale = Vector3.Lerp(Vector3.one, bgStuffedScale, Easing.EaseIn(t, EasingType.Quintic));
			yield return null;
		}
		t = 0f;
		seconds = 2f;
		// Phase 2 (2 s): the hero exits right and the enemy exits left.
		while (t <= 1f) {
			t += Time.deltaTime / seconds;

			HeroHorizontalAnimator.transform.localPosition = Vector3.Lerp(HeroInitialPos, OffScreenPosRight, Easing.EaseIn(t, EasingType.Quartic));
			EnemyHorizontalAnimator.transform.localPosition = Vector3.Lerp(EnemysavedPos, OffScreenPos, Easing.EaseIn(t, EasingType.Quartic));

			yield return null;
		}


		NextLevelLabel.alpha = 0f;
		NextLevelLabel.gameObject.SetActive(true);

		// The enemy is replaced while both characters are off-screen.
		UpdateEnemy();
		EnemyCac.RunLikeCrazy(true);
		EnemyCac.Hail(true);
		EnemyCac.OpenEyes(true);

		SoundManager.Instance.PlaySfx(SoundManager.Clips.SlowCeleb, false, SoundManager.Sources.SFX);
		t = 0f;
		seconds = 2f;
		while (t <= 1f) {
			t += Time.deltaTime / seconds;
			NextLevelLabel.alpha = AnimationCurvesList.Instance.DoplerFX.Evaluate(t);
			yield return null;
		}

		// Level indexes above 5 reuse Background_5; for example, level 7 loads that texture. A
		// missing file makes Resources.Load return null.
		int levelNumber = Mathf.Min(LevelManager.Instance.CurrentLevel, 5);
		string levelnumberstring = levelNumber.ToString();

		Core.Debug.Log("levelnumber is: " + levelnumberstring);

		BG.mainTexture = Resources.Load<Texture>("Textures/ScrollerBGs/Background_" + levelnumberstring);
		TweenColor.Begin(BG.gameObject, 2f, BgLightColor);
		NextLevelLabel.alpha = 0f;
		NextLevelLabel.gameObject.SetActive(false);
		SoundManager.Instance.PlaySfx(SoundManager.Clips.BigWoosh, false, SoundManager.Sources.SFX);
		SoundManager.Instance.PlaySfx(SoundManager.Clips.Steps, false, SoundManager.Sources.SFX);
		StartCoroutine(SoundManager.Instance.FadeMusic(false));
		// Computed after the enemy swap, so it reflects the level that is now current.
		Vector3 EnemyfinalPos = EnemyNewPosition();
		t = 0f;
		seconds = 2f;
		while (t <= 1f) {
			t += Time.deltaTime / seconds;
			EnemyHorizontalAnimator.transform.localPosition = Vector3.Lerp(OffScreenPos, EnemyfinalPos, Easing.EaseInOut(t, EasingType.Quintic));
			HeroHorizontalAnimator.transform.localPosition = Vector3.Lerp(OffScreenPos, HeroInitialPos, Easing.EaseOut(t, EasingType.Quartic));		
			bgScaler.localScale = Vector3.Lerp(bgStuffedScale, Vector3.one, Easing.EaseIn(t, EasingType.Cubic));		
			yield return null;
		}
		// Released once the characters have arrived, before the final 0.5 s slowdown.
		LevelManager.Instance.waitforlevelanimations = false;
		t = 0f;
		seconds = .5f;
		HeroCac.ChangeSpeed(true, false, seconds);
		EnemyCac.ChangeSpeed(true, false, seconds);
		while (t <= 1f) {
			t += Time.deltaTime / seconds;
			HeroTween.duration = Mathfx.Lerp(cacVerticalNormal, cacVerticalSlow, Easing.EaseIn(t, EasingType.Sine));
			EnemyTween.duration = Mathfx.Lerp(cacVerticalNormal, cacVerticalSlow, Easing.EaseIn(t, EasingType.Sine));

			BGscroller.ScrollSpeed = Mathfx.Lerp(scrollNormal, scrollSlow, Easing.EaseIn(t, EasingType.Cubic));
			BG.color = Color.Lerp(BgLightColor, BgDarkColor, Easing.EaseIn(t, EasingType.Cubic));
			yield return null;
		}
		// Snapped to the exact end values because the loop's t overshoots 1.
		BGscroller.ScrollSpeed = BGscroller.SpeedSlowMo;
		bgScaler.localScale = Vector3.one;
		HeroHorizontalAnimator.transform.localPosition = HeroInitialPos;
		
	}

	/// <summary>
	/// Opens play by fading the background in and bringing the hero, then the enemy, in from the
	/// left. It ends in dark slow motion.
	/// </summary>
	IEnumerator AnimateStart ()
	{
		BG.gameObject.SetActive(true);
		BGscroller.ScrollSpeed = BGscroller.SpeedNormal;

		// Computed before the 1 s wait, from the move count at game start.
		Vector3 EnemyfinalPos = EnemyNewPosition();
		yield return new WaitForSeconds(1f);
		ImportCharactersFromHomeScreen();
		yield return null;
		Hero.SetActive(true);
		HeroCac.RunLikeCrazy(false);
		HeroCac.EnlargeMouth();

		EnemyCac.RunLikeCrazy(true);
		EnemyCac.Hail(true);
		float t = 0f;
		float seconds = 1.5f;
		// 1.5 s: the background fades in while the hero slides from off-screen to its home spot.
		while (t <= 1f) {
			t += Time.deltaTime / seconds;

			BG.alpha = Mathf.Lerp(0f, 1f, Easing.EaseOut(t, EasingType.Quadratic));
			HeroHorizontalAnimator.transform.localPosition = Vector3.Lerp(OffScreenPos, HeroInitialPos, Easing.EaseOut(t, EasingType.Quartic));

			yield return null;
		}

		t = 0f;
		seconds = .7f;
		// The character speed change is given 2 s, although the loop below lasts 0.7 s.
		HeroCac.ChangeSpeed(true, false, 2f);
		EnemyCac.ChangeSpeed(true, false, 2f);
		yield return new WaitForSeconds(.155f);
		// The enemy arrives while bobbing and scrolling drop to slow motion and the background
		// darkens and zooms back to 1.
		while (t <= 1f) {
			t += Time.deltaTime / seconds;
			EnemyHorizontalAnimator.transform.localPosition = Vector3.Lerp(OffScreenPos, EnemyfinalPos, Easing.EaseOut(t, EasingType.Quintic));
			HeroTween.duration = Mathfx.Lerp(cacVerticalNormal, cacVerticalSlow, Easing.EaseIn(t, EasingType.Sine));
			EnemyTween.duration = Mathfx.Lerp(cacVerticalNormal, cacVerticalSlow, Easing.EaseIn(t, EasingType.Sine));

			BGscroller.ScrollSpeed = Mathfx.Lerp(BGscroller.SpeedNormal, BGscroller.SpeedSlowMo, Easing.EaseOut(t, EasingType.Quintic));
			BG.color = Color.Lerp(BgLightColor, BgDarkColor, Easing.EaseOut(t, EasingType.Quadratic));
			bgScaler.localScale = Vector3.Lerp(bgStuffedScale, Vector3.one, Easing.EaseIn(t, EasingType.Quintic));
			yield return null;
		}
		BGscroller.ScrollSpeed = BGscroller.SpeedSlowMo;
		bgScaler.localScale = Vector3.one;
		BG.color = BgDarkColor;
		HeroHorizontalAnimator.transform.localPosition = HeroInitialPos;
	}

	/// <summary>
	/// Slides the enemy to the spot for the current move count over the given seconds. Meanwhile it
	/// flashes colour, scroll speed and bob speed along DoplerCurve and DoplerFX, then forces the
	/// dark slow-motion state.
	/// </summary>
	public IEnumerator UpdateEnemyPos (float seconds)
	{
		float t = 0f;
		Vector3 savedPos = EnemyHorizontalAnimator.localPosition;
		Vector3 finalPos = EnemyNewPosition();

		HeroCac.ChangeSpeed(false, true, seconds);
		EnemyCac.ChangeSpeed(false, true, seconds);

		float scrollCurrentSpeed = BGscroller.ScrollSpeed;
		float _scrollSlow = BGscroller.SpeedSlowMo;
		float _scrollNormal = BGscroller.SpeedNormal;
		Color currentBGcolor = BG.color;

		// If colour or scroll speed has not reached the settled dark slow-motion state, it is
		// eased there in 0.2 s first.
		if (BG.color != BgDarkColor || BGscroller.ScrollSpeed != BGscroller.SpeedSlowMo) {
			Core.Debug.Log("EARLY TRANSITION! FTFY");
			float savedsecs = seconds;
			seconds = .2f;
			while (t <= 1f) {
				t += Time.deltaTime / seconds;
				BG.color = Color.Lerp(currentBGcolor, BgDarkColor, Mathfx.Sinerp(0f, 1f, t));
				BGscroller.ScrollSpeed = Mathf.Lerp(scrollCurrentSpeed, _scrollSlow, Mathfx.Sinerp(0f, 1f, t));
				yield return null;
			}
			t = 0f;
			// Restores the caller's duration for the main move, which flashes from the settled state.
			seconds = savedsecs;
			// Re-read so the main loop starts from the settled values.
			currentBGcolor = BG.color;
			scrollCurrentSpeed = BGscroller.ScrollSpeed;
		}

		while (t <= 1f) {
			t += Time.deltaTime / seconds;
			EnemyHorizontalAnimator.transform.localPosition = Vector3.Lerp(savedPos, finalPos, Easing.EaseInOut(t, EasingType.Quadratic));
			BG.color = Color.Lerp(currentBGcolor, BgLightColor, DoplerCurve.Evaluate(t));
			BGscroller.ScrollSpeed = Mathf.Lerp(scrollCurrentSpeed, _scrollNormal, DoplerCurve.Evaluate(t));

			HeroTween.duration = Mathfx.Lerp(cacVerticalSlow, cacVerticalNormal, AnimationCurvesList.Instance.DoplerFX.Evaluate(t));
			EnemyTween.duration = Mathfx.Lerp(cacVerticalSlow, cacVerticalNormal, AnimationCurvesList.Instance.DoplerFX.Evaluate(t));

			yield return null;
		}
		// Forced back at the end, wherever the curves stop.
		BG.color = BgDarkColor;
		BGscroller.ScrollSpeed = BGscroller.SpeedSlowMo;
	}

	void SavePositionsAndColors ()
	{
		// Must run before anything moves the hero animator, because its position here becomes the
		// hero's home spot.
		HeroInitialPos = HeroHorizontalAnimator.transform.localPosition;
		// Uses integer division: Screen.width 1024 gives x = -512 - 80 = -592.
		OffScreenPos = new Vector3(-Screen.width / 2 - 80, HeroInitialPos.y, 0f);
		BG.color = BgLightColor;
		BG.alpha = 0f;
		bgScaler.localScale = bgStuffedScale;
		HeroHorizontalAnimator.transform.localPosition = OffScreenPos;
		EnemyHorizontalAnimator.transform.localPosition = OffScreenPos;
	}

	/// <summary>
	/// Reparents MainScreen's characters under the vertical animators, centred and scaled to
	/// CacNewSize. The hero stays hidden until AnimateStart shows it.
	/// </summary>
	void ImportCharactersFromHomeScreen ()
	{
		Hero = MainScreen.Instance.Hero;
		Hero.transform.parent = HeroVerticalAnimator;
		HeroTween.enabled = true;
		Hero.transform.localScale = CacNewSize;
		Hero.transform.localPosition = Vector3.zero;
		Hero.SetActive(false);
		HeroCac = Hero.GetComponent<Character>();
		
		Enemy = MainScreen.Instance.Enemy;
		Enemy.transform.parent = EnemyVerticalAnimator;
		EnemyTween.enabled = true;
		Enemy.transform.localScale = CacNewSize;
		Enemy.transform.localPosition = Vector3.zero;
		EnemyCac = Enemy.GetComponent<Character>();
	}

	void UpdateEnemy ()
	{

		// The old parent is kept so the replacement bobs on the same animator.
		Transform enemyParent = Enemy.transform.parent;
		Destroy(Enemy.gameObject);//kill old

		// Levels 0–4 use their own NPC prefab. From level 5 on, the enemy is the profile's
		// partner, or MainScreen's villain when the profile character is "random".
		if (LevelManager.Instance.CurrentLevel < 5) {
			Enemy = (GameObject)Instantiate(LevelManager.Instance.LevelsArray[LevelManager.Instance.CurrentLevel].NPCprefab);

		} else {
			string cacname = GameHub.Instance.UserProfile.Partner;
			if(GameHub.Instance.UserProfile.Character == "random"){
				cacname = MainScreen.Instance._villainID;
			}
			string cacprefab = GameHub.Instance.CharacterDB.GetCharacter(cacname).MainPrefab;
			Enemy = (GameObject)Instantiate(Resources.Load<GameObject>("Prefabs/CACs/" + cacprefab));

		}


		Enemy.transform.parent = enemyParent;
		Enemy.transform.localScale = CacNewSize;
		Enemy.transform.localPosition = Vector3.zero;
		EnemyCac = Enemy.GetComponent<Character>();
	}

	Vector3 EnemyNewPosition ()
	{
		int movesleft = ScoreBoard.Instance.MovesLeft;
		// Once the target is met, LevelManager has already moved CurrentLevel on to the next level,
		// whose moves are used.
		if (LevelManager.Instance.TargetPanel.TargetCompleted && GameManager.Instance.GameHasStarted) {
			movesleft = LevelManager.Instance.LevelsArray[LevelManager.Instance.CurrentLevel].Moves;
		}

		int distanceWidth = Screen.width / 2 - PlayerDistanceOffset * 2;
		int maxMoves = initialMoves;
		// Taking the larger count keeps the weight at or below 1.
		if (initialMoves < movesleft) {
			maxMoves = movesleft;
		}
		float weight = (float)movesleft / maxMoves;
		// Example with Screen.width 1024: distanceWidth is 512 - 170 = 342. With 20 initial moves
		// and 10 left, the weight is 0.5 and x = (int)(-171 - 85) = -256. With 0 left, x is -85;
		// with 20 left, x is -427.
		int EnemyPosition = (int)(-distanceWidth * weight - PlayerDistanceOffset);
		return new Vector3(EnemyPosition, HeroInitialPos.y, 0f);
	}
}
