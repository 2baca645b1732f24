/*
 * Shows the gift popup that turns 100 gold into a random locked character. Start picks and
 * instantiates that character, then drops the gift onto the screen. After that, a tap in the lower
 * part of the screen opens the gift: it charges the gold, records the unlock and plays the reveal.
 * Selecting the new character or going back fades to black and reloads the current level.
 */
using UnityEngine;
using System.Collections;

public class CollectionPopup : MonoBehaviour 
{
	[SerializeField] private GameObject Gift;
	[SerializeField] private GameObject NewCharacter;
	[SerializeField] private GameObject Shadow;
	[SerializeField] private GameObject GodStuff;
	[SerializeField] private GameObject TapLabel;
	[SerializeField] private GameObject OpenedGift;
	[SerializeField] private GameObject Blackout;

	[SerializeField] private UIButton SelectButton;
	[SerializeField] private UILabel GoldCount;
	[SerializeField] private UILabel[] CacName;

	[SerializeField] private ParticleSystem[] OpenParticles; 

	/// <summary>
	/// Screen-space area in pixels, measured from the bottom-left, in which a tap opens the gift.
	/// </summary>
	private Rect clickableArea;
	
	/// <summary>
	/// Stays false until the drop-in animation has finished, and goes false again as soon as the
	/// gift opens, so only one tap counts.
	/// </summary>
	private bool clickAvailable;
	private CharacterData _cacData;
	private bool clicked;

	void Start ()
	{
		Setup();
		StartCoroutine(AnimateGiftIn());
	}

	void Update()
	{
		if (clickAvailable) 
		{
			if (Input.GetMouseButtonDown (0)) 
			{
				if (clickableArea.Contains(Input.mousePosition))
				{
					OpenGift ();
				}
			}
		}
	}

	protected void Setup()
	{
		GoldCount.text = GameHub.Instance.UserProfile.Gold.ToString();
		// Covers the full width and the lower 80% of the height, so a tap in the top 20% does not
		// open the gift.
		clickableArea = new Rect(0 , 0, Screen.width, Screen.height * 0.8f);

		GameObject buttonTree = Core.Utils.FindObject(gameObject, "CollectionButtons");
		
		UIButton backButton = Core.Utils.FindComponentUnder<UIButton>(buttonTree, "BackButton");
		if (backButton != null)
		{
			EventDelegate.Set(backButton.onClick, QuitPopup);
		}

		EventDelegate.Set(SelectButton.onClick, SelectNewCharacter);
		
		LoadCharacter();
	}

	private IEnumerator AnimateGiftIn()
	{
		float seconds = 1f;
		float t = 0f;

		Vector3 giftSavedPos = Gift.transform.localPosition;
		// Starting point above the view, keeping the gift's x position.
		Vector3 offscreen = new Vector3(giftSavedPos.x, 750, 0);
		UISprite shadow = Shadow.GetComponent<UISprite>();
		float shadowalpha = shadow.alpha;

		// t grows by the frame time divided by one second, so the drop and squash play out over
		// about one second of curve time.
		while (t <= 1f) 
		{
			t += Time.deltaTime/seconds;

			shadow.alpha = Mathf.Lerp(0, shadowalpha, AnimationCurvesList.Instance.Drop.Evaluate(t));
			Gift.transform.localPosition = Vector3.Lerp(offscreen, giftSavedPos, AnimationCurvesList.Instance.Drop.Evaluate(t));
			Gift.transform.localScale = Vector3.Lerp(Vector3x.SquishyY, Vector3x.SquishyX, AnimationCurvesList.Instance.SquishyScale.Evaluate(t));
			yield return null;
		}

		// Adds a pause before the gift can be tapped.
		yield return new WaitForSeconds(0.8f);
		
		clickAvailable = true;
	}

