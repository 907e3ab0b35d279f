/*
 * Drives the screens around play through typed Player commands on a freshly booted game, then
 * checks the state machine, on-screen labels and the managers' balances and counts. Most tests
 * begin with Start() and WinLevels to open levels; the helpers FailTimedLevel, PlayLevel2 and
 * Redeem set up shared situations. Purchases are checked as coin arithmetic against starting
 * balances, and steps that wait on the local web service use Until to pump frames. Tests that
 * change the platform, the store's paid flag or the service rely on the base class to restore
 * them.
 */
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
		// Winning levels 1 and 2 opens level 3 on the map; marking its movie as played lets the
		// play screen start the level directly.
		Start();
		WinLevels(1, 2);
		LevelAndScoreRecordsManager.Instance.RecordMoviePlayed(LevelAndScoreRecordsManager.Instance.GetRecord(3));
		// Waiting 61 seconds with no move passes the level's 60-second limit, which is the
		// TimeLeft that a retry restores.
		Run("click Intro_Btn_Play", "click Level3", "click PlayScreen_Play", "wait 61");
		// Running out of time first offers extra time; only closing that offer leads on to the
		// failed screen.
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

	/// <summary>
	/// Five deductions take away the five lives a fresh game starts with, so retrying has none left
	/// to spend.
	/// </summary>
	[Fact]
	public void LevelFailedRetryWithNoLivesOffersLivesOnTheMap()
	{
		FailTimedLevel();
		for (int i = 0; i < 5; i++)
		{
			LifeManager.Instance.DeductOnelife();
		}
		// With no lives left, Retry does not restart the level and instead lands on the map's
		// out-of-lives screen.
		Run("click Fail_Retry");
		Assert.Equal(GameManager.StateIDs.LEVEL_SELECT_OUT_OF_LIVES, State);
		Assert.True(Shown("OutOfLivesScreen"));
	}

	[Fact]
	public void LevelFailedCloseGoesToTheMap()
	{
		FailTimedLevel();
		Run("click Fail_Close");
		Assert.Equal(GameManager.StateIDs.LEVEL_SELECT, State);
		// Leaving for the map destroys the board, so its singleton is gone.
		Assert.True(BoardManager_SM.Instance == null);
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
		// A fresh game holds one Fat Boy, so adding -1 leaves none and the drop must open the
		// single item shop.
		SuperGummyManager.Instance.AddSuperGummy(Supers.Bomb, -1);
		Run("drop bomb 3 C");
		Assert.Equal(GameManager.StateIDs.LEVEL_SINGLE_ITEM_SHOP, State);
		Assert.Equal("Fat Boy", Text("SingleItem_Title"));

		Run("click SingleItem_Buy");
		Assert.Equal(5, SuperGummyManager.Instance.getCount(Supers.Bomb));
		// The pack costs 99 coins: 150 - 99 = 51, and the count goes from 0 to 5.
		Assert.Equal(51, CoinageManager.Instance.GetBalance());
		Assert.True(Shown("SingleItem_BuyMore"));

		Run("click SingleItem_Close");
		Assert.Equal(GameManager.StateIDs.LEVEL_PLAY, State);
		// The HUD button's label must follow the new count once play resumes.
		Assert.Equal("5", UISuperGummyManager.instance.menuItems.Find(i => i.SuperGummyItemID == Supers.Bomb).CountLabel.text);
	}

	[Fact]
	public void TooFewCoinsInTheSingleItemShopOpensTheShopsCoinsAndCloseGoesBackToPlay()
	{
		// 98 is one coin short of the 99 the Fat Boy pack costs, so Buy opens the shop's coin view
		// and changes nothing.
		PlayLevel2(98);
		SuperGummyManager.Instance.AddSuperGummy(Supers.Bomb, -1);
		Run("drop bomb 3 C", "click SingleItem_Buy");
		Assert.Equal(GameManager.StateIDs.LEVEL_SHOP, State);
		Assert.Equal(UIShopScreen.Views.COINS, UIShopScreen.instance.CurrentView);
		Assert.True(Shown(Assets.CoinPackA + "/Purchase_Button"));
		Assert.Equal(98, CoinageManager.Instance.GetBalance());
		Assert.Equal(0, SuperGummyManager.Instance.getCount(Supers.Bomb));

		// Closing the shop returns to play because it was opened from within a level.
		Run("click Shop_Close");
		Assert.Equal(GameManager.StateIDs.LEVEL_PLAY, State);
	}

	[Fact]
	public void PackagedSwagIsBoughtInTheSingleItemShopAndDoneDressesTheBoard()
	{
		PlayLevel2(60);
		// Owning the shades beforehand means both a hat and glasses should end up on every gummy.
		SwagManager.Instance.PurchaseSwag("Swag.Glasses.Shades");
		Run("click HUD_SwagButton");
		Assert.Equal(GameManager.StateIDs.SWAG_MENU, State);

		Run("click Packaged_Swag.Hat.TopHat");
		Assert.Equal(GameManager.StateIDs.LEVEL_SINGLE_ITEM_SHOP, State);
		Assert.Equal("Top Hat", Text("SingleItem_Title"));
		Run("click SingleItem_Buy");
		Assert.True(SwagManager.Instance.IsOwned("Swag.Hat.TopHat"));
		// The top hat costs 50: 60 - 50 = 10.
		Assert.Equal(10, CoinageManager.Instance.GetBalance());
		Assert.False(Shown("SingleItem_Buy"));

		Run("click SingleItem_Close");
		Assert.Equal(GameManager.StateIDs.SWAG_MENU, State);
		Assert.True(Shown("Icon_Swag.Hat.TopHat"));
		Run("click SS_Done");
		Assert.Equal(GameManager.StateIDs.LEVEL_PLAY, State);
		foreach (BoardNode node in BoardManager_SM.Instance.BoardNodes)
		{
			// The attachment names are sorted by length, so the check does not depend on the order
			// in which the swag was attached.
			Assert.Equal(new[] { Swag.HatDummy, Swag.GlassesDummy }, node.CurrentGummy.CurrentSwag.ConvertAll(s => s.transform.parent.name).OrderBy(n => n.Length).ToArray());
		}
	}

	[Fact]
	public void SwagMenuAddCoinsOpensTheShopsCoinsAndItsCloseReturnsToTheMenu()
	{
		// With no coins, the swag menu's coin button is the way into the shop, and closing the
		// shop returns to that menu rather than to play.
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
		// Each tab shows only its own items, so the swag buttons are gone on the super gummies
		// tab.
		Assert.False(Shown("Swag.Hat.TopHat/Purchase_Button"));

		Run("click Shop_Tab_Coins");
		Assert.Equal("$0.99", Game.Find(Assets.CoinPackA + "/Cost_Label").GetComponent<UILabel>().text);
		Assert.True(Shown(Assets.CoinPackA + "/NoAds"));

		Run("click Shop_Close");
		Assert.Equal(GameManager.StateIDs.MAIN_MENU, State);
		// The same shop button opens a different state from the map, and Escape closes it back to
		// the map.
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

		// Buy More adds five to the one Fat Boy a fresh game holds, making 6.
		Run("click Shop_Tab_Supers", "click " + Supers.Bomb + "/Buy_More_Button");
		Assert.Equal(6, SuperGummyManager.Instance.getCount(Supers.Bomb));
		Assert.Equal("6", Game.Find(Supers.Bomb + "/Count").GetComponent<UILabel>().text);

		// The supers pack adds one Fat Boy, two Ninjas and one Sheriff, and the sheriffs pack then
		// adds one more Sheriff.
		Run("click gummy.pack.supers/Purchase_Button");
		Assert.Equal(7, SuperGummyManager.Instance.getCount(Supers.Bomb));
		Assert.Equal(2, SuperGummyManager.Instance.getCount(Supers.Ninja));
		Assert.Equal(1, SuperGummyManager.Instance.getCount(Supers.Sheriff));

		Run("click gummy.pack.sheriffs/Purchase_Button");
		Assert.Equal(2, SuperGummyManager.Instance.getCount(Supers.Sheriff));
		Assert.Equal(7, SuperGummyManager.Instance.getCount(Supers.Bomb));
		// Top hat 50, Fat Boy pack 99, supers pack 299 and sheriffs pack 199 leave 700 - 647 = 53.
		Assert.Equal(700 - 50 - 99 - 299 - 199, CoinageManager.Instance.GetBalance());
	}

	[Fact]
	public void ACoinPurchaseTheStoreLeavesUnpaidGivesNoCoins()
	{
		Start();
		// The base setup leaves the store's paid flag false, so the store reports this purchase as
		// not paid.
		Run("click ShopButton", "click Shop_Tab_Coins", "click " + Assets.CoinPackA + "/Purchase_Button");
		Assert.Contains("PURCHASE_NOT_PAID", IAPManager.Instance.lastPurchaseError);
		// The processing overlay must also clear after a failed purchase.
		Assert.False(Shown("Shop_Processing"));
		Assert.Equal(0, CoinageManager.Instance.GetBalance());
		Assert.False(AdsManager.instance.adsFree);
		Assert.Equal("0", Text("Shop_Coins"));
	}

	[Fact]
	public void APaidCoinPurchaseCreditsTheCoinsAndTurnsTheAdsFreeToggleOn()
	{
		Start();
		// Set before opening the shop so that the store completes the purchase as paid.
		Unibiller.TestPaid = true;
		Run("click ShopButton", "click Shop_Tab_Coins");
		Assert.False(Game.Find("Shop_AdFree").GetComponent<UIToggle>().value);
		Run("click " + Assets.CoinPackB + "/Purchase_Button");
		// Pack B credits 500 coins, and any paid pack turns on ads-free, which hides the pack's
		// no-ads badge.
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
		// 298 is one coin short of the supers pack's 299.
		CoinageManager.Instance.Credit(298);
		Run("click ShopButton", "click Shop_Tab_Supers", "click gummy.pack.supers/Purchase_Button");
		Assert.Equal(298, CoinageManager.Instance.GetBalance());
		// The starting single Fat Boy is unchanged, so nothing was granted.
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
		// Messages are recorded only when the label text changes, so each message appears once
		// however many frames it stays up.
		Until(delegate
		{
			if (screen.messageGroup.activeInHierarchy && (shown.Count == 0 || shown[shown.Count - 1] != screen.messageLabel.text))
			{
				shown.Add(screen.messageLabel.text);
			}
			// Stops when the screen closes after its last award, or on "Invalid Code.", which
			// stays up instead of closing.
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
		// The award of two Fat Boys is added to the one a fresh game holds: 1 + 2 = 3.
		Assert.Equal(3, SuperGummyManager.Instance.getCount(Supers.Bomb));
		Assert.True(AdsManager.instance.adsFree);

		// A second code redeemed in the same session works on its own and grants swag.
		Assert.Equal(new[] { "Award: Swag TopHat!" }, Redeem("TOPHAT"));
		Assert.True(SwagManager.Instance.IsOwned("Swag.Hat.TopHat"));
	}

	[Fact]
	public void ABadRedeemCodeIsInvalidAndGrantsNothing()
	{
		Start();
		Assert.Equal(new[] { "Invalid Code." }, Redeem("COINS501"));
		Assert.Equal(0, CoinageManager.Instance.GetBalance());
	}

	[Fact]
	public void WithTheWebServiceDownACodeFailsAndTheScreenThenSaysSo()
	{
		Start();
		// Stopping the service makes the request fail, which the screen first reports as an
		// invalid code.
		Api.Stop();
		Assert.Equal(new[] { "Invalid Code." }, Redeem("COINS500"));
		// Once a request has failed, reopening the redeem screen shows the service message and
		// hides the input field.
		Run("click Intro_Btn_Redeem");
		Assert.Equal("Service not availalble.", Text("Redeem_Message"));
		Assert.False(Shown("Redeem_Input"));
	}

	[Fact]
	public void TheRedeemCodeFieldRefusesAllButLettersDigitsAndSpaces()
	{
		Start();
		// The accented letter, hyphen, underscore and exclamation mark are dropped, while letters,
		// digits and the space are kept.
		Run("click Intro_Btn_Redeem", "type Redeem_Input tó-p_hat! 7");
		Assert.Equal("tphat 7", Game.Find("Redeem_Input").GetComponent<UIInput>().value);
	}

	[Fact]
	public void FacebookLoginBringsTheMessageBadgeTheMessagesAndFriendPictures()
	{
		Start();
		Assert.Equal("0", Text("MessageCount"));
		bool cancelled = false;
		// Records whether a login cancel fires, so the test can tell a successful login from a
		// cancelled one.
		EventDelegate.Add(FacebookManager.instance.onLoginCanceld, () => cancelled = true);
		GameObject picture = new GameObject("FriendPicture");
		picture.AddComponent<MeshRenderer>().material = new Material((Shader)null);
		// Asks for a friend's picture before login, then destroys the picture object at once;
		// after login no image-updated listener may remain, yet the image is still fetched.
		picture.AddComponent<UIFacebookPicture>().SetFacebookFriendImage("100000000000103");
		Object.Destroy(picture);

		Run("click Intro_Btn_Facebook");
		Assert.True(FacebookManager.instance.IsLoggedIn());
		Assert.False(cancelled);
		Assert.Empty(FacebookManager.instance.onFriendImageUpdated);
		// The badge counts the two messages the graph holds for the player once logged in.
		Assert.Equal("2", Text("MessageCount"));
		Run("click MessageButton");
		Assert.Equal("Alex Gummy: Could you send me a life?\nRobin Jelly: Here is a life for you!\n", Text("Facebook_Messages"));
		Run("click Facebook_Close");
		Assert.False(Shown("FacebookScreen"));

		// Three friend images are fetched, and the requested one is named after the graph's
		// picture URL.
		Assert.Equal(3, FacebookManager.instance.friendsImages.Count);
		Assert.Equal(FB.Graph.PictureUrl, FacebookManager.instance.friendsImages["100000000000103"].name);
	}

	[Fact]
	public void AskingFriendsForLivesLogsInThenSendsEveryFriendARequest()
	{
		Start();
		WinLevels(1);
		// Spending all five lives makes opening level 2 go to the out-of-lives screen, where the
		// ask-friends button is.
		for (int i = 0; i < 5; i++)
		{
			LifeManager.Instance.DeductOnelife();
		}
		Run("click Intro_Btn_Play", "click Level2");
		Assert.Equal(GameManager.StateIDs.LEVEL_SELECT_OUT_OF_LIVES, State);

		Run("click OutOfLives_AskFriends");
		Assert.True(FB.IsLoggedIn);
		// Only requests sent by the player count, and their recipients must match the friend list
		// in the same order, each carrying the life-request data.
		List<FBGraph.Request> sent = FB.Graph.Requests.FindAll(r => r.from == FB.Graph.Me);
		Assert.Equal(FB.Graph.Friends, sent.ConvertAll(r => r.to));
		Assert.All(sent, r => Assert.Equal("requestLife", r.data));
	}

	[Fact]
	public void TheDebugMenuOpensByTheD1ToD4SequenceOrItsButton()
	{
		Start();
		// Pressing D1 to D4 out of order does not open the menu; after a second has passed, the
		// right order does.
		Run("click D2", "click D1", "click D3", "click D4", "wait 1");
		Assert.False(Shown("Debug_Window"));
		Run("click D1", "click D2", "click D3", "click D4");
		Assert.True(Shown("Debug_Window"));

		Run("click Debug_Close");
		Assert.False(Shown("Debug_Window"));
		Run("click Debug_Open");
		Assert.True(Shown("Debug_Window"));
	}

	[Fact]
	public void DebugCoinAndLifeButtonsStayWithinWhatThereIs()
	{
		Start();
		// 1000 + 100 + 1 - 100 = 1001.
		Run("click Debug_Open", "click Debug_AddCoins1000", "click Debug_AddCoins100", "click Debug_AddCoins1", "click Debug_SubCoins100");
		Assert.Equal(1001, CoinageManager.Instance.GetBalance());
		Assert.Equal("1001", Text("Debug_Coins"));
		// Taking away 2002 from 1001 stops at 0 rather than going negative.
		Run("click Debug_SubCoins1000", "click Debug_SubCoins1000", "click Debug_SubCoins1", "click Debug_SubCoins1");
		Assert.Equal(0, CoinageManager.Instance.GetBalance());

		// Five lives, two removed and one added give 4; two more additions stop at the cap of 5.
		Run("click Debug_RemoveLife", "click Debug_RemoveLife", "click Debug_AddLife");
		Assert.Equal(4, LifeManager.Instance.GetLives());
		Run("click Debug_AddLife", "click Debug_AddLife");
		Assert.Equal(5, LifeManager.Instance.GetLives());
	}

	[Fact]
	public void DebugClearsRecordsSwagAndSuperGummiesAndSwitchesAdsFree()
	{
		Start();
		WinLevels(1, 2);
		SwagManager.Instance.PurchaseSwag("Swag.Hat.TopHat");
		Run("click Debug_Open", "click Debug_ClearLevelRecords", "click Debug_ClearPurchasedSwag", "click Debug_ClearSuperGummies");
		// Clearing level records drops the star won on level 2 by WinLevels.
		Assert.Equal(0, LevelAndScoreRecordsManager.Instance.GetRecord(2).StarCount);
		Assert.False(SwagManager.Instance.IsOwned("Swag.Hat.TopHat"));
		Assert.Equal(0, SuperGummyManager.Instance.getCount(Supers.Ninja));

		Run("click Debug_EnableAdsFree");
		Assert.True(AdsManager.instance.adsFree);
		Run("click Debug_DisableAdsFree");
		Assert.False(AdsManager.instance.adsFree);
	}

	[Fact]
	public void DebugUnlockOpensTheLevelsBelowTheSliderOnTheMap()
	{
		Start();
		// The slider position selects the level that the unlock button opens through; at 0.06 its
		// label reads Level 4.
		Run("click Debug_Open", "slide Debug_UnlockSlider 0.06");
		Assert.Equal("Level 4", Text("Debug_UnlockLevel"));
		// Level 5 stays locked, so clicking it leaves the map as it is, while level 4 opens and
		// the levels below it get one star each.
		Run("click Debug_UnlockLevels", "click Debug_Close", "click Intro_Btn_Play", "click Level5");
		Assert.Equal(GameManager.StateIDs.LEVEL_SELECT, State);
		Run("click Level4");
		Assert.Equal(GameManager.StateIDs.LEVEL_SELECTED, State);
		Assert.Equal(1, LevelAndScoreRecordsManager.Instance.GetRecord(3).StarCount);
	}

	[Fact]
	public void DebugLevelCommentsAndTesterNameGoThroughTheWebService()
	{
		Start();
		// Visits level 1 and backs out to the main menu, so the comments opened next are for level
		// 1.
		Run("click Intro_Btn_Play", "click Level1", "click PlayScreen_Close", "click Settings_Btn_Exit");
		Assert.Equal(GameManager.StateIDs.MAIN_MENU, State);
		Run("click Debug_Open", "type Debug_TesterName Robin", "click Debug_ApplyTesterName", "click Debug_OpenComments");
		UIDebugMenu menu = UIDebugMenu.Instance;
		// The comments arrive from the web service over wall time, so frames are pumped until the
		// title shows the level.
		Until(() => menu.commentTitle.text == "Tester Comments for level 1");
		Assert.Empty(menu.commentsTextList.paragraphs);

		Run("type Debug_CommentInput Too easy", "click Debug_AddComment");
		Until(() => menu.commentsTextList.paragraphs.Count == 1);
		// The player's own comment is listed with a colour-tagged "You:" prefix.
		Assert.Equal("[8888FF]You: [FFFFFF]Too easy\n", menu.commentsTextList.paragraphs[0]);
		// Reads the same level's comments straight from the service as another tester, to check
		// that the comment was stored under the name applied.
		string others = new System.Net.Http.HttpClient().GetStringAsync(Api.BaseAddress + "comments?level=1&tester=other").Result;
		Assert.Contains("\"name\":\"Robin\"", others);
		Assert.Equal("Robin", APIManager.instance.GetTesterName());
	}

	[Fact]
	public void TheHelpScreenPagesForwardAndBackAndCloses()
	{
		Start();
		Run("click Intro_Btn_Help");
		Assert.True(Shown("Help_Page1"));
		Assert.False(Shown("Help_Back"));
		// The help screen has three pages; on the last the forward button hides, and on the first
		// the back button is hidden.
		Run("click Help_Forward", "click Help_Forward");
		Assert.True(Shown("Help_Page3"));
		Assert.False(Shown("Help_Page2"));
		Assert.False(Shown("Help_Forward"));
		Run("click Help_Back");
		Assert.True(Shown("Help_Page2"));
		Assert.True(Shown("Help_Forward"));
		Run("click Help_Close");
		Assert.False(Shown("HelpScreen"));
	}

	/// <summary>
	/// On Android the referral debug panel's buttons reach the referral library, and its test
	/// referral comes back through the native callback and the metadata getters, across scenes.
	/// </summary>
	[Fact]
	public void ReferralDebugPanelTracksEventsAndShowsATestReferral()
	{
		// Set before Start so the game boots with the referral panel; Dispose puts the platform
		// back for the next test.
		Application.platform = RuntimePlatform.Android;
		Start();
		Run("click Intro_Btn_Play", "press Signup Event", "press Pay Event", "press Rated Event", "press Test Refferal", "press Get InstallMetadata");
		// The referral library's calls show up in the game's console output, which the base class
		// captures as Log.
		Assert.Contains("Yozio: trackSignUp()", Log);
		Assert.Contains("Yozio: trackPayment(9.99)", Log);
		Assert.Contains("Yozio: trackEvent(Rated, 0)", Log);
		// The panel's received referral and metadata appear only in the game's GUI output, which
		// the show command returns.
		string shown = Game.Run("show");
		Assert.Contains("GUI: callback: __y=1&__ysurl=rm.c.d&campaign=internalTestRefferal", shown);
		Assert.Contains("GUI: install: __y: 1, __ysurl: rm.c.d, campaign: internalTestRefferal", shown);
		Assert.Contains("GUI: as url: __y=1&__ysurl=rm.c.d&campaign=internalTestRefferal", shown);
		Assert.Contains("GUI: as JSON: {\"__y\":\"1\",\"__ysurl\":\"rm.c.d\",\"campaign\":\"internalTestRefferal\"}", shown);
	}

	[Fact]
	public void RestoreReplacesEveryManagersDataWithTheServerRecord()
	{
		Start();
		CoinageManager.Instance.Credit(20);
		WinLevels(3);
		SwagManager.Instance.PurchaseSwag("Swag.Glasses.Shades");
		// Puts a sample saved record in the service's records folder so that Restore has a record
		// to fetch.
		System.IO.File.Copy(System.IO.Path.Combine(ApiServer.SampleRecordsFolder, "0000.json"), System.IO.Path.Combine(Records, "0000.json"));
		Run("click Intro_Btn_Settings", "click Settings_Restore");
		// Restore waits on the service; the mask disappears once the data has been applied.
		Until(() => !Shown("RestoreMask"));

		Assert.Equal(1500, CoinageManager.Instance.GetBalance());
		Assert.Equal(3, LifeManager.Instance.GetLives());
		Assert.Equal(4200, LevelAndScoreRecordsManager.Instance.GetRecord(1).HighestScore);
		// Every manager is overwritten rather than merged: the star won locally on level 3 and the
		// shades bought locally are both gone.
		Assert.Equal(0, LevelAndScoreRecordsManager.Instance.GetRecord(3).StarCount);
		Assert.True(SwagManager.Instance.IsOwned("Swag.Hat.TopHat"));
		Assert.False(SwagManager.Instance.IsOwned("Swag.Glasses.Shades"));
		Assert.Equal(4, SuperGummyManager.Instance.getCount(Supers.Bomb));
		Assert.Equal(0, SuperGummyManager.Instance.getCount(Supers.Cyborg));
	}
}
