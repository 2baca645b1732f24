using UnityEngine;
using System.Collections.Generic;
using Prime31;

/// <summary>
/// The game's front to the Prime31 plugins: Google billing (the gold multipliers and the
/// characters), Google Play games services (leaderboard and achievement) and Vungle ads. The
/// plugins' answers come back through the three listeners that Awake adds to this object.
/// </summary>
public class Prime31Manager : MonoBehaviour
{
	// Placeholders for the store's, the games services' and the ad network's own ids.
	const string BillingPublicKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
	const string VungleAppID = "YOUR_VUNGLE_APP_ID";
	const string LeaderboardID = "YOUR_LEADERBOARD_ID";
	const string AchievementID = "YOUR_ACHIEVEMENT_ID";
	const string Multiplier2xID = "gold_multiplier_2x";
	const string Multiplier4xID = "gold_multiplier_4x";
	const string LocalPlayerName = "YOU";

	public static Prime31Manager Instance { get; private set; }

	/// <summary> The 2x product first, then the 4x one. </summary>
	public string[] GoldMultiplierItemIDS = { Multiplier2xID, Multiplier4xID };

	/// <summary> Every product of the game: the multipliers and each character's. </summary>
	public string[] allItemsIDS;

	/// <summary> The purchases the store reports as owned. </summary>
	public List<GooglePurchase> AndroidPurchases = new List<GooglePurchase>();

	/// <summary> The leaderboard rows: friends' best scores and the local player as "YOU", best first. </summary>
	public List<PlayerStats> playersStats = new List<PlayerStats>();

	/// <summary> An ad is offered every AdsFrequency-th play. </summary>
	public int AdsFrequency = 3;

	/// <summary> The products on sale, as the last inventory query reported them. </summary>
	private List<GoogleSkuInfo> products = new List<GoogleSkuInfo>();

	void Awake()
	{
		Instance = this;
		DontDestroyOnLoad(gameObject);

		allItemsIDS = CollectItemIDs();

		// Their OnEnable subscribes them to the plugins' events.
		gameObject.AddComponent<GoogleIABEventListener>();
		gameObject.AddComponent<GPGSEventListener>();
		gameObject.AddComponent<VungleAndroidEventListener>();

		// Billing answers billingSupported, and the listener then asks for the inventory.
		GoogleIAB.init(BillingPublicKey);
		VungleAndroid.init(VungleAppID);
	}

	string[] CollectItemIDs()
	{
		List<string> ids = new List<string>(GoldMultiplierItemIDS);
		foreach (CharacterData character in GameHub.Instance.CharacterDB.GetAllCharacters())
		{
			if (!string.IsNullOrEmpty(character.itunesID) && !ids.Contains(character.itunesID))
				ids.Add(character.itunesID);
		}
		return ids.ToArray();
	}

	#region STORE
	public void SaveProducts(List<GoogleSkuInfo> skus)
	{
		products = skus != null ? new List<GoogleSkuInfo>(skus) : new List<GoogleSkuInfo>();
	}

	/// <summary> The price of each product, in order, or null when any of them is unknown. </summary>
	public string[] ProductPrices(string[] productIds)
	{
		string[] prices = new string[productIds.Length];
		for (int i = 0; i < productIds.Length; i++)
		{
			string id = productIds[i];
			GoogleSkuInfo sku = products.Find(s => s.productId == id);
			if (sku == null)
				return null;
			prices[i] = sku.price;
		}
		return prices;
	}

	/// <summary> The store sells one at a time, so the quantity is not used. </summary>
	public void PurchaseItem(string productId, int quantity)
	{
		Core.Debug.Log("Purchasing " + productId);
		GoogleIAB.purchaseProduct(productId);
	}

	public void PurchaseCharacter(string characterId)
	{
		CharacterData character = GameHub.Instance.CharacterDB.GetCharacter(characterId);
		if (character == null || string.IsNullOrEmpty(character.itunesID))
		{
			Core.Debug.LogWarning("No product for the character " + characterId);
			PurchasedFailed(0);
			return;
		}
		PurchaseItem(character.itunesID, 1);
	}

	/// <summary>
	/// Delivers a paid purchase: a multiplier raises the profile's GoldMultiplier (never lowers it),
	/// a character is unlocked. The open store or character popup then shows its confirmation.
	/// </summary>
	public void DeliverItemIOS(GooglePurchase purchase)
	{
		if (!AndroidPurchases.Exists(p => p.productId == purchase.productId))
			AndroidPurchases.Add(purchase);

		int multiplier = purchase.productId == Multiplier2xID ? 2 : purchase.productId == Multiplier4xID ? 4 : 0;
		if (multiplier != 0)
		{
			UserProfile profile = GameHub.Instance.UserProfile;
			profile.GoldMultiplier = Mathf.Max(profile.GoldMultiplier, multiplier);
			profile.Save();

			if (StorePopup.Instance != null)
				StorePopup.Instance.TransactionSuccessfull();
			if (MainScreen.Instance != null)
			{
				MainScreen.Instance.UpdateMultiplierStamp();
				MainScreen.Instance.UpdateStoreButtonVisuals();
			}
			return;
		}

		CharacterData character = System.Array.Find(GameHub.Instance.CharacterDB.GetAllCharacters(), c => c.itunesID == purchase.productId);
		if (character == null)
		{
			Core.Debug.LogWarning("Unknown product " + purchase.productId);
			return;
		}
		GameHub.Instance.UnlocksManager.AddUnlock(character.ID);

		CharacterPopup characterPopup = OpenPopup<CharacterPopup>();
		if (characterPopup != null)
			characterPopup.LoadConfirmationPopup();
	}

