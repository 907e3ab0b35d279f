using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The screens around play: level failed, single item purchase, the shop, swag menu, redeem codes,
/// Facebook, the debug menu, help and referral tracking.
/// </summary>
public class ShopTests : Play
{
	/// <summary>
	/// Plays the timed level 3 (its movie seen) without a move until the time runs out, and
	/// declines the extra time.
	/// </summary>
	static void FailTimedLevel()
	{
		Start();
		WinLevels(1, 2);
		LevelAndScoreRecordsManager.Instance.RecordMoviePlayed(LevelAndScoreRecordsManager.Instance.GetRecord(3));
		Run("click Intro_Btn_Play", "click Level3", "click PlayScreen_Play", "wait 61");
		Assert.Equal(GameManager.StateIDs.LEVEL_MORE_MOVES_OFFER, State);
		Run("click OutOfTime_Close");
	}

	[Fact]
	public void LevelFailedShowsTheReasonAndRetriesWithALife()
	{
		FailTimedLevel();
		Assert.Equal(GameManager.StateIDs.LEVEL_FAILED, State);
		Assert.Equal("You did not reach the minimum score.", Text("Fail_Message"));
		Assert.Equal("Against the Clock", Text("Fail_Title"));

		Run("click Fail_Retry");
		Assert.Equal(GameManager.StateIDs.LEVEL_INTRO, State);
		Assert.Equal(60f, ScoreManager.Instance.TimeLeft);
	}

	[Fact]
	public void LevelFailedRetryWithNoLivesOffersLivesAndCloseGoesToTheMap()
	{
		FailTimedLevel();
		for (int i = 0; i < 5; i++)
		{
			LifeManager.Instance.DeductOnelife();
		}
		Run("click Fail_Retry");
		Assert.Equal(GameManager.StateIDs.LEVEL_SELECT_OUT_OF_LIVES, State);

		Run("click OutOfLives_Close");
		Assert.Equal(GameManager.StateIDs.LEVEL_SELECT, State);
	}

	/// <summary>
	/// Boots with the given coins and plays level 2 to its first move.
	/// </summary>
	static void PlayLevel2(int coins)
	{
		Start();
		CoinageManager.Instance.Credit(coins);
		WinLevels(1);
		Run("click Intro_Btn_Play", "click Level2", "click PlayScreen_Play");
		Assert.Equal(GameManager.StateIDs.LEVEL_PLAY, State);
	}

	[Fact]
	public void ASuperGummyNotOwnedOpensItsSingleItemShopWhereBuyingAddsFive()
	{
		PlayLevel2(150);
		SuperGummyManager.Instance.AddSuperGummy(Supers.Bomb, -1);
		Run("drop bomb 3 C");
		Assert.Equal(GameManager.StateIDs.LEVEL_SINGLE_ITEM_SHOP, State);
		Assert.Equal("Fat Boy", Text("SingleItem_Title"));

		Run("click SingleItem_Buy");
		Assert.Equal(5, SuperGummyManager.Instance.getCount(Supers.Bomb));
		Assert.Equal(51, CoinageManager.Instance.GetBalance());
		Assert.True(Shown("SingleItem_BuyMore"));

		Run("click SingleItem_Close");
		Assert.Equal(GameManager.StateIDs.LEVEL_PLAY, State);
		Assert.Equal("5", UISuperGummyManager.instance.menuItems.Find(i => i.SuperGummyItemID == Supers.Bomb).CountLabel.text);
	}

	[Fact]
	public void TooFewCoinsInTheSingleItemShopOpensTheShopsCoinsAndCloseGoesBackToPlay()
	{
		PlayLevel2(98);
		SuperGummyManager.Instance.AddSuperGummy(Supers.Bomb, -1);
		Run("drop bomb 3 C", "click SingleItem_Buy");
		Assert.Equal(GameManager.StateIDs.LEVEL_SHOP, State);
		Assert.Equal(UIShopScreen.Views.COINS, UIShopScreen.instance.CurrentView);
		Assert.True(Shown(Assets.CoinPackA + "/Purchase_Button"));
		Assert.Equal(98, CoinageManager.Instance.GetBalance());
		Assert.Equal(0, SuperGummyManager.Instance.getCount(Supers.Bomb));

		Run("click Shop_Close");
		Assert.Equal(GameManager.StateIDs.LEVEL_PLAY, State);
	}

