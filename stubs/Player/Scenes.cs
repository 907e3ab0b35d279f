// The start: a builder per scene the game loads - only the objects the code finds by name or through a field, with the game's components and blank art.
using System.Collections.Generic;
using UnityEngine;

public static class Scenes
{
	public const string MainMenu = "MainMenu";
	public const string LevelSelect = "LevelSelect";
	public const string LevelBase = "LevelBase";
	public const string Swag = "AdativeSwagScreen";
	public const string Movie = "Movie1";

	public const string PlayButton = "Intro_Btn_Play";
	public const string SettingsButton = "Intro_Btn_Settings";

	/// <summary>
	/// Registers every scene under the name the game loads it by.
	/// </summary>
	public static void RegisterAll()
	{
		// Unity's Application has no RegisterScene, and a scene there loads from a file listed in
		// the build settings; here each scene name maps to a delegate that runs a builder through
		// Kit.Scene.
		Application.RegisterScene(MainMenu, delegate { Kit.Scene(BuildMainMenu); });
		Application.RegisterScene(LevelSelect, delegate { Kit.Scene(BuildLevelSelect); });
		Application.RegisterScene(LevelBase, delegate { Kit.Scene(BuildLevelBase); });
		Application.RegisterScene(Swag, delegate { Kit.Scene(BuildSwag); });
		Application.RegisterScene(Movie, delegate { Kit.Scene(BuildMovie); });
	}

	// ------------------------------------------------------------------ main menu

	static void BuildMainMenu()
	{
		GameObject ui = Kit.Go("MainMenu");
		Kit.Button(ui, PlayButton);
		Kit.Button(ui, "ShopButton");
		Kit.Button(ui, "Intro_Btn_Facebook");
		Kit.Button(ui, "Intro_Btn_Rate");
		MessageButton(ui);
		CoinsCounter(ui);

		GameObject prompt = Kit.Go("RestorePrompt", ui);
		UIMessagePrompt restore = prompt.AddComponent<UIMessagePrompt>();
		restore.title = Kit.Label(prompt, "RestorePrompt_Title");
		restore.message = Kit.Label(prompt, "RestorePrompt_Message");
		restore.okButton = Kit.Button(prompt, "RestorePrompt_Ok");
		restore.cancelButton = Kit.Button(prompt, "RestorePrompt_Cancel");
		Kit.Go("RestoreMask", ui);

		// The settings window opens from a button wired in the inspector, as nothing in the
		// game's code shows it.
		GameObject settings = Kit.Go("Settings_Main", ui);
		UISettingsWindow window = settings.AddComponent<UISettingsWindow>();
		window.soundEnabledToggle = Kit.Toggle(settings, "Settings_Sound");
		window.musicEnabledToggle = Kit.Toggle(settings, "Settings_Music");
		window.facebookDisconnectToggle = Kit.Toggle(settings, "Settings_Facebook");
		window.closeButton = Kit.Button(settings, "Settings_Close");
		window.privacyPolicyButton = Kit.Button(settings, "Settings_Privacy");
		window.termsOfServiceButton = Kit.Button(settings, "Settings_Terms");
		window.gameCenterConnectedButton = Kit.Button(settings, "Settings_GameCenter_Disconnect");
		window.gameCenterDisconnectedButton = Kit.Button(settings, "Settings_GameCenter_Connect");
		window.googlePlayConnectedButton = Kit.Button(settings, "Settings_GooglePlay_Disconnect");
		window.googlePlayDisconnectedButton = Kit.Button(settings, "Settings_GooglePlay_Connect");
		window.restoreGameDataButton = Kit.Button(settings, "Settings_Restore");
		EventDelegate.Add(Kit.Button(ui, SettingsButton).onClick, window.Show);

		RedeemScreen(ui);
		HelpScreen(ui);
		DebugMenu(ui);
		Shop(ui);
		FacebookScreen(ui);
	}

	static void MessageButton(GameObject parent)
	{
		UIMeshButton button = Kit.Button(parent, "MessageButton");
		Kit.Label(button.gameObject, "MessageCount").gameObject.AddComponent<UIFacebookMessageCount>();
	}

	static void CoinsCounter(GameObject parent)
	{
		UIAddCoinsCounter counter = Kit.Go("CoinsCounter", parent).AddComponent<UIAddCoinsCounter>();
		counter.CoinsLabel = Kit.Label(counter.gameObject, "Coins_Label");
	}

