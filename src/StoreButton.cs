/*
 * Updates the store button from the gold multiplier and play count: it is dimmed and disabled at
 * x4, and shows a notification badge until the store has been clicked.
 */
using UnityEngine;

public class StoreButton : MonoBehaviour {
	
	[SerializeField]
	private GameObject notification;
	
	void Start() {
		UpdateButtonVisuals();
	}
	
	public void UpdateButtonVisuals() {
		int goldMultiplier = GameHub.Instance.UserProfile.GoldMultiplier;
		// At x4 nothing more can be bought, so the collider is disabled and the sprite dimmed to
		// 15% alpha.
		if(goldMultiplier == 4){
			GetComponent<BoxCollider>().enabled = false;
			notification.SetActive(false);
			GetComponent<UISprite>().alpha = .15f;
		}else if(goldMultiplier == 1 && GameHub.Instance.UserProfile.TimesPlayed>5){
			// At x1 after more than 5 plays, or x2 after more than 20, the badge shows until the
			// "storeCliked" pref is true. Other cases leave the badge unchanged.
			notification.SetActive(!PlayerPrefsX.GetBool("storeCliked", false));
		}else if(goldMultiplier == 2 && GameHub.Instance.UserProfile.TimesPlayed>20){
			notification.SetActive(!PlayerPrefsX.GetBool("storeCliked", false));
		}
	}
		
}
