/*
 * Shows the result popup after a purchase. It shows a 2x or 4x multiplier or an unlocked
 * character, chosen by ConfirmationType. For an unlocked character, the button relabelled SELECT
 * makes that character current and rebuilds the main-screen characters. Otherwise it bursts coins
 * and closes. Closing animates the popup out, fades the blackout, and destroys the object about
 * 2.5 s later.
 */
using UnityEngine;
using System.Collections;

public class ConfirmationPopup : PopupHelper 
{
	[SerializeField] private GameObject AnimatorNode;
	[SerializeField] private GameObject Multiplier2x;
	[SerializeField] private GameObject Multiplier4x;
	[SerializeField] private GameObject CharacterNest;
	[SerializeField] private GameObject Blackout;
	[SerializeField] private UILabel CharacterName;
	[SerializeField] private UIButton CollectButton;
	[SerializeField] private UILabel[] CollectButtonLabels;
	[SerializeField] private ParticleSystem CoinsParticles;

	/// <summary>
	/// Set by the code that creates the popup right after instantiating it, so the value is in
	/// place when Start calls SwitchContent.
	/// </summary>
	[HideInInspector] public ConfirmationTypes ConfirmationType;
	[HideInInspector] public string PurchasedCharacterID;

	private bool clicked;

	void Start()
	{
		SoundManager.Instance.PlaySfx(SoundManager.Clips.Complete, true);
		Setup();
	}

	private void Setup()
	{
		EventDelegate.Set(CollectButton.onClick, CollectOnPress);
		SwitchContent();
		StartCoroutine(AnimatePopUp(true, AnimatorNode, null ,true));
	}

	private void CollectOnPress()
	{
		if (!clicked)
		{
			SoundManager.Instance.PlaySfx(SoundManager.Clips.Complete, true);
			if (ConfirmationType == ConfirmationTypes.CharacterUnlocked) 
			{
				// SelectUnlockedCharacter closes the popup through Quit, so both branches end in
				// Quit.
				SelectUnlockedCharacter();
			} else {
				CoinsParticles.Emit(100);
				Quit();
			}
		}
	}

	private void Quit()
	{
		if (!clicked)
		{
			SoundManager.Instance.PlaySfx(SoundManager.Clips.ButtonNormal, true);
			// Set before the close animations start so that repeated presses do nothing.
			clicked = true;
			MainScreen.Instance.LoadCharactersScreen(false);
			StartCoroutine(AnimatePopUp(false, AnimatorNode, null ,false));
			StartCoroutine(AnimateRemainingsOut());
		}
	}

	private void SwitchContent()
	{
		switch (ConfirmationType) 
		{
		case ConfirmationTypes.Multiplier2x:
			Multiplier2x.SetActive(true);
			break;

		case ConfirmationTypes.Multiplier4x:
			Multiplier4x.SetActive(true);
			break;

		case ConfirmationTypes.CharacterUnlocked:
			for (int i = 0; i < CollectButtonLabels.Length; i++) 
			{
				CollectButtonLabels[i].text = "SELECT";
			}
			// The nest's parent is turned on so the character created inside it can be seen.
			CharacterNest.transform.parent.gameObject.SetActive(true);
			CreateUnlockedCharacter();
			break;
		}
	}

	private IEnumerator AnimateRemainingsOut()
	{
		yield return new WaitForSeconds(0.5f);
		TweenAlpha.Begin(Blackout, 0.4f, 0f);
		// Waits for the out animations to finish before destroying the popup.
		yield return new WaitForSeconds(2f);
		Destroy(gameObject);
	}

	private void CreateUnlockedCharacter()
	{
		string prefabName = GameHub.Instance.CharacterDB.GetCharacter(PurchasedCharacterID).MainPrefab;
		
		GameObject cac = (GameObject)Instantiate(Resources.Load<GameObject>("Prefabs/CACs/" + prefabName));
		cac.transform.parent = CharacterNest.transform;
		cac.transform.localScale = Vector3.one;
		cac.transform.localPosition = Vector3.zero;
		
		Character character = cac.GetComponent<Character>();
		character.OpenEyes(true);
		character.SwitchEyeBrows(false);
		character.OpenMouth(true);
		character.WaveArms();
		
		// check if new character have a show prop. if show prop dont put it off
		if (!character.Prop.name.Contains("Show")) 
		{
			character.Prop.SetActive(false);
		}
		
		CharacterName.text = GameHub.Instance.CharacterDB.GetCharacter(PurchasedCharacterID).FriendlyName;
	}

	private void SelectUnlockedCharacter()
	{
		if (!clicked)
		{
			string characterID = PurchasedCharacterID;
			GameHub.Instance.UserProfile.Character = characterID;
			GameHub.Instance.UserProfile.Partner = GameHub.Instance.CharacterDB.GetCharacter(characterID).PartnersID;

			Destroy (MainScreen.Instance.Hero);
			Destroy (MainScreen.Instance.Villain);
			MainScreen.Instance.CreateCharacters(true);
			Quit();
		}
	}
	
	public enum ConfirmationTypes
	{
		/// <summary>
		/// Matches no case in SwitchContent, so no extra content is shown.
		/// </summary>
		Empty,
		Multiplier2x,
		Multiplier4x,
		CharacterUnlocked
	}
}
