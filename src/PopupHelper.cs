/*
 * Base class for popups. AnimatePopUp either slides a node in from below with a springy overshoot,
 * or lifts it off the top and destroys the popup. The loader methods instantiate popup prefabs
 * from Resources under a given parent and remember the last one made.
 */
using System.Collections;
using UnityEngine;

public class PopupHelper : MonoBehaviour {

  private GameObject lastLoadedPopup;

  public IEnumerator AnimatePopUp (bool intro, GameObject animatorNode, GameObject backbutton = null, bool destroyOnOutro = true) {
    var _t = animatorNode.transform;

    if (intro) {
      SoundManager.Instance.PlaySfx(SoundManager.Clips.Goofy, true);
      if (backbutton != null) {
        TweenAlpha.Begin(backbutton, 0f, 0f);
      }
      // Worked through: distance is 1200, so the Lerp target is (0, 1200, 0), and Berp's 0-to-0.5
      // range brings the node near y = 0 after overshooting; the assignment after the loop removes
      // any leftover offset.
      Vector3 startPos = new Vector3(0, -1200f, 0);
      Vector3 to = Vector3.zero;
      _t.localPosition = startPos;
      yield return null;
      yield return null;

      float t = 0;
      const float seconds = 0.4f;

      float distance = Vector3.Distance(startPos, to);
      Vector3 DeltaPos = Vector3.up * distance;

      while ( t <= 1 ) {
        t += Time.deltaTime / seconds;
        _t.localPosition = Vector3.Lerp(startPos, to + DeltaPos, Mathfx.Berp(0, 0.5f, t));
        yield return null;
      }

      _t.localPosition = to;    

      if (backbutton != null) {
        TweenAlpha.Begin(backbutton, 0.5f, 1f);
      }
    }
    else {
      SoundManager.Instance.PlaySfx(SoundManager.Clips.GoofyReversed, true);

      if (backbutton != null) {
        TweenAlpha.Begin(backbutton, 0.3f, 0f);
      }

      Vector3 startPos = Vector3.zero;
      Vector3 to = new Vector3(0, 1100f, 0);
      float t = 0;
      const float seconds = 0.4f;

      while ( t <= 1 ) {
        t += Time.deltaTime / seconds;
        _t.localPosition = Vector3.Lerp(startPos, to, Mathfxx.Easing.EaseIn(t, Mathfxx.EasingType.Cubic));
        yield return null;
      }

      // Destroys this helper's own object, not animatorNode, so the node disappears only if it is
      // this object or one of its children.
      if (destroyOnOutro) Destroy(gameObject);
    }
  }

  /// <summary>
  /// The loaded object ends up in lastLoadedPopup; when the prefab is missing, lastLoadedPopup keeps
  /// whatever it held before.
  /// </summary>
  public void LoadPopupPrefab (string prefabName, Transform nest) {
    var prefab = Resources.Load<GameObject>("Prefabs/UI/Popups/" + prefabName);
    if (prefab != null) {
      var instance = (GameObject)Instantiate(prefab);
      instance.transform.parent = nest;
      instance.transform.localScale = Vector3.one;
      // Strips the "(Clone)" suffix that Instantiate adds, so the instance carries the prefab's
      // name.
      instance.name = instance.name.Replace("(Clone)", string.Empty).Trim();
      lastLoadedPopup = instance;
    }
    else {
      Core.Debug.LogWarning("CAC PREFAB NOT FOUND");
    }
  }

  /// <summary>
  /// Returns the field set by LoadPopupPrefab, so the result is the newest popup this helper made,
  /// not necessarily one built from prefabName.
  /// </summary>
  public GameObject LoadPopupPrefabAndReturnIt (string prefabName, Transform nest) {
    LoadPopupPrefab(prefabName, nest);
    return lastLoadedPopup;
  }
}
