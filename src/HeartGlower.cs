/*
 * Flashes a red or green glow over a heart sprite, fading it from half alpha to zero with a
 * quadratic ease-out over 0.36 s.
 */
using UnityEngine;
using System.Collections;
using Mathfxx;

public class HeartGlower : MonoBehaviour 
{
	[SerializeField] private UISprite glowSprite;
	private UISprite heartSprite;

	void Awake()
	{
		heartSprite = GetComponent<UISprite>();
	}

	public void Glow(bool red = true)
	{
		// Unity cannot start a coroutine on an inactive object, so the glow is skipped then.
		if (gameObject.activeSelf) 
		{
			StartCoroutine(GlowCoroutine(red));
		}
	}

	private IEnumerator GlowCoroutine(bool red)
	{
		if (!red)
		{
			glowSprite.color = ColorList.Instance.ColorBucket[(int)ColorList.Colors.Green];
		} else {
			glowSprite.color = ColorList.Instance.ColorBucket[(int)ColorList.Colors.Red];
		}

		float seconds = 0.36f;
		float t = 0f;
		
		while (t <= 1f) 
		{
			t += Time.deltaTime/seconds;
			glowSprite.alpha = Mathf.Lerp(0.5f, 0f, Easing.EaseOut(t, EasingType.Quadratic));
			yield return null;
		}
		// Forces the glow fully transparent whatever the last eased step produced.
		glowSprite.alpha = 0f;
	}

	private void OnDisable()
	{
		// Resets the heart sprite when the object is disabled.
		heartSprite.spriteName = "Heart";
		gameObject.SetActive(false);
	}
}
