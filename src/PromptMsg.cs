/*
 * Shows a coloured banner that slides 50 units down, holds for the given duration, slides back and
 * then hides; a single shared Instance is set in Awake.
 */
using System.Collections;
using UnityEngine;

public class PromptMsg : MonoBehaviour {
  [SerializeField]
  private UISprite MessageBox;
  [SerializeField]
  private UILabel MessageLabel;

  public static PromptMsg Instance { get; private set; }

  private void Awake () {
    Instance = this;
  }

  /// <summary>
  /// error picks the red ColorBucket entry, otherwise the green one; empty content shows the default
  /// connection message.
  /// </summary>
  public void ShowPromptMessage (bool error = true, string content = "", float duration = 2) {
    MessageBox.color = error ? ColorList.Instance.ColorBucket[(int)ColorList.Colors.Red] : ColorList.Instance.ColorBucket[(int)ColorList.Colors.Green];
    if (content == string.Empty) {
      MessageLabel.text = "Unable to connect. Please try again later.";
    }
    else {
      MessageLabel.text = content;
    }
    // Stopping the running animation lets a new message interrupt the current one; because
    // AnimatePopup starts from the box's present position, a box caught at y = -25 slides on from
    // there to -50.
    StopAllCoroutines();
    StartCoroutine(AnimatePopup(duration));
  }

  private IEnumerator AnimatePopup (float duration) {
    MessageBox.gameObject.SetActive(true);
    var _t = MessageBox.gameObject.transform;

    Vector3 finalPos = Vector3.up * -50;
    Vector3 initialPos = _t.localPosition;
    const float seconds = 0.2f;
    float t = 0;

    while ( t <= 1 ) {
      t += Time.deltaTime / seconds;
      _t.localPosition = Vector3.Lerp(initialPos, finalPos, Mathfxx.Easing.EaseOut(t, Mathfxx.EasingType.Quadratic));
      yield return null;
    }

    _t.localPosition = finalPos;
    yield return new WaitForSeconds(duration);

    // Reset for the slide back to the rest position at y = 0.
    t = 0;

    while ( t <= 1 ) {
      t += Time.deltaTime / seconds;
      _t.localPosition = Vector3.Lerp(finalPos, Vector3.zero, Mathfxx.Easing.EaseOut(t, Mathfxx.EasingType.Quadratic));
      yield return null;
    }

    _t.localPosition = Vector3.zero;

    MessageBox.gameObject.SetActive(false);
  }
}
