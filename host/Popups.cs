// The popup prefabs that the game loads from "Prefabs/UI/Popups/<Name>" (PopupHelper.LoadPopupPrefab,
// MainScreen.LoadPopupPrefab), built from blank placeholders. Each builder makes the children that the
// popup's code looks up by name, switches on or off, or shares between several fields, sets those fields,
// then adds the popup component, whose remaining references Blanks.Fill makes as blank children.
using UnityEngine;

static class Popups
{
	public static void Register()
	{
		Runtime.RegisterPrefab("Prefabs/UI/Popups/PausePopup", () => BuildPausePopup());
		Runtime.RegisterPrefab("Prefabs/UI/Popups/SettingsPopup", () => BuildSettingsPopup());
		Runtime.RegisterPrefab("Prefabs/UI/Popups/StorePopup", () => BuildStorePopup());
		Runtime.RegisterPrefab("Prefabs/UI/Popups/CharacterPopup", () => BuildCharacterPopup());
		Runtime.RegisterPrefab("Prefabs/UI/Popups/CollectionPopup", () => BuildCollectionPopup());
		Runtime.RegisterPrefab("Prefabs/UI/Popups/ConfirmationPopup", () => BuildConfirmationPopup());
		Runtime.RegisterPrefab("Prefabs/UI/Popups/ResultsPopup", () => BuildResultsPopup());
		Runtime.RegisterPrefab("Prefabs/UI/Popups/TutorialScreen", () => BuildTutorialScreen());
	}

	/// <summary>A sprite with the given alpha (blackouts and highlights start see-through).</summary>
	static UISprite Sprite(GameObject parent, string name, float alpha = 1f, bool active = true)
	{
		UISprite sprite = Blanks.Add<UISprite>(parent, name, active);
		sprite.alpha = alpha;
		return sprite;
	}

	static UILabel Label(GameObject parent, string name, string text, bool active)
	{
		UILabel label = Blanks.Label(parent, name, text);
		label.gameObject.SetActive(active);
		return label;
	}

	/// <summary>PausePopup.cs: the whole popup slides in; quitting asks twice.</summary>
	static GameObject BuildPausePopup()
	{
		GameObject root = Blanks.Child(null, "PausePopup");
		UIButton resume = Blanks.Button(root, "ResumeButton");
		UIButton quit = Blanks.Button(root, "QuitButton");
		UIButton reallyQuit = Blanks.Button(root, "ReallyQuitButton");
		reallyQuit.gameObject.SetActive(false);
		GameObject blackout = Sprite(root, "Blackout", 0f).gameObject;

		PausePopup popup = root.AddComponent<PausePopup>();
		Blanks.Set(popup, "ResumeButton", resume);
		Blanks.Set(popup, "QuitButon", quit);
		Blanks.Set(popup, "ReallyQuitButton", reallyQuit);
		Blanks.Set(popup, "Blackout", blackout);
		Blanks.Fill(popup);
		return root;
	}

	/// <summary>SettingsPopup.cs and ToggleSoundButton.cs: the back button fades with its TopBar.</summary>
	static GameObject BuildSettingsPopup()
	{
		GameObject root = Blanks.Child(null, "SettingsPopup");
		GameObject animatorNode = Blanks.Child(root, "AnimatorNode");
		SoundToggle(animatorNode, "MusicButton", ToggleSoundButton.SoundType.Music, "MUSIC");
		SoundToggle(animatorNode, "SoundButton", ToggleSoundButton.SoundType.SFX, "SOUND");
		UIButton restore = Blanks.Button(animatorNode, "RestoreButton");
		UIButton review = Blanks.Button(animatorNode, "ReviewButton");
		UILabel restoreFeedback = Label(animatorNode, "RestoreFeedback", "PURCHASES RESTORED", false);
		GameObject topBar = Blanks.Child(root, "TopBar");
		UIButton back = Blanks.Button(topBar, "BackButton");

		SettingsPopup popup = root.AddComponent<SettingsPopup>();
		Blanks.Set(popup, "AnimatorNode", animatorNode);
		Blanks.Set(popup, "BackButton", back);
		Blanks.Set(popup, "RestoreButton", restore);
		Blanks.Set(popup, "ReviewButton", review);
		popup.RestoreFeedback = restoreFeedback;
		Blanks.Fill(popup);
		return root;
	}