	/// <summary>
	/// The redeem code screen, active at load (its Start wires it and hides it), opened by a button.
	/// </summary>
	static void RedeemScreen(GameObject parent)
	{
		GameObject go = Kit.Go("RedeemScreen", parent);
		UIRedeptionScreen screen = go.AddComponent<UIRedeptionScreen>();
		screen.closeButton = Kit.Button(go, "Redeem_Close");
		screen.inputGroup = Kit.Go("Redeem_InputGroup", go);
		screen.input = Kit.Input(screen.inputGroup, "Redeem_Input");
		screen.okButton = Kit.Button(screen.inputGroup, "Redeem_Ok");
		screen.cancelButton = Kit.Button(screen.inputGroup, "Redeem_Cancel");
		screen.messageGroup = Kit.Go("Redeem_MessageGroup", go);
		screen.messageLabel = Kit.Label(screen.messageGroup, "Redeem_Message");
		screen.messageAnimate = Kit.DefaultClip(screen.messageLabel.gameObject, "Redeem_Message_Anim", 1f);
		screen.messageAnimationLength = 1f;
		EventDelegate.Add(Kit.Button(parent, "Intro_Btn_Redeem").onClick, screen.Show);
	}

	/// <summary>
	/// The help screen, active at load (its Start wires it and hides it), opened by a button.
	/// </summary>
	static void HelpScreen(GameObject parent)
	{
		GameObject go = Kit.Go("HelpScreen", parent);
		UIHelpScreen help = go.AddComponent<UIHelpScreen>();
		help.close = Kit.Button(go, "Help_Close");
		help.forward = Kit.Button(go, "Help_Forward");
		help.back = Kit.Button(go, "Help_Back");
		for (int i = 1; i <= 3; i++)
		{
			help.pages.Add(Kit.Go("Help_Page" + i, go));
		}
		EventDelegate.Add(Kit.Button(parent, "Intro_Btn_Help").onClick, help.Show);
	}

	/// <summary>
	/// The tester menu and its hidden D1..D6 pads; its buttons call the menu's public methods, as
	/// the inspector's event delegates do.
	/// </summary>
	static void DebugMenu(GameObject parent)
	{
		for (int i = 1; i <= 6; i++)
		{
			Kit.NguiButton(parent, "D" + i);
		}
		GameObject go = Kit.Go("DebugMenuUI", parent);
		UIDebugMenu menu = go.AddComponent<UIDebugMenu>();
		menu.openButton = Kit.NguiButton(go, "Debug_Open");
		GameObject window = menu.windowGO = Kit.Go("Debug_Window", go);
		menu.closeButton = Kit.NguiButton(window, "Debug_Close");
		menu.coinCountLabel = Kit.Label(window, "Debug_Coins");
		menu.versionLabel = Kit.Label(window, "Debug_Version");
		menu.testerNameInput = Kit.Input(window, "Debug_TesterName");
		menu.unlockLevelLabel = Kit.Label(window, "Debug_UnlockLevel");
		menu.unlockLevelSlider = Kit.Go("Debug_UnlockSlider", window).AddComponent<UISlider>();
		menu.openCommentsButton = Kit.NguiButton(window, "Debug_OpenComments", menu.OpenCommentsWindow);
		// Closed until its button opens it.
		GameObject comments = menu.commentsWindowGO = Kit.Off(Kit.Go("Debug_CommentsWindow", window));
		menu.commentTitle = Kit.Label(comments, "Debug_CommentTitle");
		menu.commentsTextList = Kit.Go("Debug_Comments", comments).AddComponent<UITextList>();
		menu.commentInput = Kit.Input(comments, "Debug_CommentInput");
		Kit.NguiButton(comments, "Debug_AddComment", menu.AddComment);
		Kit.NguiButton(comments, "Debug_CloseComments", menu.CloseCommentsgWindow);
		Kit.NguiButton(window, "Debug_ApplyTesterName", menu.ApplyTesterName);
		Kit.NguiButton(window, "Debug_AddCoins1", menu.AddCoins1);
		Kit.NguiButton(window, "Debug_AddCoins100", menu.AddCoins100);
		Kit.NguiButton(window, "Debug_AddCoins1000", menu.AddCoins1000);
		Kit.NguiButton(window, "Debug_SubCoins1", menu.SubCoins1);
		Kit.NguiButton(window, "Debug_SubCoins100", menu.SubCoins100);
		Kit.NguiButton(window, "Debug_SubCoins1000", menu.SubCoins1000);
		Kit.NguiButton(window, "Debug_AddLife", menu.AddLife);
		Kit.NguiButton(window, "Debug_RemoveLife", menu.RemoveLife);
		Kit.NguiButton(window, "Debug_ClearLevelRecords", menu.ClearLevelRecords);
		Kit.NguiButton(window, "Debug_ClearPurchasedSwag", menu.ClearPurchasedSwag);
		Kit.NguiButton(window, "Debug_ClearSuperGummies", menu.ClearSuperGummies);
		Kit.NguiButton(window, "Debug_UnlockLevels", menu.UnlockLevels);
		Kit.NguiButton(window, "Debug_EnableAdsFree", menu.EnableAdsFree);
		Kit.NguiButton(window, "Debug_DisableAdsFree", menu.DisableAdsFree);
		Kit.NguiButton(window, "Debug_ResetUniRate", menu.ResetUniRate);
		Kit.NguiButton(window, "Debug_FacebookRequestLife", menu.FacebookRequestLife);
		Kit.NguiButton(window, "Debug_FacebookSendLife", menu.FacebookSendLife);
	}

