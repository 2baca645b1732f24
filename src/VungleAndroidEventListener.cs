using UnityEngine;
using Prime31;


public class VungleAndroidEventListener : MonoBehaviour
{	
	void OnEnable()
	{
		// listen for the end of an ad so we can reward the user
		VungleAndroidManager.onAdEndEvent += onAdEndEvent;
	}
	
	
	void OnDisable()
	{
		// remove all the event handlers
		VungleAndroidManager.onAdEndEvent -= onAdEndEvent;
	}

	/// <summary>
	/// Every ad end grants a reward. Nothing is granted while the listener is disabled, since the
	/// handler is then removed.
	/// </summary>
	void onAdEndEvent()
	{
		Prime31Manager.Instance.RewardUserAfterAd();
		Core.Debug.Log("VUNGLE: onAdEndEvent");
	}
}