	/// <summary>A toggle pressed by the finger, with the "On" and "Off" children that it shows in turn.</summary>
	static void SoundToggle(GameObject parent, string name, ToggleSoundButton.SoundType type, string caption)
	{
		GameObject go = Blanks.Child(parent, name);
		go.AddComponent<BoxCollider>();
		Blanks.Label(go, "On", caption + " ON");
		Blanks.Label(go, "Off", caption + " OFF");
		ToggleSoundButton toggle = go.AddComponent<ToggleSoundButton>();
		toggle.buttonType = type;
		Blanks.Fill(toggle);
	}

	/// <summary>StorePopup.cs: the 2x or the 4x offer, each with its price label.</summary>
	static GameObject BuildStorePopup()
	{
		GameObject root = Blanks.Child(null, "StorePopup");
		GameObject animatorNode = Blanks.Child(root, "AnimatorNode");
		GameObject labels2x = Blanks.Child(animatorNode, "Labels2x", false);
		Blanks.Label(labels2x, "OfferLabel", "2X COINS");
		UILabel price2x = Blanks.Label(labels2x, "PriceLabel");
		GameObject labels4x = Blanks.Child(animatorNode, "Labels4x", false);
		Blanks.Label(labels4x, "OfferLabel", "4X COINS");
		UILabel price4x = Blanks.Label(labels4x, "PriceLabel");
		UIButton buy = Blanks.Button(animatorNode, "BuyButton");
		GameObject topBar = Blanks.Child(root, "TopBar");
		UIButton back = Blanks.Button(topBar, "BackButton");
		GameObject blackout = Sprite(root, "Blackout", 0f).gameObject;

		StorePopup popup = root.AddComponent<StorePopup>();
		Blanks.Set(popup, "AnimatorNode", animatorNode);
		Blanks.Set(popup, "Labels2x", labels2x);
		Blanks.Set(popup, "Labels4x", labels4x);
		Blanks.Set(popup, "Blackout", blackout);
		Blanks.Set(popup, "BuyButton", buy);
		Blanks.Set(popup, "BackButton", back);
		Blanks.Set(popup, "PriceLabel", new UILabel[] { price2x, price4x });
		Blanks.Fill(popup);
		return root;
	}

	/// <summary>
	/// CharacterPopup.cs:53-82 (the "Buttons" tree), CharacterScrollPanel.cs:38-47 (pivots and item
	/// container) and ScrollButton.cs (the arrows call back into this popup).
	/// </summary>
	static GameObject BuildCharacterPopup()
	{
		GameObject root = Blanks.Child(null, "CharacterPopup");
		// The arrows point at the popup, so it exists first; its own blanks are filled last.
		CharacterPopup popup = root.AddComponent<CharacterPopup>();

		GameObject collectionBG = Sprite(root, "CollectionBG", 0f).gameObject;
		UILabel goldNextPrize = Label(root, "GoldNextPrizeLabel", "", false);

		GameObject buttons = Blanks.Child(root, "Buttons");
		Arrow(buttons, "LeftArrow", false, popup);
		Arrow(buttons, "RightArrow", true, popup);
		Blanks.Button(buttons, "BackButton");
		UIButton select = Blanks.Button(buttons, "SelectButton");
		UIButton buy = Blanks.Button(buttons, "BuyButton");
		UILabel price = Blanks.Label(buy.gameObject, "PriceLabel");
		UIButton openGift = Blanks.Button(buttons, "OpenGiftButton");
		openGift.gameObject.SetActive(false);

		// The carousel item prefab: an object of its own, outside the popup, that AddItem instantiates.
		GameObject item = Blanks.Child(null, "CharacterItem");
		Blanks.Add<CharacterSelectItem>(item);

		GameObject panelObject = Blanks.Child(root, "CharacterScrollPanel");
		Blanks.Child(panelObject, "SelectedPivot").transform.localPosition = new Vector3(0f, 0f, 0f);
		Blanks.Child(panelObject, "LeftPivot").transform.localPosition = new Vector3(-200f, 0f, 0f);
		Blanks.Child(panelObject, "RightPivot").transform.localPosition = new Vector3(200f, 0f, 0f);
		Blanks.Child(panelObject, "CharacterItemsContainer");
		UILabel collected = Blanks.Label(panelObject, "CollectedTotalLabel");
		GameObject pedestal = Sprite(panelObject, "pedestal").gameObject;
		CharacterScrollPanel panel = panelObject.AddComponent<CharacterScrollPanel>();
		panel.CharacterItemPrefab = item;
		Blanks.Set(panel, "CollectedTotalLabel", new UILabel[] { collected });
		Blanks.Set(panel, "pedestal", pedestal);
		Blanks.Set(panel, "selectButton", select.gameObject);
		Blanks.Set(panel, "buyButton", buy.gameObject);
		Blanks.Fill(panel);

		GameObject blackout = Sprite(root, "Blackout", 0f).gameObject;

		Blanks.Set(popup, "Blackout", blackout);
		Blanks.Set(popup, "GoldNextPrizeLabel", goldNextPrize);
		Blanks.Set(popup, "OpenGiftButton", openGift);
		Blanks.Set(popup, "CollectionBG", collectionBG);
		Blanks.Set(popup, "PriceLabel", new UILabel[] { price });
		Blanks.Fill(popup);
		return root;
	}