	/// <summary>
	/// The shop screen, every inspector field set; active at load so Awake sets instance (it then
	/// hides itself).
	/// </summary>
	static UIShopScreen Shop(GameObject parent)
	{
		GameObject go = Kit.Go("ShopScreen", parent);
		UIShopScreen shop = go.AddComponent<UIShopScreen>();
		shop.ShopScreenItemPrefab = Assets.ShopItemPrefab;
		shop.MenuListCenter = Kit.Go("Shop_ListCenter", go).transform;
		shop.ScrollView = Kit.Go("Shop_ScrollView", go).AddComponent<UIScrollView>();
		shop.MenuListGrid = Kit.Go("Shop_List", shop.ScrollView.gameObject).AddComponent<UIGrid>();
		shop.CloseButton = Kit.Button(go, "Shop_Close");
		shop.SwagButton = Kit.Button(go, "Shop_Tab_Swag");
		shop.SuperGummyButton = Kit.Button(go, "Shop_Tab_Supers");
		shop.coinsButton = Kit.Button(go, "Shop_Tab_Coins");
		shop.plusCoinsButton = Kit.Button(go, "Shop_PlusCoins");
		shop.adFreeToggle = Kit.Toggle(go, "Shop_AdFree");
		shop.adFreeMessage = Message(go, "Shop_AdFreeMessage");
		shop.coinsLabel = Kit.Label(go, "Shop_Coins");
		shop.processingMask = Kit.Go("Shop_Processing", go);
		shop.MultiPackListPrefab = Assets.MultiPacks;
		shop.SwagListPrefab = Assets.SwagList;
		shop.coinPacksPrefab = Assets.CoinPacks;
		return shop;
	}

	static void FacebookScreen(GameObject parent)
	{
		GameObject go = Kit.Go("FacebookScreen", parent);
		UIFacebookScreen screen = go.AddComponent<UIFacebookScreen>();
		screen.closeButton = Kit.Button(go, "Facebook_Close");
		screen.messagesLabel = Kit.Label(go, "Facebook_Messages");
	}

	/// <summary>
	/// A one-shot message: a legacy Animation with a default clip; active at load (Start hides it).
	/// </summary>
	static UISingleAnimationMessage Message(GameObject parent, string name)
	{
		GameObject go = Kit.Go(name, parent);
		Kit.DefaultClip(go, name + "_Anim", 1f);
		return go.AddComponent<UISingleAnimationMessage>();
	}

	// ------------------------------------------------------------------ level select

