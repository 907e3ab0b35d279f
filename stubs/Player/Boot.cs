// The start: the boot scene - the persistent GameManager object with its states and managers, and the singletons the game reaches by instance.
using System.Collections.Generic;
using UnityEngine;

public static class Boot
{
	/// <summary>Where APIManager sends its requests (the Player's ApiServer).</summary>
	public static string ApiBaseURL = string.Empty;

	/// <summary>
	/// Builds the boot scene, as Unity loads scene 0 at start. GameManager.Start (on the first
	/// frame) enters INIT.
	/// </summary>
	public static void Build()
	{
		Kit.Scene(BuildObjects);
	}

	static void BuildObjects()
	{
		GameObject go = Kit.Go("GameManager");

		// Persistent data managers, on the GameManager object itself.
		go.AddComponent<CoinageManager>();
		go.AddComponent<LevelAndScoreRecordsManager>().LevelsList = Assets.Levels;
		go.AddComponent<LifeManager>();

		// Every state GameManager.Awake fetches with GetComponent, with its inspector values.
		go.AddComponent<InitState>();
		go.AddComponent<MainMenuLoadState>().MainMenuLevelName = Scenes.MainMenu;
		MainMenuState mainMenu = go.AddComponent<MainMenuState>();
		mainMenu.ButtonPlayName = Scenes.PlayButton;
		mainMenu.ButtonConfigName = Scenes.SettingsButton;
		mainMenu.musicClipName = "GL_Main_Theme_01_mus";
		go.AddComponent<LevelSelectLoadState>().LevelSelectLevelName = Scenes.LevelSelect;
		go.AddComponent<LevelSelectIdleState>().musicClipName = "GL_Level_Select_01_mus";
		go.AddComponent<LevelSelectedState>();
		go.AddComponent<MovieLoadState>();
		go.AddComponent<MoviePlayState>();
		go.AddComponent<LevelLoadBaseState>();
		go.AddComponent<LevelLoadBoardState>();
		go.AddComponent<LevelInitState>();
		go.AddComponent<LevelPlayState>().musicClipName = "GL_Level_Theme_01_mus";
		go.AddComponent<SwagMenuLoadState>().SwagMenuSceneName = Scenes.Swag;
		go.AddComponent<SwagMenuState>();
		go.AddComponent<LevelSelectShopState>();
		go.AddComponent<MainMenuShopState>();
		go.AddComponent<LevelPassedState>().musicClipName = "GL_Level_Pass_01_mus";
		go.AddComponent<LevelFailedState>().musicClipName = "GL_Level_Fail_01_mus";
		go.AddComponent<LevelSingleItemPurchaseState>();
		go.AddComponent<LevelShopScreenState>();
		go.AddComponent<LevelIntroState>();
		go.AddComponent<LevelSelectOutOfLivesState>();
		go.AddComponent<EmptyState>();
		go.AddComponent<LevelMoreMovesOfferState>();
		GameManager manager = go.AddComponent<GameManager>();

		// The load frame is a child, so hiding it leaves the GameManager running and it persists
		// with it.
		GameObject frame = Kit.Go("FullScreenLoadFrame", go);
		manager.FullScreenLoadFrame = frame.AddComponent<UIFullScreenLoadFrame>();
		manager.FullScreenLoadFrame.tipsLabel = Kit.Label(frame, "Tips_Label");
		manager.FullScreenLoadFrame.tipsList = new List<string>
		{
			"Match four in a row to make a striped gummy.",
			"Match five in a row to make a super clear gummy.",
			"Drop a super gummy from the bottom of the screen onto the board.",
		};

		// The singletons, children of the persistent object so they survive scene loads.
		Kit.Go("AudioManager", go).AddComponent<AudioManager>();
		Kit.Go("AchievementManager", go).AddComponent<AchievementManager>();
		Kit.Go("SocialManager", go).AddComponent<SocialManager>();
		FacebookManager facebook = Kit.Go("FacebookManager", go).AddComponent<FacebookManager>();
		facebook.noTexture = new Texture2D(1, 1);
		IAPManager iap = Kit.Go("IAPManager", go).AddComponent<IAPManager>();
		// The store lists the same products, priced, as Unibill's inventory configures them.
		Unibiller.Inventory.Clear();
		foreach (CoinPack pack in Assets.CoinPacks.CoinPacks)
		{
			IAPManager.IAPProduct product = new IAPManager.IAPProduct();
			product.id = pack.id;
			product.name = pack.packName;
			product.description = pack.description;
			iap.Products.Add(product);
			string price = "$" + (pack.coins / 100f - 0.01f).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
			Unibiller.Inventory.Add(new PurchasableItem(pack.id, pack.packName, pack.description, price));
		}
		Kit.Go("APIManager", go).AddComponent<APIManager>().baseURL = ApiBaseURL;
		Kit.Go("AdsManager", go).AddComponent<AdsManager>();
		Kit.Go("SuperGummyManager", go).AddComponent<SuperGummyManager>().superGummyList = Assets.SuperGummies;
		Kit.Go("SwagManager", go).AddComponent<SwagManager>().swagObjectList = Assets.SwagList;
		Kit.Go("UniRate", go).AddComponent<UniRate>();

		// Named as the native side's UnitySendMessage target; it keeps itself across loads, and the
		// referral debug panel with it. On Android the referral library's stand-in answers the plugin.
		GameObject yozio = Kit.Go("YozioStrap");
		yozio.AddComponent<YozioStrap>();
		yozio.AddComponent<YozioDebug>();
		AndroidJavaClass.Registered[YozioAndroid.ClassName] = new YozioAndroid().Call;
	}
}
