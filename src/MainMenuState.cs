/*
 * Runs the title screen as one state of the GameManager machine. Enter finds its buttons, prompt,
 * processing mask and settings window by object name and hooks their click events. It hides the
 * prompt, mask and window, starts the menu music and asks SocialManager to connect. Button clicks
 * move on to other states through Owner.ChangeState; Play waits for the full-screen load frame to
 * be visible first. The restore flow runs from the settings window or a connection change through
 * RestoreButton and DoRestore to the APIManager callbacks OnRestore and OnHasRecord, and every
 * message it shows reuses the one prompt through ShowMessage.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class MainMenuState : FSMState<GameManager>
{
    /// <summary>
    /// Target state held between OnPlayClicked and OnLoadingScreenVisible, because the load frame's
    /// callback takes no arguments.
    /// </summary>
    private GameManager.StateIDs nextState;
    public UIMeshButton ButtonPlay;
    public UIMeshButton RateButton;
    public UIMeshButton ShopButton;
    public UIMeshButton facebookButton;
    public UIMeshButton facebookMessageButton;
    public UIMessagePrompt restoreMessagePrompt;
    public GameObject restoreMessageProcessing;
    public UISettingsWindow settingsWindow;
    /// <summary>
    /// Set when Restore is tapped while disconnected, so the next connection change runs
    /// RestoreButton instead of the first-install check; OnConnectionChange clears it afterwards.
    /// </summary>
    private bool restoreOnConnection = false;

    [SoundGroup]
    public string ToMenuShopStateSG	= "[None]";
	[SoundGroup]
	public string ToLevelSelectStateSG = "[None]";

    public string ButtonPlayName = string.Empty;
    public string ButtonConfigName = string.Empty;
    public string musicClipName = string.Empty;

    private string RateButtonName = "Intro_Btn_Rate";
    private string ShopButtonName = "ShopButton";
    private string facebookButtonName = "Intro_Btn_Facebook";
    private string facebookMesssageButtonName = "MessageButton";
    private string restoreMessagePromptName = "RestorePrompt";
    private string restoreMessageProcessingName = "RestoreMask";
    private string settingsWindowName = "Settings_Main";


    public MainMenuState()
    {
    }

    public override void Enter(Enum previousState)
    {
        
        // If no object has this name, ButtonPlay keeps whatever value it already had, so a button
        // assigned in the inspector still gets its handler below.
        GameObject playButton = GameObject.Find(ButtonPlayName);

        if (playButton != null)
        {
            ButtonPlay = playButton.GetComponent<UIMeshButton>(); 
        }

		if (ButtonPlay != null)
        {
            EventDelegate.Add(ButtonPlay.onClick, OnPlayClicked);
        }

        ShopButton = Util.GetComponent<UIMeshButton>(ShopButtonName);
        if (ShopButton != null)
        {
            EventDelegate.Add(ShopButton.onClick, OnShopClicked);
        }


        facebookButton = Util.GetComponent<UIMeshButton>(facebookButtonName);
        if (facebookButton != null)
        {
            EventDelegate.Add(facebookButton.onClick, OnFacebookClicked);
        }

        facebookMessageButton = Util.GetComponent<UIMeshButton>(facebookMesssageButtonName);
        if (facebookMessageButton != null)
        {
            EventDelegate.Add(facebookMessageButton.onClick, OnFacebookMessagesClicked);
        }

        RateButton = Util.GetComponent<UIMeshButton>(RateButtonName);
        if (RateButton != null)
        {
            EventDelegate.Add(RateButton.onClick, OnRateClicked);
        }

        // A hidden object is not found by name, so these keep what an earlier Enter found (the
        // prompt, mask and window are hidden when the shop returns here).
        if (restoreMessagePrompt == null)
            restoreMessagePrompt = Util.GetComponent<UIMessagePrompt>(restoreMessagePromptName);
        if (restoreMessagePrompt != null)
        {
            // Moved to the origin and hidden, so the prompt only appears through ShowMessage.
            restoreMessagePrompt.transform.position = Vector3.zero;
            restoreMessagePrompt.gameObject.SetActive(false);
            EventDelegate.Add(restoreMessagePrompt.onCancel, delegate
            {
                restoreMessagePrompt.gameObject.SetActive(false);

            });
        }

        if (restoreMessageProcessing == null)
            restoreMessageProcessing = GameObject.Find(restoreMessageProcessingName);
        if (restoreMessageProcessing != null)
        {
            restoreMessageProcessing.transform.position = Vector3.zero;
            restoreMessageProcessing.SetActive(false);
        }

        if (settingsWindow == null)
            settingsWindow = Util.GetComponent<UISettingsWindow>(settingsWindowName);
        if (settingsWindow != null)
        {
            // Each connected button disconnects and each disconnected button connects, so every
            // pair toggles the same social link for its platform.
            EventDelegate.Add(settingsWindow.gameCenterConnectedButton.onClick, DisconnectButtonClicked);
            EventDelegate.Add(settingsWindow.gameCenterDisconnectedButton.onClick, ConnectedButton);
            EventDelegate.Add(settingsWindow.googlePlayConnectedButton.onClick, DisconnectButtonClicked);
            EventDelegate.Add(settingsWindow.googlePlayDisconnectedButton.onClick, ConnectedButton);
            // Exit removes the connection handler; the others stay on the window's buttons.
            EventDelegate.Add(SocialManager.instance.onConnectionChanged, OnConnectionChange);
            EventDelegate.Add(settingsWindow.restoreGameDataButton.onClick, RestoreButton);

            settingsWindow.Hide();

            // These are plain assignments, not added handlers, so they replace whatever callback
            // an earlier Enter or another state set.
            APIManager.instance.onRestore = OnRestore;
            APIManager.instance.onHasRecord = OnHasRecord;
        }

        if (FacebookManager.instance.IsLoggedIn()) //if we are logged in then load the messages
            FacebookManager.instance.GetMessages(null);

		AudioManager.PlayMusic(musicClipName, 1f);

        // Each debug button D1 to D6 sends its own object name as a message to DebugMenuUI, so
        // DebugMenuUI needs a method of that name; Exit clears these click lists.
        for (int ind = 1; ind <= 6; ind++)
        {
            GameObject UIbtnDebug = GameObject.Find("D" + ind);
            GameObject DebugMenuUI = GameObject.Find("DebugMenuUI");

            if (UIbtnDebug != null && DebugMenuUI != null)
            {
                Debug.Log("Found " + UIbtnDebug.name);
                EventDelegate.Add(UIbtnDebug.GetComponent<UIButton>().onClick,
                    delegate {
                        DebugMenuUI.SendMessage(UIbtnDebug.name);
                    });
            }
        }

        // Connecting last means OnConnectionChange, added above, is already listening when the
        // connection result arrives.
        SocialManager.instance.Connect();
    }

    public override void Execute()
    {
        // On Android the back key reports as Escape, so backing out of the title screen quits the
        // app.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }

    public override void Exit(Enum nextState)
    {
        if (ShopButton != null)
        {
            EventDelegate.Remove(ShopButton.onClick, OnShopClicked);
        }

        EventDelegate.Remove(SocialManager.instance.onConnectionChanged, OnConnectionChange);

        for (int ind = 1; ind <= 6; ind++)
        {
            GameObject UIbtnDebug = GameObject.Find("D" + ind);

            if (UIbtnDebug != null)
            {
                // Clear drops every handler on these buttons, not only the ones Enter added.
                UIbtnDebug.GetComponent<UIButton>().onClick.Clear();
            }
        }
    }

    private void OnPlayClicked()
	{
		AudioManager.PlaySound(ToLevelSelectStateSG);
        nextState = GameManager.StateIDs.LEVEL_SELECT_LOAD;

		// The state change waits for OnLoadingScreenVisible, so it happens only once the frame
		// reports it is visible; MovieLoadState's Exit is one place that hides it again.
		Owner.FullScreenLoadFrame.Show(true, new UIFullScreenLoadFrame.Callback(OnLoadingScreenVisible));
	}

	private void OnLoadingScreenVisible()
	{
        Owner.ChangeState(nextState);
	}

    private void OnShopClicked()
    {
        AudioManager.PlaySound(ToMenuShopStateSG);
        Owner.ChangeState(GameManager.StateIDs.MAIN_MENU_SHOP);
    }

    private void OnFacebookClicked()
    {
        if(!FacebookManager.instance.IsLoggedIn())
            FacebookManager.instance.CallFBLogin();
    }

    private void OnFacebookMessagesClicked()
    {
        UIFacebookScreen.instance.Show();
    }

    void CheckForFirstInstallandStorage()
    {
        // The key works as a one-time flag: only its presence matters, not the stored 0. The
        // record lookup is therefore sent at most once until the key is removed, and only when
        // both SocialManager and the API are connected.
        if(SocialManager.instance.isConnected && PlayerPrefs.HasKey("CheckForFirstInstallandStorage") == false && APIManager.instance.IsConnected())
        {
            PlayerPrefs.SetInt("CheckForFirstInstallandStorage", 0);
            PlayerPrefs.Save();
            
            APIManager.instance.Hasrecord(SocialManager.instance.id);
        }
    }

    /// <summary>
    /// Runs on each change reported by SocialManager. Example: Restore tapped while offline sets
    /// the flag and calls Connect; the resulting change reruns RestoreButton, which now finds a
    /// connection and reaches DoRestore. The flag is cleared afterwards in both branches.
    /// </summary>
    void OnConnectionChange()
    {
        if(restoreOnConnection)
            RestoreButton();
        else
            CheckForFirstInstallandStorage();

        restoreOnConnection = false;
    }

    /// <summary>
    /// Has three outcomes. Social link and API both up starts the restore. Social link up but API
    /// down hides settings and shows a message-only prompt. No social link defers the restore to
    /// the next connection change.
    /// </summary>
    void RestoreButton()
    {
        if (SocialManager.instance.isConnected)
        {
            if (APIManager.instance.IsConnected())
            {
                DoRestore();
            }
            else
            {
                settingsWindow.Hide();
                ShowMessage("Ooops","It looks like our Restore service is not available right now, try again later", null);
            }
        }
        else
        {
            restoreOnConnection = true;
            SocialManager.instance.Connect();
        }
    }

    void ConnectedButton()
    {
        SocialManager.instance.Connect();
    }
    void DisconnectButtonClicked()
    {
        SocialManager.instance.Disconnect();
    }

    /// <summary>
    /// Checks the API again because it is also reached from the OnHasRecord prompt. The processing
    /// mask appears and each manager writes its current state to disk before the request goes out;
    /// OnRestore hides the mask.
    /// </summary>
    void DoRestore()
    {
        if (APIManager.instance.IsConnected())
        {
            restoreMessageProcessing.SetActive(true);
            
            SwagManager.Instance.SaveSwagDBToDisk();
            LevelAndScoreRecordsManager.Instance.SaveToDisk();
            CoinageManager.Instance.SaveToDisk();
            SuperGummyManager.Instance.SaveSuperDBToDisk();
            LifeManager.Instance.Save();

            APIManager.instance.Restore(SocialManager.instance.id);
        }
        else
        {
            ShowMessage("Ooops", "It looks like our Restore service is not available right now, try again later", null);
        }
    }

    void OnRestore(APIManager.RestoreResult result)
    {
        if (result.success)
        {
            Debug.Log("OnRestore success true:");
            // The stored prefs are replaced with the server data first, and each manager then
            // reloads from disk so the values in memory match the restored ones.
            EncryptedPlayerPrefs.Restore(result.result);
       
            SwagManager.Instance.LoadFromDisk();
            LevelAndScoreRecordsManager.Instance.LoadFromDisk();
            CoinageManager.Instance.LoadFromDisk();
            SuperGummyManager.Instance.LoadFromDisk();
            LifeManager.Instance.LoadFromDisk();
        }
        else
        {
            Debug.Log("OnRestore success false");
        }

        // The mask is hidden on success and on failure alike, so a failed restore does not leave
        // it covering the menu.
        restoreMessageProcessing.SetActive(false);
    }

    void OnHasRecord(APIManager.HasRecordResult result)
    {
        if (result.hasrecord)
        {
            // Unlike the error messages, this passes an OK action, so the prompt shows both
            // buttons and OK starts DoRestore.
            ShowMessage("Restore", "Looks like you have a record with us, would you like to restore your game data?", delegate 
            {
                DoRestore();
            });

            Debug.Log("OnHasRecord true " + result.lastmodified);
        }
        else
        {
            Debug.Log("OnHasRecord false");
        }
    }

    /// <summary>
    /// A null ok gives a message-only prompt with both buttons hidden. Otherwise onOk is cleared so
    /// actions from earlier prompts do not run again, and then the action and a hide step are
    /// added, in that order.
    /// </summary>
    void ShowMessage(string title, string message, Action ok)
    {
        restoreMessagePrompt.title.text = title;
        restoreMessagePrompt.message.text = message;
        restoreMessagePrompt.gameObject.SetActive(true);

        if (ok != null)
        {
            restoreMessagePrompt.okButton.gameObject.SetActive(true);
            restoreMessagePrompt.cancelButton.gameObject.SetActive(true);

            restoreMessagePrompt.onOk.Clear();
            EventDelegate.Add(restoreMessagePrompt.onOk, delegate {
                ok();
            });
            EventDelegate.Add(restoreMessagePrompt.onOk, delegate
            {
                restoreMessagePrompt.gameObject.SetActive(false);
            });
        }
        else
        {
            restoreMessagePrompt.okButton.gameObject.SetActive(false);
            restoreMessagePrompt.cancelButton.gameObject.SetActive(false);
        }
    }

    private void OnRateClicked()
    {
        UniRate.Instance.RateIfNetworkAvailable();
    }
    

}