	/// <summary> Frees the open store or character popup after waitfor seconds. </summary>
	public void PurchasedFailed(int waitfor)
	{
		if (StorePopup.Instance != null)
		{
			StorePopup.Instance.TransactionFailed(waitfor);
			return;
		}
		CharacterPopup characterPopup = OpenPopup<CharacterPopup>();
		if (characterPopup != null)
			characterPopup.TransactionFailed(waitfor);
	}

	/// <summary> Asks the store what is owned and delivers it, once the answer comes. </summary>
	public void RestorePurchases()
	{
		GoogleIABManager.queryInventorySucceededEvent -= DeliverOwnedPurchases;
		GoogleIABManager.queryInventorySucceededEvent += DeliverOwnedPurchases;
		GoogleIAB.queryInventory(allItemsIDS);
	}

	void DeliverOwnedPurchases(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
	{
		GoogleIABManager.queryInventorySucceededEvent -= DeliverOwnedPurchases;
		foreach (GooglePurchase purchase in purchases)
			DeliverItemIOS(purchase);
		Core.Debug.Log("Restored " + purchases.Count + " purchases");
	}
	#endregion

	#region ADS
	public bool IsAdAvailable()
	{
		return VungleAndroid.isVideoAvailable();
	}

	/// <summary> The music goes quiet during the ad; the results popup turns it up again when it pays. </summary>
	public void PlayAd()
	{
		SetMusicVolume(0f);
		VungleAndroid.playAd();
	}

	public void RewardUserAfterAd()
	{
		ResultsPopup resultsPopup = OpenPopup<ResultsPopup>();
		if (resultsPopup != null)
			resultsPopup.PayAdsAway();
		else if (SoundManager.Instance != null)
			SetMusicVolume(SoundManager.Instance.MusicVolume);
	}

	void SetMusicVolume(float volume)
	{
		AudioSource music;
		if (SoundManager.Instance != null && SoundManager.Instance.SourceDictionary.TryGetValue(SoundManager.Sources.Music, out music))
			music.volume = volume;
	}
	#endregion

	#region LEADERBOARDS
	public bool IsLeaderboardAvailable()
	{
		return PlayGameServices.isSignedIn();
	}

	/// <summary> Signs in first; once signed in, shows the board. </summary>
	public void OpenLeaderboards()
	{
		if (!PlayGameServices.isSignedIn())
			PlayGameServices.authenticate();
		else
			PlayGameServices.showLeaderboard(LeaderboardID);
	}

	public void ReportHighScore(int score)
	{
		PlayGameServices.submitScore(LeaderboardID, score);
	}

	/// <summary> A level is done. </summary>
	public void ReportAchievement()
	{
		PlayGameServices.unlockAchievement(AchievementID);
	}

	public void RequestFriendsList()
	{
		PlayGameServices.loadScoresForLeaderboard(LeaderboardID, GPGLeaderboardTimeScope.AllTime, true);
	}

	/// <summary> The friends' scores become the rows; the local player's own row is "YOU". </summary>
	public void LoadFriendScores(List<GPGScore> scores)
	{
		string localPlayerId = PlayGameServices.getLocalPlayerId();
		playersStats.Clear();
		foreach (GPGScore score in scores)
		{
			if (score.playerId != localPlayerId)
				playersStats.Add(new PlayerStats((int)score.value, score.displayName));
		}
		UpdatePlayerListWithLocalPlayer();
	}

	/// <summary> Puts the local player in the rows as "YOU" with the profile's best, and ranks the rows. </summary>
	public void UpdatePlayerListWithLocalPlayer()
	{
		int highScore = GameHub.Instance.UserProfile.HighScore;
		PlayerStats you = playersStats.Find(p => p.playerName == LocalPlayerName);
		if (you == null)
			playersStats.Add(new PlayerStats(highScore, LocalPlayerName));
		else
			you.playerScore = highScore;
		playersStats.Sort((a, b) => b.playerScore.CompareTo(a.playerScore));
	}

	/// <summary> The higher of the leaderboard's score and the local best wins on both sides. </summary>
	public void CheckForScoreDisparity(int storedScore)
	{
		UserProfile profile = GameHub.Instance.UserProfile;
		if (storedScore > profile.HighScore)
		{
			profile.HighScore = storedScore;
			profile.Save();
			UpdatePlayerListWithLocalPlayer();
		}
		else if (profile.HighScore > storedScore)
		{
			ReportHighScore(profile.HighScore);
		}
	}
	#endregion

	/// <summary> The popup of that type open in the main screen's popup nest, or null. </summary>
	static T OpenPopup<T>() where T : Component
	{
		if (MainScreen.Instance == null || MainScreen.Instance.PopupNest == null)
			return null;
		return MainScreen.Instance.PopupNest.gameObject.GetComponentInChildren<T>();
	}
}
