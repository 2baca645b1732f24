/*
 * Pause popup that blocks play while it is shown: Start switches the screen state to Pause, wires
 * the three buttons, animates the popup in and darkens the main screen. Resume animates the popup
 * out, and the outro destroys the object, which triggers OnDisable to restore the Main state and
 * fade the high-score panel. Quitting takes two clicks. The shared clicked flag lets only one of
 * resume or the final quit run.
 */
using UnityEngine;

public class PausePopup : PopupHelper {
  [SerializeField]
  private UIButton ResumeButton;
  [SerializeField]
  private UIButton QuitButon;
  [SerializeField]
  private UIButton ReallyQuitButton;
  [SerializeField]
  private GameObject Blackout;

  private bool clicked = false;

  private void Start () {
    Setup();
    PauseGame();
  }

  private void Setup () {
    ScreenState.Instance.CurrentScreenState = ScreenState.CurrentScreen.Pause;

    EventDelegate.Set(ResumeButton.onClick, OnResumeClick);
    EventDelegate.Set(QuitButon.onClick, OnQuitClick);
    EventDelegate.Set(ReallyQuitButton.onClick, OnReallyQuitClick);

    StartCoroutine(AnimatePopUp(true, gameObject));

    TweenAlpha.Begin(MainScreen.Instance.HighScorePanel, 0.3f, 1f);
  }

  private void OnDisable () {
    ScreenState.Instance.CurrentScreenState = ScreenState.CurrentScreen.Main;
    TweenAlpha.Begin(MainScreen.Instance.HighScorePanel, 0.3f, 0f);
  }

  public void OnResumeClick () {
    if (clicked) return;

    SoundManager.Instance.PlaySfx(SoundManager.Clips.ButtonNormal, true);
    clicked = true;

    StartCoroutine(AnimatePopUp(false, gameObject));
    TweenAlpha.Begin(MainScreen.Instance.Blackout, 0.3f, 0f);
    SelectionManager.Instance.SelectionIsBlocked = false;
    GameManager.Instance.HideCardLabelsAndSuperParticles(true);
  }

  private void OnQuitClick () {
    SoundManager.Instance.PlaySfx(SoundManager.Clips.ButtonNormal, true);
    QuitButon.gameObject.SetActive(false);
    ReallyQuitButton.gameObject.SetActive(true);
  }

  private void OnReallyQuitClick () {
    if (clicked) return;

    SoundManager.Instance.PlaySfx(SoundManager.Clips.ButtonNormal, true);
    // Takes the abandoned game back out of TimesPlayed before the scene reloads.
    GameHub.Instance.UserProfile.TimesPlayed--;

    clicked = true;

    TweenAlpha.Begin(Blackout, 0.3f, 1f);
    // The 0.3 s delay matches the blackout fade, so the reload starts once the screen has gone
    // dark.
    Invoke("CallTheQuitsForReals", 0.3f);
  }

  private void PauseGame () {
    TweenAlpha.Begin(MainScreen.Instance.Blackout, 0.3f, 0.95f);
    SelectionManager.Instance.SelectionIsBlocked = true;
    GameManager.Instance.HideCardLabelsAndSuperParticles(false);
  }

  private void CallTheQuitsForReals () {
    Application.LoadLevelAsync(Application.loadedLevel);
  }
}