	[Fact]
	public void PackagedSwagIsBoughtInTheSingleItemShopAndDoneDressesTheBoard()
	{
		PlayLevel2(60);
		SwagManager.Instance.PurchaseSwag("Swag.Glasses.Shades");
		Run("click HUD_SwagButton");
		Assert.Equal(GameManager.StateIDs.SWAG_MENU, State);

		Run("click Packaged_Swag.Hat.TopHat");
		Assert.Equal(GameManager.StateIDs.LEVEL_SINGLE_ITEM_SHOP, State);
		Assert.Equal("Top Hat", Text("SingleItem_Title"));
		Run("click SingleItem_Buy");
		Assert.True(SwagManager.Instance.IsOwned("Swag.Hat.TopHat"));
		Assert.Equal(10, CoinageManager.Instance.GetBalance());
		Assert.False(Shown("SingleItem_Buy"));

		Run("click SingleItem_Close");
		Assert.Equal(GameManager.StateIDs.SWAG_MENU, State);
		Run("click SS_Done");
		Assert.Equal(GameManager.StateIDs.LEVEL_PLAY, State);
		foreach (BoardNode node in BoardManager_SM.Instance.BoardNodes)
		{
			Assert.Equal(new[] { Swag.HatDummy, Swag.GlassesDummy }, node.CurrentGummy.CurrentSwag.ConvertAll(s => s.transform.parent.name).OrderBy(n => n.Length).ToArray());
		}
	}

	[Fact]
	public void SwagMenuAddCoinsOpensTheShopsCoinsAndItsCloseReturnsToTheMenu()
	{
		PlayLevel2(0);
		Run("click HUD_SwagButton", "click AddCoins_Btn");
		Assert.Equal(GameManager.StateIDs.LEVEL_SHOP, State);
		Assert.Equal(UIShopScreen.Views.COINS, UIShopScreen.instance.CurrentView);
		Run("click Shop_Close");
		Assert.Equal(GameManager.StateIDs.SWAG_MENU, State);
	}

	[Fact]
	public void TheShopsTabsListSwagSuperGummiesAndPricedCoinPacks()
	{
		Start();
		Run("click ShopButton");
		Assert.Equal(GameManager.StateIDs.MAIN_MENU_SHOP, State);
		Assert.True(Shown("Swag.Hat.TopHat/Purchase_Button"));

		Run("click Shop_Tab_Supers");
		Assert.True(Shown(Supers.Bomb + "/Buy_More_Button"));
		Assert.True(Shown("gummy.pack.sheriffs/Purchase_Button"));
		Assert.False(Shown("Swag.Hat.TopHat/Purchase_Button"));

		Run("click Shop_Tab_Coins");
		Assert.Equal("$0.99", Game.Find(Assets.CoinPackA + "/Cost_Label").GetComponent<UILabel>().text);
		Assert.True(Shown(Assets.CoinPackA + "/NoAds"));

		Run("click Shop_Close");
		Assert.Equal(GameManager.StateIDs.MAIN_MENU, State);
		Run("click Intro_Btn_Play", "click ShopButton");
		Assert.Equal(GameManager.StateIDs.LEVEL_SELECT_SHOP, State);
		Run("key Escape");
		Assert.Equal(GameManager.StateIDs.LEVEL_SELECT, State);
	}

	[Fact]
	public void SwagSuperGummiesAndMultipacksAreBoughtWithCoins()
	{
		Start();
		CoinageManager.Instance.Credit(700);
		Run("click ShopButton", "click Swag.Hat.TopHat/Purchase_Button");
		Assert.True(SwagManager.Instance.IsOwned("Swag.Hat.TopHat"));
		Assert.True(Shown("Swag.Hat.TopHat/Sold_Icon"));

		Run("click Shop_Tab_Supers", "click " + Supers.Bomb + "/Buy_More_Button");
		Assert.Equal(6, SuperGummyManager.Instance.getCount(Supers.Bomb));
		Assert.Equal("6", Game.Find(Supers.Bomb + "/Count").GetComponent<UILabel>().text);

		Run("click gummy.pack.supers/Purchase_Button");
		Assert.Equal(7, SuperGummyManager.Instance.getCount(Supers.Bomb));
		Assert.Equal(2, SuperGummyManager.Instance.getCount(Supers.Ninja));
		Assert.Equal(1, SuperGummyManager.Instance.getCount(Supers.Sheriff));

		Run("click gummy.pack.sheriffs/Purchase_Button");
		Assert.Equal(2, SuperGummyManager.Instance.getCount(Supers.Sheriff));
		Assert.Equal(7, SuperGummyManager.Instance.getCount(Supers.Bomb));
		Assert.Equal(700 - 50 - 99 - 299 - 199, CoinageManager.Instance.GetBalance());
	}