	static void BuildLevelSelect()
	{
		GameObject ui = Kit.Go("LevelSelect");
		GameObject cameraGo = Kit.Go("LevelSelectCamera", ui);
		cameraGo.AddComponent<Camera>();
		UILevelSelectCameraDrag drag = cameraGo.AddComponent<UILevelSelectCameraDrag>();
		drag.target = cameraGo.transform;

		GameObject map = Kit.Go("LevelSelectManager", ui);
		LevelSelectManager manager = map.AddComponent<LevelSelectManager>();
		manager.LevelsList = Assets.Levels;
		manager.cameraDrag = drag;
		foreach (GummyLabLevelInfo info in Assets.Levels.Levels)
		{
			LevelButton(map, "Level" + info.LevelNumber, info.LevelNumber, drag);
			if (!string.IsNullOrEmpty(info.MovieUnityLevelName))
			{
				manager.movieButtons.Add(LevelButton(map, "Movie" + info.LevelNumber, info.LevelNumber, drag));
			}
		}

		Kit.Button(ui, "Settings_Btn_Exit");
		Kit.Button(ui, "ShopButton");
		Kit.Button(ui, "AddCoins_Btn");
		Kit.Button(ui, "FreeCoins");
		MessageButton(ui);
		CoinsCounter(ui);

		GameObject messages = Kit.Go("HUD_Messages", ui);
		messages.AddComponent<UIBoardMessageManager>().LevelPlayMessage = PlayScreen(messages);

		GameObject lives = Kit.Go("OutOfLivesScreen", ui);
		UIOutOfLivesScreen outOfLives = lives.AddComponent<UIOutOfLivesScreen>();
		outOfLives.closeButton = Kit.Button(lives, "OutOfLives_Close");
		outOfLives.buyLivesButton = Kit.Button(lives, "OutOfLives_Buy");
		outOfLives.askFriendsButton = Kit.Button(lives, "OutOfLives_AskFriends");
		outOfLives.purchaseLivesCoinCost = 100;
		outOfLives.purchasedLivesSG = "Purchase_Lives";
		outOfLives.purchaseFailedSG = "Purchase_Failed";

		GameObject video = Kit.Go("WatchAVideoScreen", ui);
		UIWatchAVideoScreen watch = video.AddComponent<UIWatchAVideoScreen>();
		watch.watchButton = Kit.Button(video, "WatchVideo_Watch");
		watch.closeButton = Kit.Button(video, "WatchVideo_Close");
		watch.rewardCoins = 10;

		Shop(ui);
		FacebookScreen(ui);
	}

	/// <summary>
	/// A level button on the map with its star and beaker objects.
	/// </summary>
	static UILevelButton LevelButton(GameObject parent, string name, int level, UILevelSelectCameraDrag drag)
	{
		GameObject go = Kit.Go(name, parent);
		go.transform.localPosition = new Vector3(level * 2f, level, 0f);
		UILevelButton button = go.AddComponent<UILevelButton>();
		button.Level = level;
		button.Zone = 1;
		button.DragCamera = drag;
		button.NoStars = Kit.Go("NoStars", go);
		button.OneStar = Kit.Go("OneStar", go);
		button.TwoStars = Kit.Go("TwoStars", go);
		button.ThreeStars = Kit.Go("ThreeStars", go);
		button.NormalBeaker = Kit.Go("NormalBeaker", go);
		button.CurrentLevelBeaker = Kit.Go("CurrentLevelBeaker", go);
		button.DimBeaker = Kit.Go("DimBeaker", go);
		button.Label = Kit.Label(go, name + "_Label", level.ToString());
		return button;
	}

	/// <summary>
	/// The play popup (title, description, targets, best score, stars, achievement plaques).
	/// </summary>
	static UILevelPlayScreen PlayScreen(GameObject parent)
	{
		GameObject go = Kit.Go("LevelPlayScreen", parent);
		UILevelPlayScreen screen = go.AddComponent<UILevelPlayScreen>();
		screen.PlayButton = Kit.Button(go, "PlayScreen_Play");
		screen.CloseButton = Kit.Button(go, "PlayScreen_Close");
		screen.titleLabel = Kit.Label(go, "PlayScreen_Title");
		screen.descriptionLabel = Kit.Label(go, "PlayScreen_Description");
		screen.targetsLabel = Kit.Label(go, "PlayScreen_Targets");
		screen.bestScoreLabel = Kit.Label(go, "PlayScreen_BestScore");
		screen.stars = Stars(go, "PlayScreen_Star");
		screen.achievments = Plaques(go, "PlayScreen_Achievment");
		return screen;
	}

	static List<GameObject> Stars(GameObject parent, string name)
	{
		List<GameObject> stars = new List<GameObject>();
		for (int i = 1; i <= 3; i++)
		{
			stars.Add(Kit.Go(name + i, parent));
		}
		return stars;
	}