	/// <summary>A carousel arrow: the sprite it tints, the collider it disables, the ScrollButton that steps.</summary>
	static void Arrow(GameObject parent, string name, bool right, CharacterPopup popup)
	{
		GameObject go = Blanks.Child(parent, name);
		go.AddComponent<UISprite>();
		go.AddComponent<BoxCollider>();
		ScrollButton scroll = go.AddComponent<ScrollButton>();
		Blanks.Set(scroll, "RightButton", right);
		Blanks.Set(scroll, "CacPopup", popup);
		Blanks.Fill(scroll);
	}

	/// <summary>CollectionPopup.cs: the gift that drops in and opens on a tap in the lower screen.</summary>
	static GameObject BuildCollectionPopup()
	{
		GameObject root = Blanks.Child(null, "CollectionPopup");
		GameObject godStuff = Blanks.Child(root, "GodStuff", false);
		GameObject shadow = Sprite(root, "Shadow").gameObject;
		GameObject gift = Sprite(root, "Gift").gameObject;
		GameObject nest = Blanks.Child(root, "CharacterNest");
		// A placeholder: LoadCharacter puts the new character beside it, under its parent.
		GameObject newCharacter = Blanks.Child(nest, "NewCharacter");
		GameObject openedGift = Blanks.Child(root, "OpenedGift", false);
		UILabel cacName = Blanks.Label(openedGift, "CacName");
		GameObject tapLabel = Blanks.Label(root, "TapLabel", "TAP TO OPEN").gameObject;
		ParticleSystem particles0 = Blanks.Add<ParticleSystem>(root, "OpenParticles0");
		ParticleSystem particles1 = Blanks.Add<ParticleSystem>(root, "OpenParticles1");
		UIButton select = Blanks.Button(root, "SelectButton");
		select.gameObject.SetActive(false);
		GameObject buttons = Blanks.Child(root, "CollectionButtons");
		Blanks.Button(buttons, "BackButton");
		GameObject blackout = Sprite(root, "Blackout", 0f).gameObject;

		CollectionPopup popup = root.AddComponent<CollectionPopup>();
		Blanks.Set(popup, "Gift", gift);
		Blanks.Set(popup, "NewCharacter", newCharacter);
		Blanks.Set(popup, "Shadow", shadow);
		Blanks.Set(popup, "GodStuff", godStuff);
		Blanks.Set(popup, "TapLabel", tapLabel);
		Blanks.Set(popup, "OpenedGift", openedGift);
		Blanks.Set(popup, "Blackout", blackout);
		Blanks.Set(popup, "SelectButton", select);
		Blanks.Set(popup, "CacName", new UILabel[] { cacName });
		Blanks.Set(popup, "OpenParticles", new ParticleSystem[] { particles0, particles1 });
		Blanks.Fill(popup);
		return root;
	}

