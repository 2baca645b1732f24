/*
 * Scrolls a UITexture horizontally while the component is enabled: each frame the UV rect's x
 * moves by the shared static ScrollSpeed and wraps modulo 1, while y, width and height are reset
 * every frame.
 */
using UnityEngine;
using System.Collections;

public class BGscroller : MonoBehaviour
{
	[SerializeField]
	private UITexture bg;
	[SerializeField]
	private bool AnimateBG = true;
    public static float SpeedSlowMo = 0.0005f;
    public static float SpeedNormal = 0.03f;
    public static float ScrollSpeed = SpeedNormal;

    void OnEnable()
    {
        StartCoroutine("ScrollBG");
    }

    void OnDisable()
    {
        StopCoroutine("ScrollBG");
    }

    IEnumerator ScrollBG()
	{
		yield return null;

		while(AnimateBG){
			bg.uvRect = new Rect((bg.uvRect.x + ScrollSpeed) % 1 , 0, 2, 1);
            yield return null;
		}
		
	}
}