	[Fact]
	public void ACoinPurchaseTheStoreLeavesUnpaidGivesNoCoins()
	{
		Start();
		Run("click ShopButton", "click Shop_Tab_Coins", "click " + Assets.CoinPackA + "/Purchase_Button");
		Assert.Contains("PURCHASE_NOT_PAID", IAPManager.Instance.lastPurchaseError);
		Assert.False(Shown("Shop_Processing"));
		Assert.Equal(0, CoinageManager.Instance.GetBalance());
		Assert.False(AdsManager.instance.adsFree);
		Assert.Equal("0", Text("Shop_Coins"));
	}

	[Fact]
	public void APaidCoinPurchaseCreditsTheCoinsAndTurnsTheAdsFreeToggleOn()
	{
		Start();
		Unibiller.TestPaid = true;
		Run("click ShopButton", "click Shop_Tab_Coins");
		Assert.False(Game.Find("Shop_AdFree").GetComponent<UIToggle>().value);
		Run("click " + Assets.CoinPackB + "/Purchase_Button");
		Assert.Equal(500, CoinageManager.Instance.GetBalance());
		Assert.Equal("500", Text("Shop_Coins"));
		Assert.True(AdsManager.instance.adsFree);
		Assert.True(Game.Find("Shop_AdFree").GetComponent<UIToggle>().value);
		Assert.False(Shown(Assets.CoinPackB + "/NoAds"));
	}

	[Fact]
	public void TooFewCoinsForAPackBuysNothingAndShowsTheCoinPacks()
	{
		Start();
		CoinageManager.Instance.Credit(298);
		Run("click ShopButton", "click Shop_Tab_Supers", "click gummy.pack.supers/Purchase_Button");
		Assert.Equal(298, CoinageManager.Instance.GetBalance());
		Assert.Equal(1, SuperGummyManager.Instance.getCount(Supers.Bomb));
		Assert.Equal(UIShopScreen.Views.COINS, UIShopScreen.instance.CurrentView);
		Assert.True(Shown(Assets.CoinPackA + "/Purchase_Button"));
	}

	/// <summary>
	/// Types a code on the redeem screen, sends it and returns each message the screen shows until
	/// it closes or shows one for good.
	/// </summary>
	static List<string> Redeem(string code)
	{
		Run("click Intro_Btn_Redeem", "type Redeem_Input " + code, "click Redeem_Ok");
		UIRedeptionScreen screen = UIRedeptionScreen.instance;
		List<string> shown = new List<string>();
		Until(delegate
		{
			if (screen.messageGroup.activeInHierarchy && (shown.Count == 0 || shown[shown.Count - 1] != screen.messageLabel.text))
			{
				shown.Add(screen.messageLabel.text);
			}
			return !screen.gameObject.activeSelf || shown.Contains("Invalid Code.");
		});
		return shown;
	}

	[Fact]
	public void ARedeemCodeGrantsItsAwardsAndShowsThemOneByOne()
	{
		Start();
		List<string> shown = Redeem("WELCOME");
		Assert.Equal(new[] { "Award: 250 Coins", "Award: Super Gummy Fat Boy x 2 !", "Award: Ads Free!" }, shown);
		Assert.Equal(250, CoinageManager.Instance.GetBalance());
		Assert.Equal(3, SuperGummyManager.Instance.getCount(Supers.Bomb));
		Assert.True(AdsManager.instance.adsFree);
	}

	[Fact]
	public void ABadRedeemCodeIsInvalidAndGrantsNothing()
	{
		Start();
		Assert.Equal(new[] { "Invalid Code." }, Redeem("COINS501"));
		Assert.Equal(0, CoinageManager.Instance.GetBalance());
	}

	[Fact]
	public void TheRedeemCodeFieldRefusesAllButLettersDigitsAndSpaces()
	{
		Start();
		Run("click Intro_Btn_Redeem", "type Redeem_Input tó-p_hat! 7");
		Assert.Equal("tphat 7", Game.Find("Redeem_Input").GetComponent<UIInput>().value);
	}
}