	/// <summary>ConfirmationPopup.cs: a bought multiplier or an unlocked character, and COLLECT.</summary>
	static GameObject BuildConfirmationPopup()
	{
		GameObject root = Blanks.Child(null, "ConfirmationPopup");
		// A dim backdrop that AnimateRemainingsOut fades away when the popup closes.
		GameObject blackout = Sprite(root, "Blackout", 0.9f).gameObject;
		GameObject animatorNode = Blanks.Child(root, "AnimatorNode");
		GameObject multiplier2x = Blanks.Child(animatorNode, "Multiplier2x", false);
		Blanks.Label(multiplier2x, "Label", "2X COINS");
		GameObject multiplier4x = Blanks.Child(animatorNode, "Multiplier4x", false);
		Blanks.Label(multiplier4x, "Label", "4X COINS");
		GameObject unlocked = Blanks.Child(animatorNode, "CharacterUnlocked", false);
		GameObject nest = Blanks.Child(unlocked, "CharacterNest");
		UILabel characterName = Blanks.Label(unlocked, "CharacterName");
		UIButton collect = Blanks.Button(animatorNode, "CollectButton");
		UILabel collectLabel = Blanks.Label(collect.gameObject, "Label", "COLLECT");

		ConfirmationPopup popup = root.AddComponent<ConfirmationPopup>();
		Blanks.Set(popup, "AnimatorNode", animatorNode);
		Blanks.Set(popup, "Multiplier2x", multiplier2x);
		Blanks.Set(popup, "Multiplier4x", multiplier4x);
		Blanks.Set(popup, "CharacterNest", nest);
		Blanks.Set(popup, "Blackout", blackout);
		Blanks.Set(popup, "CharacterName", characterName);
		Blanks.Set(popup, "CollectButton", collect);
		Blanks.Set(popup, "CollectButtonLabels", new UILabel[] { collectLabel });
		Blanks.Fill(popup);
		return root;
	}

	/// <summary>
	/// ResultsPopup.cs:159-173: the buttons under "ResultsButtons". InterpolateObj picks each piece's
	/// motion from its name, which is the field's, as Fill gives it.
	/// </summary>
	static GameObject BuildResultsPopup()
	{
		GameObject root = Blanks.Child(null, "ResultsPopup");

		UILabel rewardTitle = Blanks.Label(root, "RewardTitleLabel", "REWARD");
		UILabel goldNextPrize = Label(root, "GoldNextPrizeLabel", "", false);
		UISprite newBestStamp = Sprite(root, "NewBestStamp", 0f);
		UISprite newBestStampGlow = Sprite(root, "NewBestStampGlow", 0f);
		GameObject riceParticles = Blanks.Child(root, "RiceParticles", false);

		GameObject buttons = Blanks.Child(root, "ResultsButtons");
		GameObject divorce = Blanks.Button(buttons, "DivorceButton").gameObject;
		GameObject adsButtons = Blanks.Child(buttons, "AdsButtons");
		Blanks.Button(adsButtons, "EarnButton");
		Blanks.Button(adsButtons, "NoThanksButton");
		Blanks.Button(buttons, "LeaderboardsButton");

		UISprite earnMsgBox = Sprite(root, "EarnMsgBox", 0f, false);
		UILabel earnedCoins = Blanks.Label(earnMsgBox.gameObject, "EarnedCoinsAmount");
		GameObject earnMsgBoxFX = Blanks.Child(root, "EarnMsgBoxFX", false);
		GameObject blackout = Sprite(root, "Blackout", 0f).gameObject;

		ResultsPopup popup = root.AddComponent<ResultsPopup>();
		Blanks.Set(popup, "DivorceButton", divorce);
		Blanks.Set(popup, "AdsButtons", adsButtons);
		Blanks.Set(popup, "Blackout", blackout);
		Blanks.Set(popup, "RewardTitleLabel", rewardTitle);
		Blanks.Set(popup, "GoldNextPrizeLabel", goldNextPrize);
		Blanks.Set(popup, "NewBestStamp", newBestStamp);
		Blanks.Set(popup, "NewBestStampGlow", newBestStampGlow);
		Blanks.Set(popup, "RiceParticles", riceParticles);
		Blanks.Set(popup, "EarnMsgBox", earnMsgBox);
		Blanks.Set(popup, "EarnedCoinsAmount", earnedCoins);
		Blanks.Set(popup, "EarnMsgBoxFX", earnMsgBoxFX);
		Blanks.Fill(popup);
		return root;
	}

