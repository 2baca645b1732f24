/*
 * Runs the opening layout animation of the game screen. Awake places the side anchors by screen
 * aspect ratio, stores the home local positions of four panels and parks them 600 units
 * off-screen. It also shows the stored high score. StartTheGameAnimations slides the panels back
 * home on staggered delays and then asks ScoreBoard to introduce the boosts. AnimateTopPanelAway
 * sends the top panel back up.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Core;

	public class GameplayAnimator : MonoBehaviour {
		
		
		[SerializeField]
		GameObject RightAnchor;
		[SerializeField]
		GameObject LeftAnchor;
		[SerializeField]
		GameObject TopPanels;
		[SerializeField]
		GameObject Backdrop;
		[SerializeField]
		GameObject TilesBackdrop;
		[SerializeField]
		GameObject Moves;
		[SerializeField]
		UILabel Highscore;
		
		Vector3 POS_TopPanels;
		Vector3 POS_Backdrop;
		Vector3 POS_TilesBackdrop;
		Vector3 POS_Moves;
		
		Vector3 OffScreenTop;
		
		public static float TilesDropDelay = 4;
		
	void Awake() {
		// SetupAnchors must run first because it sets OffScreenTop. Without it the panels would be
		// "parked" at Vector3.zero.
		SetupAnchors();
		CleanScreenAndSavePositions();
		// The format adds group separators, for example 12345 becomes "12,345" under a
		// comma-separator culture.
		Highscore.text = GameHub.Instance.UserProfile.HighScore.ToString("#,##0");
		}
		
	void TurnMeOff(){
		gameObject.SetActive(false);
	}
		
	public void StartTheGameAnimations() {
		
	 	StartCoroutine(AnimateObjectsEntrance());
	}

		
	void CleanScreenAndSavePositions(){
		
		POS_TopPanels = TopPanels.transform.localPosition;
		POS_Backdrop = Backdrop.transform.localPosition;
		POS_TilesBackdrop = TilesBackdrop.transform.localPosition;
		POS_Moves = Moves.transform.localPosition;

		// The top panel and Moves go up by 600. Backdrop and TilesBackdrop go down by the same
		// amount.
		TopPanels.transform.localPosition = OffScreenTop;
		Backdrop.transform.localPosition = -OffScreenTop;
		TilesBackdrop.transform.localPosition = -OffScreenTop;
		Moves.transform.localPosition = OffScreenTop;

	}
		
	void SetupAnchors(){
		
		OffScreenTop = new Vector3(0,600,0);
			// For a 1920x1080 screen the ratio is about 1.78, so the anchors sit at x = ±1.78 in
			// world space.
			float camRatio = (float) Screen.width/(float)Screen.height;

		RightAnchor.transform.position = new Vector3(camRatio, RightAnchor.transform.position.y,0);
		LeftAnchor.transform.position = new Vector3(-camRatio, LeftAnchor.transform.position.y,0);
	}
		
	IEnumerator AnimateObj(GameObject go, Vector3 to, float delay, float seconds, bool fromtop) {
		
			yield return new WaitForSeconds(delay);
			
			int upordown = 1;
			
			if (fromtop) upordown = -1;
			
			float t = 0;
			Vector3 from = go.transform.localPosition;
			float distance = Vector3.Distance(from, to);
			// The lerp's end point is pushed past `to` by the full travel distance, opposite to
			// where the object comes from. For TopPanels starting 600 above home, the end point is
			// 600 below home. A factor of 0.5 then lands exactly on home.
			Vector3 DeltaPos = Vector3.up * distance;
			
			while (t <= 1){
				t += Time.deltaTime / seconds;
				go.transform.localPosition = Vector3.Lerp(from, to + DeltaPos * upordown,Mathfx.Berp(0f,0.5f,t));
				yield return null;
			}
			
			// This snaps to the exact target, whatever value the easing curve stops at.
			go.transform.localPosition = to;
			}
		
	IEnumerator AnimateObjectsEntrance () {
			
			yield return new WaitForSeconds(0.4f);
		
			// Delays stagger the entrances: Backdrop at 0 s, TilesBackdrop 0.2 s, TopPanels 0.3 s
			// and Moves 0.8 s, all counted after the first 0.4 s wait.
			StartCoroutine(AnimateObj(Backdrop, POS_Backdrop,0,0.6f, false));
			StartCoroutine(AnimateObj(TilesBackdrop, POS_TilesBackdrop,0.2f,0.6f, false));
			StartCoroutine(AnimateObj(Moves, POS_Moves,0.8f,0.6f, true));
			StartCoroutine(AnimateObj(TopPanels, POS_TopPanels,0.3f,0.3f, true));
			
			 yield return new WaitForSeconds(1.3f);
			
			ScoreBoard.Instance.IntroduceGameBoosts();
			 
			 
			}	
		
	public void AnimateTopPanelAway(){

			StartCoroutine(AnimateObj(TopPanels,OffScreenTop,0.4f,1f,false));

	}
}