	static List<UILevelAchievment> Plaques(GameObject parent, string name)
	{
		List<UILevelAchievment> plaques = new List<UILevelAchievment>();
		for (int i = 1; i <= 4; i++)
		{
			GameObject go = Kit.Go(name + i, parent);
			UILevelAchievment plaque = go.AddComponent<UILevelAchievment>();
			plaque.label = Kit.Label(go, name + i + "_Label");
			plaque.dimBackground = Kit.Go("DimBackground", go);
			plaque.litBackground = Kit.Go("LitBackground", go);
			plaque.dimRibon = Kit.Go("DimRibon", go);
			plaque.litRibon = Kit.Go("LitRibon", go);
			plaque.achievmentBounceAnimationName = "Bounce";
			Kit.Clips(go, 0.3f, plaque.achievmentBounceAnimationName);
			plaques.Add(plaque);
		}
		return plaques;
	}

	// ------------------------------------------------------------------ level base and HUD

	static void BuildLevelBase()
	{
		GameObject ui = Kit.Go("Level");

		GameObject messagesGo = Kit.Go("HUD_Messages", ui);
		UIBoardMessageManager messages = messagesGo.AddComponent<UIBoardMessageManager>();
		messages.ShuffelingMessage = Message(messagesGo, "Msg_Shuffling");
		messages.LevelCompleteMessage = Message(messagesGo, "Msg_LevelComplete");
		messages.CriticalMassMessage = Message(messagesGo, "Msg_CriticalMass");
		messages.ExclemationMessages.Add(Message(messagesGo, "Msg_Sweet"));
		messages.ExclemationMessages.Add(Message(messagesGo, "Msg_Delicious"));
		messages.LevelPlayMessage = PlayScreen(messagesGo);
		messages.LevelWinMessage = WinScreen(messagesGo);
		messages.LevelFailMessage = FailScreen(messagesGo);
		messages.OutOfMovesMessage = OutOfMoves(messagesGo, "OutOfMoves");
		messages.OutOfTimeMessage = OutOfMoves(messagesGo, "OutOfTime");
		messages.readySetGoMessage = ReadySetGo(messagesGo);

		Hud(ui);
		Kit.Button(Kit.Fly(Kit.Go("Btn_Back", ui)).gameObject, "HUD_SwagButton");

		GameObject gummyFrame = Kit.Go("HUD_GummyFrame", ui);
		Kit.Fly(gummyFrame);
		gummyFrame.AddComponent<UISuperGummyManager>();

		GameObject widgetGo = Kit.Go("SettingsWidget", ui);
		Kit.Fly(widgetGo);
		UISettingsWidget widget = widgetGo.AddComponent<UISettingsWidget>();
		widget.InAnimation = "SettingsWidget_Open";
		widget.OutAnimation = "SettingsWidget_Close";
		Kit.Clips(widgetGo, 0.25f, widget.InAnimation, widget.OutAnimation);
		widget.soundToggle = Kit.Toggle(widgetGo, "Widget_Sound");
		widget.musicToggle = Kit.Toggle(widgetGo, "Widget_Music");
		widget.GearButton = Kit.Button(widgetGo, "Settings_Btn_Gear");
		Kit.Button(widgetGo, "Settings_Btn_Exit");

		Kit.Go("ScoreManager", ui).AddComponent<ScoreManager>();

		GameObject lights = Kit.Go("Lights", ui);
		lights.AddComponent<LightsManagerComponent>().lights = new GameObject[] { Kit.Off(Kit.Go("Light", lights)) };

		GameObject background = Kit.Go("LevelBackground", ui);
		UILevelBackground back = background.AddComponent<UILevelBackground>();
		back.backgroundLitRenderer = Kit.Go("Background_Lit", background).AddComponent<MeshRenderer>();
		back.backgroundDimRenderer = Kit.Go("Background_Dim", background).AddComponent<MeshRenderer>();
		Kit.Clips(background, 1f, "Background_Blend");

		GameObject instructions = Kit.Go("LevelInstructions", ui);
		UILevelInstructions scientist = instructions.AddComponent<UILevelInstructions>();
		scientist.textLabel = Kit.Label(instructions, "Instructions_Text");
		Kit.Clips(instructions, 2f, scientist.animationNames);

		GameObject single = Kit.Go("SingleItemShop", ui);
		UISingleItemShopScreen singleShop = single.AddComponent<UISingleItemShopScreen>();
		singleShop.closesButton = Kit.Button(single, "SingleItem_Close");
		singleShop.buyButton = Kit.Button(single, "SingleItem_Buy");
		singleShop.buyMoreButton = Kit.Button(single, "SingleItem_BuyMore");
		singleShop.getCoinsButton = Kit.Button(single, "SingleItem_GetCoins");
		singleShop.shopMoreButton = Kit.Button(single, "SingleItem_ShopMore");
		singleShop.titleLabel = Kit.Label(single, "SingleItem_Title");
		singleShop.descriptionLabel = Kit.Label(single, "SingleItem_Description");
		singleShop.costLabel = Kit.Label(single, "SingleItem_Cost");
		singleShop.countLabel = Kit.Label(single, "SingleItem_Count");

		Shop(ui);
	}

