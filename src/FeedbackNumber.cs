/*
 * Plays a one-second pop-up for a number. The caller sets quantity, cValue and position and then
 * runs AnimateNumberFeedback as a coroutine. The coroutine reads those fields once, shows and
 * colours the object, and grows it from zero while it slides up. At the end it hides the object
 * and clears inUse so the object can be handed out again. CalculateScale picks the final size from
 * quantity.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Core;

public class FeedbackNumber : MonoBehaviour {
	
	[SerializeField]
	UISprite feedbackAlpha;
	[SerializeField]
	UISprite feedbackGlow;
	[SerializeField]
	UISprite feedbackCircle;
	[SerializeField]
	UILabel feedbackLabel;
	[SerializeField]
	AnimationCurve ScalingCurve;
	[SerializeField]
	AnimationCurve AlphaCurve;
	[SerializeField]
	AnimationCurve SlidingCurve;
	
	/// <summary>
	/// These three fields are read only when the coroutine starts, so they must be set before it is
	/// launched.
	/// </summary>
	[HideInInspector]
	public int quantity;
	[HideInInspector]	
	public int cValue;
	[HideInInspector]	
	public Vector3 position;
	/// <summary>
	/// Only the end of AnimateNumberFeedback writes this field, and it writes false.
	/// </summary>
	[HideInInspector]	
	public bool inUse;
			
	public IEnumerator AnimateNumberFeedback () {

		float t = 0;
		float seconds = 1f;
		
			gameObject.SetActive(true);	
		
		feedbackLabel.text = quantity.ToString();
		// cValue is used as an index into both ColorList arrays, so it must be valid for each of
		// them.
		feedbackLabel.color = ColorList.Instance.TargetColorsDarker[cValue];
		feedbackGlow.color = ColorList.Instance.TargetColorsLight[cValue];
		feedbackCircle.color = ColorList.Instance.TargetColorsLight[cValue];
		feedbackCircle.alpha = 0.2f;
		
		gameObject.transform.position = position;		
		
		Vector3 finalpos = position + Vector3.up * 0.15f;
		Vector3 finalscale = Vector3.one * CalculateScale(quantity);

		// t grows by frame time divided by seconds, so the loop lasts about one second. The last
		// pass can run with t a little above 1.
		while (t <= 1){
			t += Time.deltaTime / seconds;
			transform.position = Vector3.Lerp(position,finalpos,SlidingCurve.Evaluate(t));
			transform.localScale = Vector3.Lerp(Vector3.zero, finalscale, ScalingCurve.Evaluate(t));
			feedbackAlpha.alpha = AlphaCurve.Evaluate(t);
			feedbackLabel.transform.localScale = Vector3.Lerp(Vector3.one * 0.7f, Vector3.one, Mathfx.Coserp(0,1,t));
			feedbackCircle.transform.localScale = Vector3.Lerp(Vector3.one * 0.3f, Vector3.one, Mathfx.Sinerp(0,1,t));

			yield return null;
		}
		
			gameObject.SetActive(false);	

		inUse = false;
	}
	
	/// <summary>
	/// Step table of final scale: quantity 5 gives 1.7, 12 gives 2.3, 14 or more gives 2.6, and
	/// zero or negative gives 1.5.
	/// </summary>
	float CalculateScale ( int quantity ){
		if (quantity < 4 ) return 1.5f;
		else if (quantity < 7 ) return 1.7f;
		else if (quantity < 10 ) return 2f;
		else if (quantity < 14 ) return 2.3f;
		else  return 2.6f;
	}
}
