/*
 * Runs the idle level-select screen as one state of the GameManager state machine. Enter hooks the
 * level manager's level and movie selection events and the scene's menu buttons to handlers,
 * starts music, and may then jump to the out-of-lives popup, fetch Facebook messages or request a
 * rating prompt. Exit unhooks the level manager events and the button handlers, so they stop
 * firing once the state is left. Each handler passes control on through Owner.ChangeState, after
 * storing any chosen level or movie record on the GameManager for the next state to read.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DarkTonic.MasterAudio;

public class LevelSelectIdleState : FSMState<GameManager> {

	/// <summary>
	/// Set by Enter from the singleton and read by Exit to unhook the same events. It stays null
	/// when the scene has no manager.
	/// </summary>
	private LevelSelectManager levelSelectManager;
	private UIMeshButton BackButton;
	private UIMeshButton ShopButton;
	private UIMeshButton moreCoinsButton;
    public UIMeshButton freeCoins;
    private UIMeshButton facebookMessageButton;
	/// <summary>
	/// Scene object names that Util.GetComponent looks up in Enter. A button that is missing or
	/// renamed in the scene is simply left unwired.
	/// </summary>
	private string ShopButtonName = "ShopButton";
	private string BackButtonName = "Settings_Btn_Exit";
    private string moreCoinsButtonname = "AddCoins_Btn";
    private string facebookMesssageButtonName = "MessageButton";
	/// <summary>
	/// Passed to AudioManager.PlayMusic on every Enter, including returns from the shop and
	/// out-of-lives states.
	/// </summary>
	public string musicClipName = string.Empty;
	
	public override void Enter (Enum previousState)
	{
		levelSelectManager = LevelSelectManager.Instance;
		if (levelSelectManager != null) {
			EventDelegate.Add (levelSelectManager.onLevelSelected, OnLevelSelected);
            EventDelegate.Add(levelSelectManager.onMovieSelected, OnMovieSelected);
			// The levels list is assigned before Init, which receives the same records manager.
			levelSelectManager.LevelsList = Owner.levelScoreRecordsManager.LevelsList;
			levelSelectManager.Init (Owner.levelScoreRecordsManager);
			// The null test must come before the cast. Focusing on the current level happens only
			// on the first entry or right after the scene load; returning from any other state
			// skips it.
			if(previousState == null || (GameManager.StateIDs)previousState == GameManager.StateIDs.LEVEL_SELECT_LOAD) {
				levelSelectManager.FocusOnCurrentLevel();
			}
		}

		// Each button is looked up by name and wired only if found, so a scene without one of
		// these buttons still works.
		BackButton = Util.GetComponent<UIMeshButton>(BackButtonName);
		if (BackButton != null) {
			EventDelegate.Add (BackButton.onClick, OnBackClicked);
		}

		ShopButton = Util.GetComponent<UIMeshButton>(ShopButtonName);
		if (ShopButton != null) {
			EventDelegate.Add (ShopButton.onClick, OnShopClicked);
		}
		
        ShopButton = Util.GetComponent<UIMeshButton>(ShopButtonName);
		if (ShopButton != null) {
			EventDelegate.Add (ShopButton.onClick, OnShopClicked);
		}

        moreCoinsButton = Util.GetComponent<UIMeshButton>(moreCoinsButtonname);
		if (moreCoinsButton != null) {
			EventDelegate.Add (moreCoinsButton.onClick, OnMoreCoinsClicked);
		}

        freeCoins = Util.GetComponent<UIMeshButton>("FreeCoins");
        if (freeCoins != null)
        {
            EventDelegate.Add(freeCoins.onClick, OnFreeCoinsClicked);
        }

        facebookMessageButton = Util.GetComponent<UIMeshButton>(facebookMesssageButtonName);
        if (facebookMessageButton != null)
        {
            EventDelegate.Add(facebookMessageButton.onClick, OnFacebookMessagesClicked);
        }

		AudioManager.PlayMusic (musicClipName);
		
		// The flag is cleared by LevelSelectOutOfLivesState. The remaining steps of Enter still
		// run after ChangeState returns.
		if (Owner.levelSelectShouldShowOutOfLives)
		{
			Owner.ChangeState(GameManager.StateIDs.LEVEL_SELECT_OUT_OF_LIVES);
		}

        // Messages are fetched only for a user who is logged in to Facebook.
        if (FacebookManager.instance.IsLoggedIn())
        {
            FacebookManager.instance.GetMessages(null);
        }

		// The null check covers scenes without the rating component. The prompt is requested only
		// when that component reports it is due.
		if(UniRate.Instance != null && UniRate.Instance.ShouldPromptForRating()) {
			UniRate.Instance.PromptIfNetworkAvailable();
		}
	}
	
	public override void Execute ()
	{
		// Escape, which Unity also reports for the Android back key, does the same as the back
		// button.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			OnBackClicked();
		}
	}
	
	public override void Exit (Enum nextState)
	{
		if(levelSelectManager != null) {
			EventDelegate.Remove (levelSelectManager.onLevelSelected, OnLevelSelected);
			EventDelegate.Remove (levelSelectManager.onMovieSelected, OnMovieSelected);
		}
		
		if(BackButton != null) {
			EventDelegate.Remove (BackButton.onClick, OnBackClicked);
		}

		if(ShopButton != null) {
			EventDelegate.Remove (ShopButton.onClick, OnShopClicked);
		}

		if(moreCoinsButton != null) {
			EventDelegate.Remove (moreCoinsButton.onClick, OnMoreCoinsClicked);
		}

		if(freeCoins != null) {
			EventDelegate.Remove (freeCoins.onClick, OnFreeCoinsClicked);
		}

		if(facebookMessageButton != null) {
			EventDelegate.Remove (facebookMessageButton.onClick, OnFacebookMessagesClicked);
		}

		// Whenever the screen is left, the settings widget, if present, is told that it is
		// closing.
		if(UISettingsWidget.instance != null)
			UISettingsWidget.instance.NotifyClose();
	}
	
	private void OnLevelSelected () 
	{
		// With no lives left, control goes to the out-of-lives popup and no level is stored.
		if(LifeManager.Instance.IsOutOfLives())
		{
			Owner.ChangeState(GameManager.StateIDs.LEVEL_SELECT_OUT_OF_LIVES);
		}
		else
		{
		    // The level and its score record are stored before the change, so that
		    // LevelSelectedState can read selectedLevelInfo in its Enter.
		    Owner.selectedLevelInfo   = LevelSelectManager.SelectedLevel;
			Owner.selectedLevelRecord = Owner.levelScoreRecordsManager.GetRecord(LevelSelectManager.SelectedLevel.LevelNumber);
			
			Owner.ChangeState(GameManager.StateIDs.LEVEL_SELECTED);
		}
	}

    private void OnMovieSelected()
    {
        // Stop the Ambience
        MasterAudio.StopBus("Ambient");
        // The load frame is shown before the movie load starts.
        Owner.FullScreenLoadFrame.Show(true);
        // The level info is cleared and the record is looked up by the selected movie. GetRecord
        // must return a record here, because its LevelInfo is read on the next line to get the
        // movie scene name for MOVIE_LOAD.
        Owner.selectedLevelInfo = null;
        Owner.selectedLevelRecord = Owner.levelScoreRecordsManager.GetRecord(LevelSelectManager.selectedMovie);
        Owner.selectedMovieLevelName = Owner.selectedLevelRecord.LevelInfo.MovieUnityLevelName;

        Owner.ChangeState(GameManager.StateIDs.MOVIE_LOAD);
    }
	
	private void OnBackClicked()
	{
        // Stop the Ambience
        MasterAudio.StopBus("Ambient");

		Owner.ChangeState(GameManager.StateIDs.MAIN_MENU_LOAD);
	}
	
	private void OnShopClicked()
	{
		Owner.ChangeState(GameManager.StateIDs.LEVEL_SELECT_SHOP);
	}

	private void OnMoreCoinsClicked()
	{
        // Setting the view before the change opens the shop on its coins page. OnShopClicked
        // leaves the view unchanged.
        UIShopScreen.instance.CurrentView = UIShopScreen.Views.COINS;

        Owner.ChangeState(GameManager.StateIDs.LEVEL_SELECT_SHOP);
	}

    private void OnFreeCoinsClicked()
    {
        // Free coins and messages open popups without a state change, so this state stays active
        // beneath them.
        UIWatchAVideoScreen.instance.Show();
    }

    private void OnFacebookMessagesClicked()
    {
        UIFacebookScreen.instance.Show();
    }
}
