/*
 * Tracks moves, score and four boost meters for a level and drives their NGUI labels, tweens and
 * heart fill. Start shows the moves already held in MovesLeft and records that count for the heart
 * fill. Matches enter through UpdateScoreAndBoosts. Card values 0 to 3 add currency to the
 * matching boost until its price is reached, and then the boost becomes available, with or without
 * super power tiles on the board. UpdateBoostsAvaiability re-checks that split after super powers
 * are used, and ResetBoosts empties all four meters.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class ScoreBoard : MonoBehaviour {
	[HideInInspector] public int ScoreCount = 0;
	public int MovesLeft;
	
	public UpgradeButton[] BoostsArray = new UpgradeButton[4];
	/// <summary>
	/// Only indexes 0 to 3 are touched here, because UpdateBoostScore ignores card values of 4 or
	/// more.
	/// </summary>
	[HideInInspector] public int[] BoostCurrency = new int[5];
	[HideInInspector] public int[] PriceStageCounter = new int[5];
	public int[] UpgradePrice = new int[]{20,30,40,20};
	
	[SerializeField] private UILabel[] MovesLeftLabel;
	[SerializeField] private UILabel ScoreCountLabel,BestScoreLabel;
	[SerializeField] private UISprite MovesGlow,HeartFill;
	[SerializeField] private ParticleSystem heartParticles;

	[HideInInspector] public int BoostInUseIs;
	public int InflationAmount = 0;
	
	// Are being set on LevelManager
	[HideInInspector] public int[] TargetScores;
	[HideInInspector] public int[] TargetScoresValues;
	[HideInInspector] public int RewardCount;

	/// <summary>
	/// SetMoves in Start runs before this is replaced, so the first heart fill divides by 1.
	/// </summary>
	private int InitialMoves = 1;
	private Color MovesLabelColorSecond;

	public static ScoreBoard Instance { get; private set; }
	void Awake() {	Instance = this; }

	void Start () {
		// Captures the second label's colour so it can be restored after the low-moves tint.
		MovesLabelColorSecond = MovesLeftLabel[1].color;
		// Moves left should've been set by the script LevelManager
		SetMoves(MovesLeft);
		InitialMoves = MovesLeft;
	}

	public void IntroduceGameBoosts() {
		for (int b=0; b < BoostsArray.Length; b++) {
			StartCoroutine(BoostsArray[b].AnimateIn(true));	
		}	
	}

	// Adds the given amount to the moves left and refreshes the moves display
	public void UpdateMoves(int amount, bool onCollection = false) {
		MovesLeft += amount;
		Core.Utils.RenameLabelArray(MovesLeftLabel, MovesLeft.ToString());
		
		// Restarts a pop-in by fading from transparent and shrinking from 1.5 scale to 1 over 0.2
		// seconds.
		MovesLeftLabel[0].alpha = 0;
		MovesLeftLabel[0].transform.localScale = Vector3.one * 1.5f;
		TweenAlpha.Begin(MovesLeftLabel[0].gameObject, 0.2f, 1);
		TweenScale.Begin(MovesLeftLabel[0].gameObject, 0.2f, Vector3.one);
		
		if (GameManager.Instance.GameHasStarted && MovesLeft > 0 && !LevelManager.Instance.TargetPanel.TargetCompleted)
			StartCoroutine(CharactersManager.Instance.UpdateEnemyPos(2f));
		
		if (GameManager.Instance.GameHasStarted && !onCollection)
			GlowMoves();

		// Low moves condition
		if (MovesLeft < 3 && !onCollection) {
			TweenScale labelTween = MovesLeftLabel[0].gameObject.GetComponent<TweenScale>();
			if (labelTween != null) {
				labelTween.style = UITweener.Style.PingPong;
				labelTween.duration = MovesLeft == 1 ? 0.12f : 0.17f; 
				labelTween.from = Vector3.one;
				labelTween.to = new Vector3(1.2f, 1.2f, 1);
				labelTween.animationCurve = AnimationCurvesList.Instance.Coserp;				
				labelTween.enabled = true;
			}
			
			MovesLeftLabel[0].color = new Color(1, .27f, .38f);
			MovesLeftLabel[1].color = new Color(.55f, .36f, .41f);
		} else {
			MovesLeftLabel[0].transform.localScale = Vector3.one;
			
			if (MovesLeftLabel[0].color != Color.white) {
				MovesLeftLabel[0].color = Color.white;
				MovesLeftLabel[1].color = MovesLabelColorSecond;
			}
		}

		if (amount > 0)
			heartParticles.Emit(20);
		
		// Shows the share of the starting moves that is left, so 5 of 20 gives a fill of 0.25.
		HeartFill.fillAmount = MovesLeft / (float)InitialMoves;
	}
	
	// Called on ResetMoves() on GameManager
	public void SetMoves(int amount) {
		MovesLeft = amount;
		UpdateMoves(0);
	}

	public void UpdateScoreAndBoosts(int cardValue, int amount) {
		UpdateBoostScore(cardValue,amount);
		UpdateScoreCount(amount);
	}
	
	public void UpdateScoreCount(int amount) {
		if (LevelManager.Instance.CurrentLevel < 0) {return;}
		
		// Score gains the amount times 2 or 3, because the upper bound is excluded, so 10 adds 20
		// or 30. Nothing is scored while CurrentLevel is negative.
		ScoreCount += amount * Random.Range(2,4);
		ScoreCountLabel.text = ScoreCount.ToString("#,##0");
		
		ScoreCountLabel.alpha = 0;
		ScoreCountLabel.transform.localScale = Vector3.one * 1.5f;
		TweenAlpha.Begin(ScoreCountLabel.gameObject, 0.2f, 1);
		TweenScale.Begin(ScoreCountLabel.gameObject, 0.2f, Vector3.one);
	}
	
	private void UpdateBoostScore(int cardValue, int amount) {
		if (cardValue < 4)
			BoostCurrency[cardValue] += amount;
		else
			return;
		
		// Reads BoostCurrency, UpgradePrice and BoostsArray at cardValue, which lies in 0 to 3 here.
		if (BoostCurrency[cardValue] < UpgradePrice[cardValue]) {
			// With a currency of 12 against a price of 20, the tag shows 8 and the bar fills to
			// 0.6.
			BoostsArray[cardValue].UpdateTag(UpgradePrice[cardValue] - BoostCurrency[cardValue]);
			StartCoroutine(BoostsArray[cardValue].FillProgress(BoostCurrency[cardValue] / (float)UpgradePrice[cardValue]));
				
		} else if (BoostsArray[cardValue].PowerUpState == UpgradeButton.PowerUpStages.Idle) {
			if (GameManager.Instance.IsThereAnySuperPowerTile())
				BoostsArray[cardValue].ToggleBoost(UpgradeButton.PowerUpStages.Available);
			else				
				BoostsArray[cardValue].ToggleBoost(UpgradeButton.PowerUpStages.AvailableWithoutSP);
		}
	}

	private void GlowMoves() {
		MovesGlow.alpha = 1;
		TweenAlpha.Begin(MovesGlow.gameObject, 0.5f, 0);
	}

	public void UpdateBoostsAvaiability() {
		// Clears the super power flag before re-sorting each available boost by whether a super
		// power tile is on the board.
		SuperPowers.Instance.UsingSuperPower = false;
		
		for(int b=0;b<BoostsArray.Length;b++) {
			
			if (BoostsArray[b].PowerUpState == UpgradeButton.PowerUpStages.Available && !GameManager.Instance.IsThereAnySuperPowerTile()) {
				BoostsArray[b].ToggleBoost(UpgradeButton.PowerUpStages.AvailableWithoutSP);
				
			} else if (BoostsArray[b].PowerUpState == UpgradeButton.PowerUpStages.AvailableWithoutSP && GameManager.Instance.IsThereAnySuperPowerTile()) {
				BoostsArray[b].ToggleBoost(UpgradeButton.PowerUpStages.Available);
			}
		}
	}

	public bool IsThereAnyAvailableBoost() {
		for(int b=0; b < BoostsArray.Length; b++) {
			if (BoostsArray[b].PowerUpState == UpgradeButton.PowerUpStages.Available ||
			    BoostsArray[b].PowerUpState == UpgradeButton.PowerUpStages.AvailableWithoutSP)
				return true;
		}

		return false;
	}
	
	public void ResetBoosts() {
		for (int a=0; a < 4; a++) {
			BoostsArray[a].ToggleBoost(UpgradeButton.PowerUpStages.Idle);
			BoostCurrency[a] = 0;
			PriceStageCounter[a] = 0;
			// With the currency at 0, this sets each tag back to the full price and each bar to 0.
			UpdateBoostScore(a, 0);
		}
	}
}
