/*
 * Shows a praise or message banner that slides in from its scene position, holds, then floats up
 * while it fades. One instance registers itself as the static Instance in Awake. Start records the
 * object's starting position as the off-screen point and GameManager's ShuffleMeetupLocation as
 * the centre. Both ShowFeedbackText overloads are coroutines that use these two points. The int
 * overload picks a random phrase list and a phrase by level and plays a sound. The string overload
 * shows the given text in red and then restores the colour.
 */
using UnityEngine;
using System.Collections;
using Core;

public class FeedbackText : MonoBehaviour {
	
	[SerializeField]
	UILabel FeedbackLabel;
	[SerializeField]
	UILabel FeedbackLabelShadow;
	[SerializeField]
	AnimationCurve ScaleCurve;
	Vector3 OffScreenPos;
	Vector3 CenterScreenPos;
	
	public static FeedbackText Instance { get; private set; }
	
	/// <summary>
	/// Each list holds seven phrases ordered from mild to strongest. Index 6 is the top level.
	/// </summary>
	string[] FeedbackList1 = new string[]{"Bravo!","Juicy!","Muy Bueno!!","Magnifique!!","Exquisite!!!","FANTASTIC!!!","EXTRAORDINARY!!!!"};
	string[] FeedbackList2 = new string[]{"Ace!","Admirable!","Praiseworthy!!","Barbaric!!","FORMIDABLE!!!","MARVELOUS!!!","LEGENDARY!!!!"};
	string[] FeedbackList3 = new string[]{"Dope!","Legit!","Glorious!!","Nooice!!","BRILLIANT!!!","STELLAR!!!","DAAAAYYUM!!!!"};
	string[] FeedbackList4 = new string[]{"Noice!","Sublime!","Astounding!!","Magnificent!!","IMPECCABLE!!!","STUPENDOUS!!!","MAGISTERIAL!!!!"};
	
	void Awake(){
		Instance = this;		
	}
	
	void Start () {
		OffScreenPos = gameObject.transform.position;
		CenterScreenPos = GameManager.Instance.ShuffleMeetupLocation.position;
		// The label stays invisible until one of the coroutines fades it in.
		FeedbackLabel.alpha = 0;
	}
	
	public IEnumerator ShowFeedbackText (int contentLevel ) {
		
		// Random.value splits the four lists into quarter ranges. For example, 0.6 selects
		// FeedbackList3.
		float random = Random.value;

		string[] FeedbackList;

		if(random < 0.25f) FeedbackList = FeedbackList1;
		else if(random < 0.5f) FeedbackList = FeedbackList2;
		else if (random < 0.75f) FeedbackList = FeedbackList3;
		else FeedbackList = FeedbackList4;

		// Levels past the end are clamped, so contentLevel 9 becomes 6 and shows the last phrase.
		if (contentLevel >= FeedbackList.Length) contentLevel = FeedbackList.Length-1;

		FeedbackLabel.text = FeedbackList[contentLevel];
		FeedbackLabelShadow.text = FeedbackLabel.text;
		
		float seconds = 0.5f;
		float t = 0;
		
		// This is the entry phase: a quintic ease-out slide from OffScreenPos to the centre over
		// 0.5 seconds, with scale and alpha eased at the same time.
		while (t <= 1){
			t += Time.deltaTime / seconds;
			gameObject.transform.position = Vector3.Lerp(OffScreenPos, CenterScreenPos, Mathfxx.Easing.EaseOut(t,Mathfxx.EasingType.Quintic));
			gameObject.transform.localScale = Vector3.Lerp(Vector3x.SquishyY, Vector3x.SquishyX, ScaleCurve.Evaluate(t));
			FeedbackLabel.alpha = Mathfxx.Easing.EaseOut(t,Mathfxx.EasingType.Quadratic);
			yield return null;
		}

		// The clamped level chooses the sound: levels 0 to 2 play Yes, and 3 or more play Yay.
		if (contentLevel < 3 )
			SoundManager.Instance.PlaySfx(SoundManager.Clips.Yes,true,SoundManager.Sources.SFX);
		else
			SoundManager.Instance.PlaySfx(SoundManager.Clips.Yay,true,SoundManager.Sources.SFX);
		

		yield return new WaitForSeconds(0.6f);
		
		// The exit reuses seconds, so it also takes 0.5 seconds. Alpha uses EaseIn of 1-t, so it
		// falls from full towards zero.
		t = 0;
		while (t <= 1){
			t += Time.deltaTime / seconds;	
			gameObject.transform.position = Vector3.Lerp(CenterScreenPos, CenterScreenPos+ Vector3.up*0.4f, Mathfxx.Easing.EaseIn(t,Mathfxx.EasingType.Quadratic));	
			FeedbackLabel.alpha = Mathfxx.Easing.EaseIn(1-t,Mathfxx.EasingType.Quadratic);
			yield return null;
		}
		
		// Alpha is forced to zero because the last frame may have evaluated with t above 1.
		FeedbackLabel.alpha = 0;
	}

	public IEnumerator ShowFeedbackText (string msg ) {

		// The colour is saved so that the red tint does not carry over into later level banners.
		Color savedColor = FeedbackLabel.color;

		FeedbackLabel.text = msg;
		FeedbackLabelShadow.text = msg;
		// The RGB value is (1, 98/255, 98/255), a light red.
		FeedbackLabel.color = new Color(255f/255f, 98f/255f, 98f/255f);

		float seconds = 0.5f;
		float t = 0;
		
		while (t <= 1){
			t += Time.deltaTime / seconds;
			gameObject.transform.position = Vector3.Lerp(OffScreenPos, CenterScreenPos, Mathfxx.Easing.EaseOut(t,Mathfxx.EasingType.Quintic));
			gameObject.transform.localScale = Vector3.Lerp(Vector3x.SquishyY, Vector3x.SquishyX, ScaleCurve.Evaluate(t));
			FeedbackLabel.alpha = Mathfxx.Easing.EaseOut(t,Mathfxx.EasingType.Quadratic);
			yield return null;
		}


		// Message banners hold 0.8 seconds, longer than the 0.6 seconds used for level banners.
		yield return new WaitForSeconds(0.8f);
		
		t = 0;
		while (t <= 1){
			t += Time.deltaTime / seconds;	
			gameObject.transform.position = Vector3.Lerp(CenterScreenPos, CenterScreenPos+ Vector3.up*0.4f, Mathfxx.Easing.EaseIn(t,Mathfxx.EasingType.Quadratic));	
			FeedbackLabel.alpha = Mathfxx.Easing.EaseIn(1-t,Mathfxx.EasingType.Quadratic);
			yield return null;
		}
		
		FeedbackLabel.alpha = 0;
		FeedbackLabel.color = savedColor;
	}
}
