using UnityEngine;
using Prime31;
using Xunit;

public class StoreAndCharactersTests
{
	[Fact]
	public void TheStoreOffersTheNextMultiplierAndAnUnpaidPurchaseFails()
	{
		Game.Start(9);
		Assert.True(GameObject.Find("StoreButton/Notification") != null);
		string store = Game.Run("tap StoreButton", "wait 2", "show");
		Assert.Contains("Labels2x/PriceLabel: $0.99", store);
		Assert.Null(GameObject.Find("StoreButton/Notification"));

		Assert.Contains("MessageBox/MessageLabel: Unable to connect. Please try again later.", Game.Run("tap BuyButton", "wait 0.5", "show"));
		Assert.Equal(1, GameHub.Instance.UserProfile.GoldMultiplier);
		Assert.Contains("popups: none", Game.Run("wait 1", "tap TopBar/BackButton", "wait 1", "show"));
	}

	[Fact]
	public void AtFourTimesTheStoreCannotBeOpenedAndClosesItself()
	{
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt("GoldMultiplier", 4);
		Host.Boot(7, false);
		Game.Run("wait 3", "tap StoreButton", "wait 1");
		Assert.Contains("popups: none", Game.Run("show"));
		MainScreen.Instance.LoadStoreScreen(true);
		Assert.Contains("popups: none", Game.Run("wait 2", "show"));
	}

	[Fact]
	public void TheCarouselStepsLockedAndUnlockedStopsAtItsEndsAndSelects()
	{
		Game.Start();
		GameHub.Instance.UnlocksManager.AddUnlock("CAC_002_BrideLady");
		Assert.Contains("CacNameLabel: ARRANGED MARRIAGE", Game.Run("tap CharactersButton", "wait 2", "show"));
		Assert.Contains("CacNameLabel: ARRANGED MARRIAGE", Game.Run("tap LeftArrow", "wait 0.5", "show"));
		Assert.Contains("InfoLabel: LOCKED", Game.Run("tap RightArrow", "wait 0.5", "show"));
		Game.Run("tap Buttons/BuyButton", "wait 1");
		Assert.False(GameHub.Instance.UnlocksManager.IsUnlocked("CAC_001_GroomBoy"));

		Assert.Contains("CacNameLabel: PILOT JANE", Game.Run("hold RightArrow 1", "show"));
		Assert.Contains("CacNameLabel: PILOT JANE", Game.Run("tap RightArrow", "wait 0.5", "show"));
		Game.Run("tap LeftArrow", "tap LeftArrow", "tap LeftArrow", "tap LeftArrow", "wait 0.5");
		string screen = Game.Run("show");
		Assert.Contains("CacNameLabel: BRIDE LADY", screen);
		Assert.Contains("InfoLabel: UNLOCKED", screen);
		Game.Run("tap Buttons/SelectButton", "wait 2");
		Assert.Equal("CAC_002_BrideLady", GameHub.Instance.UserProfile.Character);
		Assert.Equal("CAC_001_GroomBoy", GameHub.Instance.UserProfile.Partner);
		Assert.Equal("CAC_002_BrideLady(Clone)", GameObject.Find("HeroScaler").GetComponentInChildren<Character>().name);
	}

	[Fact]
	public void TheGiftTakesAHundredGoldForTheOneLockedCharacterAndReloadsWithIt()
	{
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt("Gold", 130);
		PlayerPrefs.SetString("Unlocks", "random,CAC_001_GroomBoy,CAC_002_BrideLady,CAC_003_FarmerMan,CAC_004_BakerLady,CAC_006_PilotGirl");
		Host.Boot(7, false);
		Game.Run("wait 3", "tap CharactersButton", "wait 2", "tap OpenGiftButton", "wait 3", "touch", "wait 3");
		Assert.Equal(30, GameHub.Instance.UserProfile.Gold);
		Assert.True(GameHub.Instance.UnlocksManager.IsCharactersCompleted());
		Assert.Contains("OpenedGift/CacName: SAILOR SAM", Game.Run("show"));

		Assert.Contains("screen: home", Game.Run("tap CollectionPopup/SelectButton", "wait 2", "show"));
		Assert.Equal("CAC_005_SailorBoy", GameHub.Instance.UserProfile.Character);
		Assert.Equal("CAC_005_SailorBoy(Clone)", GameObject.Find("HeroScaler").GetComponentInChildren<Character>().name);
	}

	[Fact]
	public void APaidPurchaseDeliversTheMultiplierOrTheCharacter()
	{
		Game.Start();
		GoogleIAB.PayNextPurchase();
		Assert.Contains("popups: ConfirmationPopup", Game.Run("tap StoreButton", "wait 2", "tap BuyButton", "wait 1.5", "show"));
		Assert.Equal(2, GameHub.Instance.UserProfile.GoldMultiplier);
		Assert.True(GameObject.Find("MultiplierStamp") != null);
		Game.Run("tap CollectButton", "wait 3");

		GoogleIAB.PayNextPurchase();
		string screen = Game.Run("tap CharactersButton", "wait 2", "tap RightArrow", "wait 0.5", "tap Buttons/BuyButton", "wait 1.5", "show");
		Assert.Contains("CharacterUnlocked/CharacterName: Groom Boy", screen);
		Assert.True(GameHub.Instance.UnlocksManager.IsUnlocked("CAC_001_GroomBoy"));
		Game.Run("tap CollectButton", "wait 3");
		Assert.Equal("CAC_001_GroomBoy", GameHub.Instance.UserProfile.Character);
	}
}