	/// <summary>TutorialScreen.cs: the speech bubble, pointers and highlight over the fixed board.</summary>
	static GameObject BuildTutorialScreen()
	{
		GameObject root = Blanks.Child(null, "TutorialScreen");
		GameObject animatorNode = Blanks.Child(root, "AnimatorNode");
		GameObject gradient = Sprite(animatorNode, "GradientBG").gameObject;
		GameObject cacNest = Blanks.Child(animatorNode, "CacNest");
		GameObject bubble = Blanks.Child(animatorNode, "SpeechBubble");
		UILabel tutorialLabel = Blanks.Label(bubble, "TutorialLabel");
		UISprite highlighter = Sprite(animatorNode, "Highlighter", 0f);
		GameObject arrow = Sprite(animatorNode, "Arrow", 1f, false).gameObject;
		GameObject arrowSwipe = Sprite(animatorNode, "ArrowSwipe", 1f, false).gameObject;
		GameObject movesPosition = Blanks.Child(animatorNode, "MovesPosition");
		// Over the moves counter, which Frontend places at 0, 330 on the same screen.
		movesPosition.transform.localPosition = new Vector3(0, 330, 0);
		GameObject clickObject = Blanks.Child(animatorNode, "ClickCollider", false);
		clickObject.AddComponent<BoxCollider>();
		TutorialButton click = Blanks.Add<TutorialButton>(clickObject);

		TutorialScreen tutorial = root.AddComponent<TutorialScreen>();
		// The fixed board, tile index r*6+c, row 0 at the bottom (the rows below go from row 0 up to row 5);
		// 0/1 coins, 2/3 diamonds (a tap flips 0<->1 and 2<->3), 4 an extra-move tile, used here only as a
		// divider because it never groups. At the start no three equal tiles touch.
		// Step 1, tap tile 34 (row 5, col 4): 0 -> 1 joins 35 and 29: three value-1 coins, 6 toward the MINE.
		// Step 2, tap tile 31 (row 5, col 1): 3 -> 2 joins 30 and 32: three diamonds, all in the top row.
		// Step 3, drag tiles 26 and 25 (row 4, cols 2 and 1): both 0 -> 1 and join 19 and 20: four or more
		//   value-1 coins, 10 or more toward the MINE, whose first tile, 19, stays as the special tile.
		// The tutorial's refills complete no group (its bad luck is 100), and what falls after step 3 makes
		// none either, so the steps' tiles stay where the lessons point.
		Blanks.Set(tutorial, "FixedBoardTiles", new int[]
		{
			3, 0, 3, 2, 0, 2,	// row 0: tiles 0-5
			0, 2, 1, 3, 1, 0,	// row 1: tiles 6-11
			1, 3, 2, 0, 3, 2,	// row 2: tiles 12-17
			0, 1, 1, 3, 4, 0,	// row 3: tiles 18-23
			3, 0, 0, 2, 4, 1,	// row 4: tiles 24-29
			2, 3, 2, 4, 0, 1,	// row 5: tiles 30-35
		});
		Blanks.Set(tutorial, "AnimatorNode", animatorNode);
		Blanks.Set(tutorial, "CacNest", cacNest);
		Blanks.Set(tutorial, "SpeechBubble", bubble);
		Blanks.Set(tutorial, "Arrow", arrow);
		Blanks.Set(tutorial, "ArrowSwipe", arrowSwipe);
		Blanks.Set(tutorial, "GradientBG", gradient);
		Blanks.Set(tutorial, "ClickCollider", click);
		Blanks.Set(tutorial, "MovesPosition", movesPosition.transform);
		Blanks.Set(tutorial, "Highlighter", highlighter);
		Blanks.Set(tutorial, "TutorialLabel", tutorialLabel);
		Blanks.Fill(tutorial);
		return root;
	}
}
