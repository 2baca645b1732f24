using UnityEngine;
using System.Collections;
using Core;

/// <summary>
/// Shows how many tiles are still to collect in the level; CollectionFX flies the collected icons
/// to TargetCountLabel[0] and counts them here on arrival.
/// </summary>
public class TargetPanel : MonoBehaviour {
	public UILabel[] TargetCountLabel;
	[HideInInspector] public bool TargetCompleted;

	private int target;
	private int collected;
	private Vector3 SavedPos;
	private Vector3 OffScreenPos = new Vector3(0, 400, 0);

	void Awake() {
		SavedPos = transform.localPosition;
	}

	public IEnumerator InitTarget(int targetAmount) {
		target = targetAmount;
		collected = 0;
		TargetCompleted = false;
		Utils.RenameLabelArray(TargetCountLabel, target.ToString());

		float seconds = 0.5f;
		float t = 0;
		Vector3 from = transform.localPosition;
		while (t <= 1) {
			t += Time.deltaTime / seconds;
			transform.localPosition = Vector3.Lerp(from, SavedPos, Mathfxx.Easing.EaseOut(t, Mathfxx.EasingType.Cubic));
			yield return null;
		}
		transform.localPosition = SavedPos;
	}

	/// <summary>
	/// Counts collected tiles; the target is completed once as many as it asks for have arrived.
	/// </summary>
	public void UpdateTargetCount(int amount) {
		collected += amount;
		if (target > 0 && collected >= target) {
			TargetCompleted = true;
		}
		Utils.RenameLabelArray(TargetCountLabel, Mathf.Max(target - collected, 0).ToString());
	}

	public IEnumerator AnimateTargetOut() {
		float seconds = 0.4f;
		float t = 0;
		Vector3 from = transform.localPosition;
		while (t <= 1) {
			t += Time.deltaTime / seconds;
			transform.localPosition = Vector3.Lerp(from, SavedPos + OffScreenPos, Mathfxx.Easing.EaseIn(t, Mathfxx.EasingType.Cubic));
			yield return null;
		}
	}
}