	/// <summary>
	/// The score HUD: one sub window per view, each with its labels, bar and stars and a light
	/// switch, and the "Settings_Move" anchor.
	/// </summary>
	static void Hud(GameObject parent)
	{
		GameObject go = Kit.Go("HUD_Score", parent);
		Kit.Fly(go);
		UIHudScoreMainWindow hud = go.AddComponent<UIHudScoreMainWindow>();
		hud.settingsMoveTransform = Kit.Go("Settings_Move", go).transform;
		hud.HudScoreMovesWindow = SubWindow(go, "Hud_Moves", true, false, false);
		hud.HudScoreTimeMovesWindow = SubWindow(go, "Hud_TimeMoves", true, true, false);
		hud.HudScoreTimeWindow = SubWindow(go, "Hud_Time", false, true, false);
		hud.HudScoreTimeAndItemsWindow = SubWindow(go, "Hud_TimeItems", false, true, true);
		hud.HudScoreMovesAndItemsWindow = SubWindow(go, "Hud_MovesItems", true, false, true);
		hud.lightSwitchInstance = hud.HudScoreMovesWindow.GetComponentInChildren<UILightSwitch>(true);
	}

	static UIHudScoreSubWindow SubWindow(GameObject parent, string name, bool moves, bool time, bool items)
	{
		GameObject go = Kit.Go(name, parent);
		UIHudScoreSubWindow window = go.AddComponent<UIHudScoreSubWindow>();
		window.ScoreLabel = Kit.Label(go, "ScoreLabel", "0");
		if (moves)
		{
			window.MovesLabel = Kit.Label(go, "MovesLabel");
		}
		if (time)
		{
			window.TimerWidget = Kit.Go("TimerWidget", go).AddComponent<UITimerWidget>();
			window.TimerWidget.timeLabel = Kit.Label(window.TimerWidget.gameObject, "TimeLabel");
		}
		if (items)
		{
			window.ItemsLabel = Kit.Label(go, "VirusLabel");
		}
		window.BarStartPositoin = Kit.Child(go, "Score_Bar_Start", new Vector3(-5f, 0f, 0f)).transform;
		window.BarEndPositoin = Kit.Child(go, "Score_Bar_End", new Vector3(5f, 0f, 0f)).transform;
		window.ScoreBar = Kit.Go("Hud_ScoreBar_Dummy", go).transform;
		window.minStar = BarStar(go, "Hud_1_Star_Dummy");
		window.twoStar = BarStar(go, "Hud_2_Star_Dummy");
		window.threeStar = BarStar(go, "Hud_3_Star_Dummy");
		GameObject lights = Kit.Go("LightSwitch", go);
		UILightSwitch lightSwitch = lights.AddComponent<UILightSwitch>();
		lightSwitch.lightsOnObject = Kit.Go("Lights_On", lights);
		lightSwitch.lightsOffObject = Kit.Go("Lights_Off", lights);
		return window;
	}

	static UIHudScoreBarStar BarStar(GameObject parent, string name)
	{
		GameObject go = Kit.Go(name, parent);
		UIHudScoreBarStar star = go.AddComponent<UIHudScoreBarStar>();
		star.Hud_Star_Dim = Kit.Go("Hud_Star_Dim", go);
		star.Hud_Star_Lit = Kit.Go("Hud_Star_Lit", go);
		return star;
	}

