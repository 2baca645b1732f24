/*
 * Each frame, the pause button dims to 0.2 alpha while selection is blocked or a tutorial screen
 * exists.
 */
using UnityEngine;

public class PauseButton : MonoBehaviour {
  private UISprite alphaSprite;
  private void Start () {
    alphaSprite = GetComponent<UISprite>();
  }

  private void Update () {
    alphaSprite.alpha = (!SelectionManager.Instance.SelectionIsBlocked && TutorialScreen.Instance == null) ? 1f : 0.2f;
  }
}