	private void OpenGift()
	{
		SoundManager.Instance.PlaySfx (SoundManager.Clips.Explosion);
		SoundManager.Instance.PlaySfx (SoundManager.Clips.Complete);
		SoundManager.Instance.PlaySfx (SoundManager.Clips.Woohoo);
		clickAvailable = false;
		UpdateGold();
		UnlockNewCharacter();
		StartCoroutine("AnimateOpenGift");
	}

	private IEnumerator AnimateOpenGift()
	{
		TweenAlpha.Begin(TapLabel, 0.5f, 0f);
		OpenedGift.SetActive (true);
		GodStuff.SetActive (true);

		OpenParticles[0].Emit(50);
		OpenParticles[1].Emit(120);

		TweenAlpha.Begin(Gift, 0.2f, 0f);

		TweenScale.Begin(Shadow, 0.3f, Vector3.one * 0.5f);
		TweenAlpha.Begin(Shadow, 0.3f, 0.4f);

		Character NewCac = NewCharacter.GetComponent<Character>();
		NewCac.OpenEyes(true);
		NewCac.SwitchEyeBrows(false);
		NewCac.OpenMouth(true);
		NewCac.WaveArms();

		// check if new character have a show prop. if show prop dont put it off
		if (!NewCac.Prop.name.Contains("Show")) 
		{
			NewCac.Prop.SetActive(false);
		}

		for (int i = 0; i < CacName.Length; i++) 
		{
			CacName[i].text = _cacData.FriendlyName.ToUpper();
		}


		yield return new WaitForSeconds(2f);
		SelectButton.gameObject.SetActive(true);
	}

	private void UnlockNewCharacter()
	{
		GameHub.Instance.UnlocksManager.AddUnlock(_cacData.ID);
	}

	private void LoadCharacter()
	{
		// This character is fixed when the popup starts, before the gift is opened.
		string id = GameHub.Instance.UnlocksManager.GetRandomLockedCharacter(false);
		_cacData = GameHub.Instance.CharacterDB.GetCharacter(id);
		string prefabName = GameHub.Instance.CharacterDB.GetCharacter(_cacData.ID).MainPrefab;
		
		Transform Nest = NewCharacter.transform.parent;
		// NewCharacter now points to the new instance, which is placed under the parent of the
		// object the field held before.
		NewCharacter = (GameObject)Instantiate(Resources.Load<GameObject>("Prefabs/CACs/" + prefabName));
		
		NewCharacter.transform.parent = Nest;
		NewCharacter.transform.localScale = Vector3.one;
		NewCharacter.transform.localPosition = Vector3.zero;
	}

	private void UpdateGold()
	{
		// Takes 100 gold, the cost CharacterPopup checks before it offers a gift.
		GameHub.Instance.UserProfile.AddGold(-100);
		GoldCount.text = GameHub.Instance.UserProfile.Gold.ToString();
	}

	private void SelectNewCharacter()
	{
		if (!clicked)
		{

			SoundManager.Instance.PlaySfx (SoundManager.Clips.ButtonNormal);
			// Locks out repeated taps while the screen closes.
			clicked = true;
			GameHub.Instance.UserProfile.Character = _cacData.ID;
			GameHub.Instance.UserProfile.Partner = _cacData.PartnersID;

			TweenAlpha.Begin (SelectButton.gameObject, 0.2f, 0f);
			StartCoroutine (CloseScreen ());
		}
	}
	
	private void QuitPopup()
	{
		SoundManager.Instance.PlaySfx(SoundManager.Clips.ButtonNormal);
		StartCoroutine(CloseScreen());
	}

	private IEnumerator CloseScreen()
	{
		float seconds = 0.4f;
		TweenAlpha.Begin(Blackout, seconds, 1f);
		yield return new WaitForSeconds(seconds + 0.15f);
		// Reloads the scene that is currently loaded, so the main screen is rebuilt with the
		// updated profile.
		Application.LoadLevelAsync(Application.loadedLevel);
	}
}
