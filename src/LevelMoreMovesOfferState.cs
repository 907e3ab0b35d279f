/*
 * Runs the game-state step that offers a player who ran out of moves or time a way to keep
 * playing. Enter flies the HUD off screen, wires the buttons of both the out-of-time and
 * out-of-moves messages, and shows the one that matches the level's time limit. Paying coins or
 * finishing a rewarded ad refills the limit and flies the HUD back in. When the board's fly-in
 * finishes, the board and game state machines move back to play. Cancelling or pressing Escape
 * moves the game to LEVEL_FAILED instead.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;

public class LevelMoreMovesOfferState : FSMState<GameManager>
{
    public UIBoardMessageManager MessageManager;

    /// <summary>
    /// Kept on the board manager rather than in this state, so a finished ad still disables the
    /// video button the next time this offer is entered.
    /// </summary>
    public bool videoWatched
    {
        get
        {
            return Owner.BoardManager.VideoWatched;
        }
        set
        {
            Owner.BoardManager.VideoWatched = value;
        }
    }

    public override void Enter(Enum previousState)
    {
        // Looked up only on the first entry and reused afterwards; Exit relies on this field, so
        // it assumes Enter has already run.
        if (MessageManager == null)
        {
            MessageManager = Util.GetComponent<UIBoardMessageManager>("HUD_Messages");
        }

        ClearScreen();

        // Both messages are wired even though only one is shown. Exit removes the same pairs, so
        // each entry adds its handlers once.
        EventDelegate.Add(MessageManager.OutOfTimeMessage.CloseButton.onClick, OnCancelClicked);
        EventDelegate.Add(MessageManager.OutOfTimeMessage.BuyButton.onClick, OnBuylevel);

        EventDelegate.Add(MessageManager.OutOfMovesMessage.CloseButton.onClick, OnCancelClicked);
        EventDelegate.Add(MessageManager.OutOfMovesMessage.BuyButton.onClick, OnBuylevel);
        EventDelegate.Add(MessageManager.OutOfMovesMessage.WatchVideoButton.onClick, OnWatchVideo);
        EventDelegate.Add(MessageManager.OutOfTimeMessage.WatchVideoButton.onClick, OnWatchVideo);

		// The buy button and its disabled twin are toggled as opposites. OnBuylevel does not check
		// the balance itself, so only this visibility decides whether buying is possible.
		MessageManager.OutOfMovesMessage.BuyButton.gameObject.SetActive(CanOfferMoreMoves());
		MessageManager.OutOfMovesMessage.BuyButtonDisabled.gameObject.SetActive(!CanOfferMoreMoves());
		MessageManager.OutOfMovesMessage.WatchVideoButton.gameObject.SetActive(!videoWatched);
		MessageManager.OutOfMovesMessage.WatchVideoDisabled.gameObject.SetActive(videoWatched);

		MessageManager.OutOfTimeMessage.BuyButton.gameObject.SetActive(CanOfferMoreMoves());
		MessageManager.OutOfTimeMessage.BuyButtonDisabled.gameObject.SetActive(!CanOfferMoreMoves());
		MessageManager.OutOfTimeMessage.WatchVideoButton.gameObject.SetActive(!videoWatched);
		MessageManager.OutOfTimeMessage.WatchVideoDisabled.gameObject.SetActive(videoWatched);

        // The same HasTimeLimit test picks which message Exit hides.
        if (ScoreManager.Instance.HasTimeLimit)
        {
            MessageManager.OutOfTimeMessage.Show();
        }
        else
        {
            MessageManager.OutOfMovesMessage.Show();
        }
    }

    public override void Execute()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnCancelClicked();
        }
    }

    public override void Exit(Enum nextState)
    {
        EventDelegate.Remove(MessageManager.OutOfTimeMessage.CloseButton.onClick, OnCancelClicked);
        EventDelegate.Remove(MessageManager.OutOfTimeMessage.BuyButton.onClick, OnBuylevel);

        EventDelegate.Remove(MessageManager.OutOfMovesMessage.CloseButton.onClick, OnCancelClicked);
        EventDelegate.Remove(MessageManager.OutOfMovesMessage.BuyButton.onClick, OnBuylevel);
        EventDelegate.Remove(MessageManager.OutOfMovesMessage.WatchVideoButton.onClick, OnWatchVideo);
        EventDelegate.Remove(MessageManager.OutOfTimeMessage.WatchVideoButton.onClick, OnWatchVideo);

        if (ScoreManager.Instance.HasTimeLimit)
        {
            MessageManager.OutOfTimeMessage.Hide();
        }
        else
        {
            MessageManager.OutOfMovesMessage.Hide();
        }
    }

    private void ClearScreen()
    {
        // Any of these widgets may be absent, so each one is null-checked before it flies out.
        UIFlyInOut board = BoardManager_SM.Instance.GetComponent<UIFlyInOut>();
        UIFlyInOut score = Util.GetComponent<UIFlyInOut>("HUD_Score");
        UIFlyInOut gummyCount = Util.GetComponent<UIFlyInOut>("HUD_GummyFrame");
        UIFlyInOut settings = Util.GetComponent<UIFlyInOut>("SettingsWidget");

        if (board != null)
        {
            board.FlyOut();
        }

        if (score != null)
        {
            score.FlyOut();
        }

        if (gummyCount != null)
        {
            gummyCount.FlyOut();
        }

        if (settings != null)
        {
            settings.FlyOut();
        }
    }

    private void ReturnBoardScreen()
    {
        UIFlyInOut board = BoardManager_SM.Instance.GetComponent<UIFlyInOut>();
        UIFlyInOut score = Util.GetComponent<UIFlyInOut>("HUD_Score");
        UIFlyInOut gummyCount = Util.GetComponent<UIFlyInOut>("HUD_GummyFrame");
        UIFlyInOut settings = Util.GetComponent<UIFlyInOut>("SettingsWidget");

        // The handler is attached before FlyIn so the end of the animation can be caught. With no
        // board, the completion runs at once so play still resumes.
        if (board != null)
        {
            EventDelegate.Add(board.onFinished, OnBoardAnimationComplete);
            board.FlyIn();
        }
        else
        {
            OnBoardAnimationComplete();
        }

        if (score != null)
        {
            score.FlyIn();
        }

        if (gummyCount != null)
        {
            gummyCount.FlyIn();
        }

        if (settings != null)
        {
            settings.FlyIn();
        }
    }

    private void OnBoardAnimationComplete()
    {
        // The board is set to check for combos before the game returns to LEVEL_PLAY. The handler
        // is then detached so later board animations do not trigger it again.
        Owner.BoardManager.ChangeState(BoardManager_SM.StateIDs.CHECK_FOR_PRE_COMBO);
        Owner.ChangeState(GameManager.StateIDs.LEVEL_PLAY);
        UIFlyInOut board = BoardManager_SM.Instance.GetComponent<UIFlyInOut>();

        if (board != null)
        {
            EventDelegate.Remove(board.onFinished, OnBoardAnimationComplete);
        }
    }

    private void OnCancelClicked()
    {
        Owner.ChangeState(GameManager.StateIDs.LEVEL_FAILED);
    }

    private void OnBuylevel()
    {
        // The remaining limit is set to 15 seconds or 5 moves, not added to. For example, a level
        // left with 0 moves resumes with exactly 5.
        if (ScoreManager.Instance.HasTimeLimit)
        {
            ScoreManager.Instance.TimeLeft = 15;
        }
        else
        {
            ScoreManager.Instance.MovesLeft = 5;
        }

        ScoreManager.Instance.ExtraMovesPurchased++;
        // The price of 50 matches the threshold in CanOfferMoreMoves.
        CoinageManager.Instance.Debit(50);

        ScoreManager.Instance.UpdateScoreUI();
        ReturnBoardScreen();
    }

    private void OnWatchVideo()
    {
        if (AdsManager.instance != null)
        {
            AdsManager.instance.ShowAdForReward(OnAdResult);
        }
    }

    public void OnAdResult(ShowResult result)
    {
        switch (result)
        {
            // A failed or skipped ad changes nothing, so the offer stays on screen with its
            // buttons still wired.
            case ShowResult.Failed:
            {
                break;                
            }

            case ShowResult.Skipped:
            {
                break;
            }

            case ShowResult.Finished:
            {
                // This grants the same refill as buying, but it costs no coins and marks the video
                // as used.
                videoWatched = true;
                if (ScoreManager.Instance.HasTimeLimit)
                {
                    ScoreManager.Instance.TimeLeft = 15;
                }
                else
                {
                    ScoreManager.Instance.MovesLeft = 5;
                }

                ScoreManager.Instance.ExtraMovesPurchased++;
                ScoreManager.Instance.UpdateScoreUI();
                ReturnBoardScreen();
                break;
            }
        }
    }

    private bool CanOfferMoreMoves()
    {
        // The test is strictly greater than 50: a balance of 50 shows the disabled buy button, and
        // a balance of 51 allows the purchase.
        return CoinageManager.Instance.GetBalance() > 50;
    }
}
