/*
 * Runs the end-of-level and reshuffle banners: a box parked off screen slides up, shows its
 * content and slides back down. Start builds fixed pools of ten heart icons and ten slots and
 * records the box's resting position, so it must run before either public coroutine. With moves
 * left, DisplayLevelCompletedMessage starts ShowHeartsPrize alongside its own slide-in. That prize
 * chain lays out the hearts, turns each into coins and score, and then CombineRewards credits the
 * reward and sets waitForCompleted, the flag the message coroutine polls before sliding out. With
 * no moves left, the flag is set at once and only the no-reward panel shows.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MsgBox : MonoBehaviour {
  [SerializeField]
  private GameObject ReshuffleSwitch;
  [SerializeField]
  private GameObject MsgSwitch;
  [SerializeField]
  private GameObject BackgroundSwitch;
  [SerializeField]
  private GameObject NoRewardSwitch;
  [SerializeField]
  private GameObject HeartPrizeIcon;
  [SerializeField]
  private GameObject HeartSlot;
  [SerializeField]
  private GameObject MovesLeftText;
  [SerializeField]
  private GameObject RewardsText;
  [SerializeField]
  private UILabel RewardsCountLabel;

  /// <summary>
  /// Half the screen height below the parent's origin, evaluated once when the component is
  /// constructed; the box rests here while hidden.
  /// </summary>
  private Vector3 OffScreenPos = -Vector3.up * Screen.height / 2;
  /// <summary>
  /// Horizontal spacing, in local units, between neighbouring hearts and between neighbouring slots
  /// in a row.
  /// </summary>
  private int HeartGap = 52;
  private Vector3 SavedPos;
  /// <summary>
  /// Set by CombineRewards, or directly when no moves are left; DisplayLevelCompletedMessage clears
  /// it at the start of each run and cannot slide out until it is true again.
  /// </summary>
  private bool waitForCompleted = false;

  private List<GameObject> Hearts = new List<GameObject>();
  private List<GameObject> HeartSlots = new List<GameObject>();

  public static MsgBox Instance { get; private set; }

  private void Awake() {
    Instance = this;
  }

  private void Start() {
    CreateHeartsPool();

    SavedPos = transform.localPosition;
    transform.localPosition = OffScreenPos;
    BackgroundSwitch.SetActive(false);
    MsgSwitch.SetActive(false);
    ReshuffleSwitch.SetActive(false);
    NoRewardSwitch.SetActive(false);
  }

  public IEnumerator DisplayLevelCompletedMessage () {
    waitForCompleted = false;
    BackgroundSwitch.SetActive(true);
    MovesLeftText.SetActive(true);

    if (ScoreBoard.Instance.MovesLeft > 0) {
      MsgSwitch.SetActive(true);
      // Runs alongside the slide-in; at most as many moves as the pool holds hearts are shown.
      StartCoroutine(ShowHeartsPrize(Mathf.Min(ScoreBoard.Instance.MovesLeft, Hearts.Count), 0.2f, 1f));
    }
    else {
      NoRewardSwitch.SetActive(true);
      waitForCompleted = true;
    }
		
    // Berp runs from 0 toward 0.5 with a springy overshoot, so the Lerp settles about halfway
    // between OffScreenPos and SavedPos + DeltaPos; when SavedPos sits straight above
    // OffScreenPos, that halfway point is SavedPos and the overshoot becomes a bounce past it.
    float distance = Vector3.Distance(OffScreenPos, SavedPos);
    Vector3 DeltaPos = Vector3.up * distance;

    GameManager.Instance.HideCardLabelsAndSuperParticles(false);
    SoundManager.Instance.PlaySfx(SoundManager.Clips.Goofy);

    float t = 0;
    float seconds = 0.5f;
    while ( t <= 1 ) {
      t += Time.deltaTime / seconds;
      transform.localPosition = Vector3.Lerp(OffScreenPos, SavedPos + DeltaPos, Mathfx.Berp(0, 0.5f, t));
      yield return null;
    }

    // No prize chain runs in this case, so this pause is all the time the no-reward panel stays
    // up.
    if (ScoreBoard.Instance.MovesLeft == 0) {
      yield return new WaitForSeconds(1.5f);
    }
    
    // Released by CombineRewards about one second after the reward total appears.
    while (!waitForCompleted) {
      yield return null;
    }

    if (ScoreBoard.Instance.MovesLeft != 0) SoundManager.Instance.PlaySfx(SoundManager.Clips.Selected);

    t = 0;
    seconds = 0.3f;
    while ( t <= 1 ) {
      t += Time.deltaTime / seconds;
      transform.localPosition = Vector3.Lerp(SavedPos, OffScreenPos, Mathfxx.Easing.EaseIn(t, Mathfxx.EasingType.Quadratic));
      yield return null;
    }

    GameManager.Instance.HideCardLabelsAndSuperParticles(true);

    TurnOffHeartsSlots();

    MsgSwitch.SetActive(false);
    BackgroundSwitch.SetActive(false);
    NoRewardSwitch.SetActive(false);
    ReshuffleSwitch.SetActive(false);
    RewardsText.SetActive(false);
    MovesLeftText.SetActive(false);
        
  }

  /// <summary>
  /// Called once with AnimateIn true to slide the reshuffle panel in, and again with false to slide
  /// it out and hide it; between the two calls the box stays on screen. With seconds at zero the
  /// division yields infinity and each slide jumps to its end in one frame.
  /// </summary>
  public IEnumerator ShowShufflingMsg (bool AnimateIn, float seconds) {
    SoundManager.Instance.PlaySfx(SoundManager.Clips.Shuffling);
    BackgroundSwitch.SetActive(true);
    ReshuffleSwitch.SetActive(true);

    float t = 0;
    var _t = transform;

    if (AnimateIn) { 
      yield return new WaitForSeconds(0.3f);
      ReshuffleSwitch.SetActive(true);
      GameManager.Instance.HideCardLabelsAndSuperParticles(false);

      float distance = Vector3.Distance(OffScreenPos, SavedPos);
      Vector3 DeltaPos = Vector3.up * distance;
    

      while ( t <= 1 ) {
        t += Time.deltaTime / seconds;
        _t.localPosition = Vector3.Lerp(OffScreenPos, SavedPos + DeltaPos, Mathfx.Berp(0, 0.5f, t));
        yield return null;
      }
    }
    else {
      while ( t <= 1 ) {
        t += Time.deltaTime / seconds;
        _t.localPosition = Vector3.Lerp(SavedPos, OffScreenPos, Mathfxx.Easing.EaseIn(t, Mathfxx.EasingType.Quadratic));
        yield return null;
      }

      ReshuffleSwitch.SetActive(false);
      BackgroundSwitch.SetActive(false);
      GameManager.Instance.HideCardLabelsAndSuperParticles(true);
    }
  }

  private IEnumerator ShowHeartsPrize (int heartsToDisplay, float showHeartsDelay, float ClaimHeartsDelay) {
    PopulateHeartsSlots(heartsToDisplay);
    yield return new WaitForSeconds(showHeartsDelay);

    // Hearts are centred on x = 0, and lineupLength is the span from first to last heart: for 3
    // hearts it is 104, giving -52, 0 and 52; for 2 hearts it gives -26 and 26.
    // PopulateHeartsSlots uses the same formula, so each heart lands over its slot.
    int lineupLength = (heartsToDisplay - 1) * HeartGap;

    yield return new WaitForSeconds(0.3f);

    // Each heart starts at scale zero and grows in its own coroutine, with entrances staggered
    // 0.05 s apart.
    for ( int i = 0; i < heartsToDisplay; i++ ) {
      int initialX = -lineupLength / 2;
      int heartX = initialX + (HeartGap * i);
            
      Hearts[i].SetActive(true);
      Hearts[i].transform.localPosition = Vector3.right * heartX;
      Hearts[i].transform.localScale = Vector3.zero;

      StartCoroutine(AnimateHeartEntrance(Hearts[i]));
      yield return new WaitForSeconds(0.05f);
    }

    yield return new WaitForSeconds(ClaimHeartsDelay);
		
    // Each conversion adds 10 points, and waiting 1/n seconds between them keeps the whole pass
    // near one second whatever the count; for example, 4 hearts convert at 0.25 s intervals.
    for ( int i = 0; i < heartsToDisplay; i++ ) {
      StartCoroutine(TransformHeartsToCoins(Hearts[i]));
      ScoreBoard.Instance.UpdateScoreCount(10);
      yield return new WaitForSeconds(1f / heartsToDisplay);
    }

    StartCoroutine(CombineRewards());
  }

  private IEnumerator AnimateHeartEntrance (GameObject go) {
    SoundManager.Instance.PlaySfx(SoundManager.Clips.Woosh);

    float seconds = 0.3f;
    float t = 0;
    while ( t <= 1 ) {
      t += Time.deltaTime / seconds;
      // Berp's 0-to-0.5 range applied to a 0-to-2 scale lands near 1 after an overshoot; the
      // assignment after the loop pins the scale at exactly 1.
      go.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one * 2f, Mathfx.Berp(0, 0.5f, t));
      yield return null;
    }

    go.transform.localScale = Vector3.one;
  }

  private IEnumerator TransformHeartsToCoins (GameObject go) {
    SoundManager.Instance.PlaySfx(SoundManager.Clips.Coin);

    go.GetComponent<HeartGlower>().Glow(false);
    var heartSprite = go.GetComponent<UISprite>();
    // The heart object itself becomes the coin: only its sprite changes before it shrinks away.
    heartSprite.spriteName = "RewardIcon";

    float seconds = 0.3f;
    float t = 0;
    while ( t <= 1 ) {
      t += Time.deltaTime / seconds;
      go.transform.localScale = Vector3.Lerp(Vector3.one * 2f, Vector3.zero, Mathfx.Berp(0, 0.5f, t));
      yield return null;
    }

    // Hides every slot, so all slots vanish as soon as the first heart converts.
    TurnOffHeartsSlots();
  }

  private IEnumerator CombineRewards () {
    SoundManager.Instance.PlaySfx(SoundManager.Clips.Merge);
    var reward = 0;

    // With more than one move left, each heart still active is pulled to its parent's position and
    // counted, so the reward equals the number of active hearts, e.g. 3 for 3 moves; with exactly
    // one move left, the reward is fixed at 1.
    if (ScoreBoard.Instance.MovesLeft > 1) {
      float duration = 0.4f;
      for ( int i = 0; i < Hearts.Count; i++ ) {
        if (Hearts[i].activeSelf) {
          var tp = TweenPosition.Begin(Hearts[i].gameObject, duration, Hearts[i].transform.parent.position);
          tp.animationCurve = AnimationCurvesList.Instance.Coserpier;

          reward++;
        }
      }
    }
    else {
      reward++;
    }
    RewardsText.SetActive(true);
    MovesLeftText.SetActive(false);
    RewardsCountLabel.text = "+" + reward;
    // Alpha is reset to zero first, so the 0.4 s tween fades in from blank on every run.
    RewardsText.GetComponent<UILabel>().alpha = 0f;
    TweenAlpha.Begin(RewardsText.gameObject, 0.4f, 1f);
    ScoreBoard.Instance.RewardCount += reward;
        
    yield return new WaitForSeconds(1f);

    // Lets DisplayLevelCompletedMessage slide the box out.
    waitForCompleted = true;
  }

  /// <summary>
  /// heartsToDisplay must not exceed the pool size of ten; ShowHeartsPrize's caller clamps it with
  /// Mathf.Min.
  /// </summary>
  private void PopulateHeartsSlots (int heartsToDisplay) {
    int lineupLength = (heartsToDisplay - 1) * HeartGap;

    for ( int i = 0; i < heartsToDisplay; i++ ) {
      int initialX = -lineupLength / 2;
      int heartX = initialX + (HeartGap * i);

      HeartSlots[i].SetActive(true);
      HeartSlots[i].transform.localPosition = Vector3.right * heartX;
    }
  }

  private void TurnOffHeartsSlots () {
    for ( int i = 0; i < HeartSlots.Count; i++ ) {
      HeartSlots[i].SetActive(false);
    }
  }

  /// <summary>
  /// The pool size matches the cap on displayed hearts: the scene object is entry 0 and nine clones
  /// follow.
  /// </summary>
  private void CreateHeartsPool () {
    const int maxMoves = 10;
    Transform parent = HeartPrizeIcon.transform.parent;
    HeartPrizeIcon.SetActive(false);
    HeartPrizeIcon.transform.localPosition = Vector3.zero;

    Hearts.Add(HeartPrizeIcon);

    for ( int i = 0; i < maxMoves - 1; i++ ) {
      var go = (GameObject)Instantiate(HeartPrizeIcon);
      go.transform.parent = parent;
      go.transform.localScale = Vector3.one;
      go.transform.localPosition = Vector3.zero;

      Hearts.Add(go);
    }

    HeartSlot.SetActive(false);
    HeartSlot.transform.localPosition = Vector3.zero;

    HeartSlots.Add(HeartSlot);

    // Slot clones are parented under the heart icon's parent, not under HeartSlot's own parent.
    for ( int i = 0; i < maxMoves - 1; i++ ) {
      var slot = (GameObject)Instantiate(HeartSlot);
      slot.transform.parent = parent;
      slot.transform.localScale = Vector3.one;
      slot.transform.localPosition = Vector3.zero;

      HeartSlots.Add(slot);
    }
  }
}
