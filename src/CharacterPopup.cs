/*
 * Drives the character-selection popup: it wires its buttons in Setup, shows the characters in a
 * CharacterScrollPanel starting at the profile's current character, and moves a selected index
 * left and right through that list. Selecting writes the character and its partner to the user
 * profile and rebuilds the main-screen characters. Buying shows a blackout and hands the purchase
 * to Prime31Manager; the blackout is then cleared by TransactionFailed, or the screen is replaced
 * through LoadConfirmationPopup. A shared clicked flag makes the quit, select, buy and gift
 * actions run once until something clears it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Prime31;
using Core;

public class CharacterPopup : PopupHelper
{
	[SerializeField] private UILabel GoldCountLabel;
	[SerializeField] private GameObject Blackout;
	[SerializeField] private UILabel GoldNextPrizeLabel;
	[SerializeField] private UIButton OpenGiftButton;
	[SerializeField] private GameObject CollectionBG;
	[SerializeField] private UILabel[] PriceLabel;
	
	private UISprite rightButton;
	private UISprite leftButton;
	private CharacterScrollPanel _characterScrollPanel;
	/// <summary>
	/// Index into the full CharacterDB list, kept in step with the item the scroll panel shows.
	/// </summary>
	private int _selectedCharacterIndex;
	private GameObject _BackButton;
	/// <summary>
	/// Set by QuitScreen, BuyCharacter and BuyGift so that later clicks are ignored; only
	/// TransactionFailedCoroutine sets it back to false.
	/// </summary>
	private bool clicked;
	private int totalCacs;
	/// <summary>
	/// White with alpha 0.1, so a disabled arrow stays faintly visible.
	/// </summary>
	private Color disabledColor = new Color(1, 1, 1, 0.1f);
	private BoxCollider buttonColliderLeft;
	private BoxCollider buttonColliderRight;
	public float AnimSpeed = 0.1f;

	void Start()
	{
		Setup();
		// Runs after Setup because _BackButton is only found there; the back button's parent is
		// passed along with the popup object.
		StartCoroutine(AnimatePopUp(true,gameObject,_BackButton.transform.parent.gameObject,true));
		
		UpdatePriceLabel();
		ScreenState.Instance.CurrentScreenState = ScreenState.CurrentScreen.Characters;
	}
	
	void OnDisable()
	{
		ScreenState.Instance.CurrentScreenState = ScreenState.CurrentScreen.Main;
	}

	protected void Setup()
	{
		var btnPanel = Utils.FindObject(gameObject, "Buttons");

		leftButton = Utils.FindComponentUnder<UISprite>(btnPanel, "LeftArrow"); 
		buttonColliderLeft = leftButton.gameObject.GetComponent<BoxCollider>();

		rightButton = Utils.FindComponentUnder<UISprite>(btnPanel, "RightArrow"); 
		buttonColliderRight = rightButton.gameObject.GetComponent<BoxCollider>();

		_BackButton = Utils.FindObject(btnPanel, "BackButton");
		UIButton backButton = _BackButton.GetComponent<UIButton>();
		if (backButton != null)
		{
			EventDelegate.Set(backButton.onClick, QuitScreen);
		}

		UIButton selectButton = Utils.FindComponentUnder<UIButton>(btnPanel, "SelectButton");
		if (selectButton != null)
		{
			EventDelegate.Set(selectButton.onClick, SelectCharacter);
		}

		UIButton buyButton = Utils.FindComponentUnder<UIButton>(btnPanel, "BuyButton");
		if (buyButton != null)
		{
			EventDelegate.Set(buyButton.onClick, BuyCharacter);
		}

		EventDelegate.Set(OpenGiftButton.onClick, BuyGift);

		_characterScrollPanel = Utils.FindComponentUnder<CharacterScrollPanel>(gameObject, "CharacterScrollPanel");
		if (_characterScrollPanel != null)
		{
			CharacterData[] characters = GameHub.Instance.CharacterDB.GetAllCharacters();
			// FindIndex returns -1 when the profile's character is not in the list, and the next
			// line clamps that to 0 so the panel opens on the first character.
			_selectedCharacterIndex = System.Array.FindIndex(characters, datum => datum.ID == GameHub.Instance.UserProfile.Character);
			_selectedCharacterIndex = Mathf.Max(_selectedCharacterIndex, 0);
			_characterScrollPanel.Init(characters, _selectedCharacterIndex);
		}

		GoldCountLabel.text = GameHub.Instance.UserProfile.Gold.ToString();

		// Used by UpdateButtons to detect the last two indices.
		totalCacs = GameHub.Instance.CharacterDB.GetAllCharacters().Length;

		UpdateButtons();
		UpdateGoldCountDown();


	}

	private void UpdatePriceLabel()
	{
		CharacterData[] characters = GameHub.Instance.CharacterDB.GetAllCharacters();
		if (characters != null && characters.Length > 0)
		{
			// Only the last character's store ID is priced, and that one price is shown on every
			// price label.
			CharacterData lastCharacter = characters[characters.Length - 1];
			string[] productsToRequest = new string[]
			{
				lastCharacter.itunesID,
			}; 
			
			string[] prices = Prime31Manager.Instance.ProductPrices(productsToRequest);
			// If no prices come back, the labels keep their current text.
			if (prices != null && prices.Length > 0)
			{
				for (int i = 0; i < PriceLabel.Length; i++)
				{
					PriceLabel[i].text = prices[0];
				}
			}
		}
	}

	public void OnLeftClicked()
	{
		if (!clicked)
		{
			// The index only moves if the panel reports the target as valid; the arrows are
			// refreshed either way.
			if (_characterScrollPanel.IsInRange(_selectedCharacterIndex - 1))
			{
				SoundManager.Instance.PlaySfx(SoundManager.Clips.ButtonTiny);
				_selectedCharacterIndex--;
				_characterScrollPanel.UpdateItemsSlots(_selectedCharacterIndex, AnimSpeed);
			}
			UpdateButtons();
		}
	}

	public void OnRightClicked()
	{
		if (!clicked)
		{
			if (_characterScrollPanel.IsInRange(_selectedCharacterIndex + 1))
			{
				SoundManager.Instance.PlaySfx(SoundManager.Clips.ButtonTiny);

				_selectedCharacterIndex++;
				_characterScrollPanel.UpdateItemsSlots(_selectedCharacterIndex, AnimSpeed);
			}
			UpdateButtons();
		}
	}

	public void QuitScreen()
	{
		if (!clicked)
		{
			SoundManager.Instance.PlaySfx(SoundManager.Clips.ButtonNormal, true);

			clicked = true;
			MainScreen.Instance.LoadCharactersScreen(false);
			StartCoroutine(AnimatePopUp(false, gameObject, _BackButton.transform.parent.gameObject, true));
		}
	}

	private void SelectCharacter()
	{
		if (!clicked)
		{

			SoundManager.Instance.PlaySfx(SoundManager.Clips.ButtonNormal, true);
			// update the userprofile to the selected character
			string characterID = _characterScrollPanel.GetIdBySelectedIndex(_selectedCharacterIndex);
			// This path does not set clicked itself; QuitScreen, called at the end, sets it.
			GameHub.Instance.UserProfile.Character = characterID;
			GameHub.Instance.UserProfile.Partner = GameHub.Instance.CharacterDB.GetCharacter(characterID).PartnersID;

			Destroy (MainScreen.Instance.Hero);
			Destroy (MainScreen.Instance.Villain);
			MainScreen.Instance.CreateCharacters(true);
			QuitScreen();

		}
	}

	private void BuyCharacter()
	{
		if (!clicked)
		{
			SoundManager.Instance.PlaySfx(SoundManager.Clips.ButtonNormal, true);

			clicked = true;
			// The blackout stays up while the purchase runs and is faded out again by
			// TransactionFailed.
			TweenAlpha.Begin(Blackout, 0.3f, 1f);
			string characterID = _characterScrollPanel.GetIdBySelectedIndex(_selectedCharacterIndex);
			Prime31Manager.Instance.PurchaseCharacter(characterID);
		}
	}

	private void BuyGift()
	{
		if (!clicked)
		{
			SoundManager.Instance.PlaySfx(SoundManager.Clips.ButtonNormal, true);

			clicked = true;
			LoadCollectionScreen();
		}
	}

	/// <summary>
	/// Optional delay in seconds before the blackout fades out and input is unlocked.
	/// </summary>
	public void TransactionFailed(float waitfor = 0)
	{
		StartCoroutine(TransactionFailedCoroutine(waitfor));
	}
	
	private IEnumerator TransactionFailedCoroutine(float waitfor)
	{
		yield return new WaitForSeconds(waitfor);
		TweenAlpha.Begin(Blackout, 0.3f, 0f);
		// Waits out the 0.3 s fade so the buttons stay locked until the blackout is gone.
		yield return new WaitForSeconds(0.3f);
		clicked = false;
	}

	public void LoadConfirmationPopup()
	{
		GameObject confirmationPopup = LoadPopupPrefabAndReturnIt("ConfirmationPopup", transform.parent);
		ConfirmationPopup confirmationPopupClass = confirmationPopup.GetComponent<ConfirmationPopup>();
		confirmationPopupClass.ConfirmationType = ConfirmationPopup.ConfirmationTypes.CharacterUnlocked;
		// Uses the index at the time of the call, which is the character that BuyCharacter sent
		// for purchase.
		confirmationPopupClass.PurchasedCharacterID = _characterScrollPanel.GetIdBySelectedIndex(_selectedCharacterIndex);
		// Delay of 0.5 s before destroying this screen.
		Invoke("DestroyScreen", 0.5f);
	}

	private void DestroyScreen()
	{
		Destroy(gameObject);
	}

	private void UpdateGoldCountDown()
	{
		bool allCharactersUnlocked = GameHub.Instance.UnlocksManager.IsCharactersCompleted();
		
		int goldAmmount = GameHub.Instance.UserProfile.Gold;
		// The threshold of 100 matches the 100 gold that CollectionPopup takes when a gift is
		// opened. With 30 gold the label reads "70 TO GO".
		if (goldAmmount < 100) 
		{
			if (!allCharactersUnlocked) 
			{
				GoldNextPrizeLabel.gameObject.SetActive(true);
			}
			GoldNextPrizeLabel.text = (100 - goldAmmount).ToString() + " TO GO";
		} else {
			if (!allCharactersUnlocked) 
			{
				// The gift button is only shown while locked characters remain; the countdown
				// label is hidden either way.
				OpenGiftButton.gameObject.SetActive(true);
			}
			GoldNextPrizeLabel.gameObject.SetActive (false);
		}
	}

	private void LoadCollectionScreen()
	{
		TweenAlpha.Begin(CollectionBG, 0.3f, 1f);
		_characterScrollPanel.gameObject.SetActive(false);
		LoadPopupPrefab("CollectionPopup", transform.parent);
	}

	private void UpdateButtons()
	{
		// With 5 characters, index 0 disables the left arrow, index 1 enables it, index 3 enables
		// the right arrow, and index 4 disables it.
		if (_selectedCharacterIndex == 0)
		{
			ToggleButton (true, false);
		}
		else if (_selectedCharacterIndex == 1)
		{
			ToggleButton (true,  true);
		}
		else if (_selectedCharacterIndex == (totalCacs - 2))
		{
			ToggleButton(false, true);
		}
		else if (_selectedCharacterIndex == (totalCacs - 1))
		{
			ToggleButton(false, false);

		}
	}

	/// <summary>
	/// left chooses the arrow, and state sets both its tint and whether its collider takes clicks.
	/// </summary>
	private void ToggleButton(bool left,bool state)
	{
		UISprite sprite = left ? leftButton : rightButton;
		BoxCollider box = left ? buttonColliderLeft : buttonColliderRight;
		sprite.color = state ? Color.white : disabledColor;
		box.enabled = state;
	}
}
