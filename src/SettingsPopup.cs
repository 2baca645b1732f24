/*
 * Shows the settings popup with back, restore-purchases and review buttons. Start animates it in
 * and sets the settings screen state. A `clicked` flag blocks Quit for half a second after opening
 * and again once Quit has run.
 */
using UnityEngine ;

public class SettingsPopup : PopupHelper {
	
	private bool clicked ;
	
	[SerializeField]
	private GameObject AnimatorNode;	
	[SerializeField]
	private UIButton BackButton;
	[SerializeField]
	private UIButton RestoreButton;
	[SerializeField]
	private UIButton ReviewButton;
	
	public static SettingsPopup Instance { get; private set; }
	public UILabel RestoreFeedback;
	
	private BoxCollider BackButtonCollider;
	
	void Start() {
		// Instance points at the newest popup so other code can reach RestoreFeedback.
		Instance = this;
		Setup () ;
		StartCoroutine(AnimatePopUp(true,AnimatorNode,BackButton.transform.parent.gameObject, true));
		ScreenState.Instance.CurrentScreenState =  ScreenState.CurrentScreen.Settings;
	}
	
	void OnDisable() {
		ScreenState.Instance.CurrentScreenState =  ScreenState.CurrentScreen.Main;
	}

	void Setup(){
		EventDelegate.Set(BackButton.onClick,Quit);
		EventDelegate.Set(RestoreButton.onClick,OnRestoreClick);
		EventDelegate.Set(ReviewButton.onClick,ReviewApp);
		// Quit is locked here until AllowClick runs, 0.5 s later via Invoke by method name.
		clicked = true;
		Invoke("AllowClick",.5f); 
	}
	
	public void Quit() {
		if(!clicked) {
			SoundManager.Instance.PlaySfx(SoundManager.Clips.ButtonNormal,true,SoundManager.Sources.SFX);
			clicked = true;
			
			// MainScreen is told to close settings before the popup animates out.
			MainScreen.Instance.LoadSettingsScreen (false) ;	
			StartCoroutine(AnimatePopUp(false,AnimatorNode,BackButton.transform.parent.gameObject, true));
		}
	}
		
	void OnRestoreClick() {
		SoundManager.Instance.PlaySfx(SoundManager.Clips.ButtonNormal,true,SoundManager.Sources.SFX);
		// The restore button is hidden so a restore can only be requested once per popup, and the
		// feedback label is shown.
		RestoreButton.gameObject.SetActive(false);
		Prime31Manager.Instance.RestorePurchases() ;
		RestoreFeedback.gameObject.SetActive(true);
	}
	
	void AllowClick() {
		clicked = false;
	}
	
	void ReviewApp() {
		// Passes a store listing address to Application.OpenURL.
		Application.OpenURL("market://details?id=YOUR_APP_ID");
	}

}
