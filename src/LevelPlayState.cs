/*
 * Runs the play phase of a level as a state of the GameManager state machine. Enter finds the HUD
 * widgets, sets the level's starting lights, hooks the button clicks and BoardManager events, and
 * resumes the score timer. Execute ticks the board when the board does not update itself, and
 * treats Escape as the back button. Exit removes the same six handlers Enter added and hides the
 * settings widget. The handlers move the game to level select, the swag menu, the more-moves
 * offer, the passed screen or the single item shop, pausing the timer before the two menus.
 */
using System;
using UnityEngine;
public class LevelPlayState : FSMState<GameManager>
{
    private UIMeshButton BackButton;
    private UIMeshButton SwagButton;
    private UISettingsWidget SettingsWidget;
    private UIBoardMessageManager MessageManager;

    [SoundGroupAttribute]
    public string ToLevelSelectStateSG = "[None]";
    [SoundGroupAttribute] //Sound Group for transitioning into the single item shop
    public string ToSingleItemStateSG = "[None]";

    private string BackButtonName = "Settings_Btn_Exit";
    private string SwagButtonName = "HUD_SwagButton";
    public string AddCoinsButtonName = "n";

    public string musicClipName = String.Empty;

    public override void Enter(Enum previousState)
    {
        UIHudScoreMainWindow hudScoreWnd = Util.GetComponent<UIHudScoreMainWindow>("HUD_Score");

        if (hudScoreWnd != null)
        {
            // The starting lights come from the current level's info.
            if (Owner.BoardManager.ThisLevelInfo.LightsStartOn)
            {
                hudScoreWnd.lightSwitchInstance.setLightsOn();
            }
            else
            {
                hudScoreWnd.lightSwitchInstance.setLightsOff();
            }
        }

        MessageManager = Util.GetComponent<UIBoardMessageManager>("HUD_Messages");
        SettingsWidget = Util.GetComponent<UISettingsWidget>("SettingsWidget");

        // Lookups can return null, so each click handler is only hooked when its button is found.
        BackButton = Util.GetComponent<UIMeshButton>(BackButtonName);
        SwagButton = Util.GetComponent<UIMeshButton>(SwagButtonName);

        if (BackButton != null)
        {
            EventDelegate.Add(BackButton.onClick, OnBackClicked);
        }

        if (SwagButton != null)
        {
            EventDelegate.Add(SwagButton.onClick, OnSwagClicked);
        }

        // Subscribe to BoardManager events.
        EventDelegate.Add(Owner.BoardManager.onBoardFailed, OnBoardFailed);
        EventDelegate.Add(Owner.BoardManager.onBoardPassed, OnBoardPassed);
        EventDelegate.Add(Owner.BoardManager.onPlayersFirstMove, OnPlayersFirstMove);
        EventDelegate.Add(Owner.BoardManager.onShowShopSingleItem, OnShowSingleItemShop);

        //Start Timer
        if (ScoreManager.Instance != null)
        {
            // Enter runs again on returning from the swag menu or the shop, so the timer paused
            // there resumes here.
            ScoreManager.Instance.ResumeTimer();
        }

        //setup the swag button first time intro
        if (UISwagIntroduction.instance!=null)
        {
            UISwagIntroduction.instance.Show();
        }
    }

    public override void Execute()
    {
        // The board is only driven from here when its AutoUpdateStateMachine flag is off.
        if (!Owner.BoardManager.AutoUpdateStateMachine)
        {
            Owner.BoardManager.Execute();
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnBackClicked();
        }
    }

    public override void Exit(Enum nextState)
    {
        if (BackButton != null)
        {
            EventDelegate.Remove(BackButton.onClick, OnBackClicked);
        }
        if (SwagButton != null)
        {
            EventDelegate.Remove(SwagButton.onClick, OnSwagClicked);
        }

        EventDelegate.Remove(Owner.BoardManager.onBoardFailed, OnBoardFailed);
        EventDelegate.Remove(Owner.BoardManager.onBoardPassed, OnBoardPassed);
        EventDelegate.Remove(Owner.BoardManager.onPlayersFirstMove, OnPlayersFirstMove);
        EventDelegate.Remove(Owner.BoardManager.onShowShopSingleItem, OnShowSingleItemShop);

        if (SettingsWidget != null)
        {
            SettingsWidget.Hide();
        }
    }

    // GENERIC STUFF
    private void OnBackClicked()
    {
        // The full-screen loading frame is shown before the switch to the level-select loading
        // state.
        Owner.FullScreenLoadFrame.Show(true, null);
        AudioManager.PlaySound(ToLevelSelectStateSG);
        Owner.ChangeState(GameManager.StateIDs.LEVEL_SELECT_LOAD);
    }


    private void OnSwagClicked()
    {
        // Opening the menu is refused during critical mass or while the board is not idle, so play
        // cannot be interrupted mid-move.
        if(BoardManager_SM.Instance.DoingCriticalMass) return;
        if(BoardManager_SM.Instance.currentState != BoardManager_SM.StateIDs.IDLE) return;
        
        // Pause the timer while the menu is open
        if (ScoreManager.Instance != null)
        {
            ScoreManager.Instance.PauseTimer();
        }

        Owner.ChangeState(GameManager.StateIDs.SWAG_MENU_LOAD);

        //hide the swag button first time intro
        if (UISwagIntroduction.instance != null)
        {
            UISwagIntroduction.instance.Hide();
        }
    }

    // EVENT CALLBACKS
    private void OnBoardFailed()
    {
        // A failed board leads to the offer of more moves, not straight to a loss.
        Owner.ChangeState(GameManager.StateIDs.LEVEL_MORE_MOVES_OFFER);
    }

    private void OnBoardPassed()
    {
        Owner.ChangeState(GameManager.StateIDs.LEVEL_PASSED);
    }

    private void OnPlayersFirstMove()
    {
        // The life is taken on the first move, not in Enter, so leaving before moving costs no
        // life here.
        LifeManager.Instance.DeductOnelife();
    }

    private void OnShowSingleItemShop()
    {
        // Like the swag menu, the shop pauses the timer before the state changes.
        if (ScoreManager.Instance != null)
        {
            ScoreManager.Instance.PauseTimer();
        }
        AudioManager.PlaySound(ToSingleItemStateSG);
        Owner.ChangeState(GameManager.StateIDs.LEVEL_SINGLE_ITEM_SHOP);
    }
}