	static UILevelWinScreen WinScreen(GameObject parent)
	{
		GameObject go = Kit.Go("LevelWinScreen", parent);
		UILevelWinScreen screen = go.AddComponent<UILevelWinScreen>();
		screen.NextButton = Kit.Button(go, "Win_Next");
		screen.RetryButton = Kit.Button(go, "Win_Retry");
		screen.CloseButton = Kit.Button(go, "Win_Close");
		screen.titleLabel = Kit.Label(go, "Win_Title");
		screen.scoreLabel = Kit.Label(go, "Win_Score");
		screen.bestScoreLabel = Kit.Label(go, "Win_BestScore");
		screen.coinsLabel = Kit.Label(go, "Win_Coins");
		screen.stars = Stars(go, "Win_Star");
		screen.achievments = Plaques(go, "Win_Achievment");
		return screen;
	}

	static UILevelFailScreen FailScreen(GameObject parent)
	{
		GameObject go = Kit.Go("LevelFailScreen", parent);
		UILevelFailScreen screen = go.AddComponent<UILevelFailScreen>();
		screen.RetryButton = Kit.Button(go, "Fail_Retry");
		screen.CloseButton = Kit.Button(go, "Fail_Close");
		screen.titleLabel = Kit.Label(go, "Fail_Title");
		screen.messageLabel = Kit.Label(go, "Fail_Message");
		screen.bestScoreLabel = Kit.Label(go, "Fail_BestScore");
		screen.achievments = Plaques(go, "Fail_Achievment");
		return screen;
	}

	static UIOutOfMovesScreen OutOfMoves(GameObject parent, string name)
	{
		GameObject go = Kit.Go(name, parent);
		UIOutOfMovesScreen screen = go.AddComponent<UIOutOfMovesScreen>();
		screen.BuyButton = Kit.Button(go, name + "_Buy");
		screen.BuyButtonDisabled = Kit.Button(go, name + "_BuyDisabled");
		screen.WatchVideoButton = Kit.Button(go, name + "_WatchVideo");
		screen.WatchVideoDisabled = Kit.Button(go, name + "_WatchVideoDisabled");
		screen.CloseButton = Kit.Button(go, name + "_Close");
		return screen;
	}

	/// <summary>
	/// The ready-set-go message: an Animator whose countdown state runs once; active at load
	/// (Start hides it).
	/// </summary>
	static UISingleAnimatorMessage ReadySetGo(GameObject parent)
	{
		GameObject go = Kit.Go("Msg_ReadySetGo", parent);
		UISingleAnimatorMessage message = go.AddComponent<UISingleAnimatorMessage>();
		message.StateName = "ReadySetGo";
		message.animator = go.AddComponent<Animator>();
		// Unity's Animator has no AddState or AddTransition at runtime, since its states and
		// transitions come from an AnimatorController asset; this stub instead builds a two-second
		// countdown state that moves on to an empty Done state.
		message.animator.AddState(message.StateName, 2f);
		message.animator.AddState("Done", 0f);
		message.animator.AddTransition(message.StateName, "Done");
		return message;
	}

	// ------------------------------------------------------------------ swag screen and movie

	static void BuildSwag()
	{
		GameObject ui = Kit.Go("SwagScreen");
		GameObject menuGo = Kit.Go("SwagMenu", ui);
		UIFlyInOut fly = Kit.Fly(menuGo);
		menuGo.animation.GetClip(fly.AnimationInName).AddEvent(new AnimationEvent { functionName = "ShowIcons" });
		UISwagMenuManager menu = menuGo.AddComponent<UISwagMenuManager>();
		menu.swagList = Assets.SwagList;
		menu.iconGrid = Kit.Go("SwagIcons", menuGo).AddComponent<UIGrid>();
		Kit.Button(menuGo, "SS_Done");
		Kit.Button(menuGo, "AddCoins_Btn");
		Kit.Button(menuGo, "FreeCoins");
	}

	static void BuildMovie()
	{
		GameObject ui = Kit.Go("Movie");
		GameObject cameraGo = Kit.Go("Main Camera", ui);
		cameraGo.tag = "MainCamera";
		cameraGo.AddComponent<Camera>();
		GameObject go = Kit.Go("MovieManager", ui);
		MovieManager movie = go.AddComponent<MovieManager>();
		movie.MovieLength = 3f;
		movie.camera4x3 = Kit.Go("Camera4x3", go);
		movie.camera16x9 = Kit.Go("Camera16x9", go);
		EventDelegate.Add(Kit.Button(ui, "Movie_Btn_Skip").onClick, movie.OnSkipClicked);
	}
}
