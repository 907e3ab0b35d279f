/*
 * Handles a won level. Enter plays the win sound and music, adds a life and flies the HUD out. It
 * also works out IsNewHighScore, saves the record and credits coins. The level-complete message
 * then leads to the win panel with Retry, Close and Next. Exit unhooks these handlers. Retry
 * reloads the same level from LEVEL_LOAD_BASE, Next selects the following level's info, and Close
 * or Escape returns to level select.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class LevelPassedState : FSMState<GameManager>
{

    [SoundGroupAttribute]
    public string ToLevelPassStateSG = "[None]";

    public UIBoardMessageManager MessageManager;
    public string musicClipName = String.Empty;

    public bool IsNewHighScore;

    private BoardManager_SM board;
    private ScoreManager score;

	public LevelPassedState()
	{
	}

	public override void Enter(System.Enum previousState)
	{
        AudioManager.PlaySound(ToLevelPassStateSG);

        // When not assigned, the message manager is looked up by the object name "HUD_Messages".
        if (MessageManager == null)
			MessageManager = Util.GetComponent<UIBoardMessageManager>("HUD_Messages");

		board = BoardManager_SM.Instance;
		score = ScoreManager.Instance;

		LifeManager.Instance.AddOneLife();

		// Must run before SaveLevelWonRecord raises HighestScore, or it would always be false. For
		// example, a highest score of 800 and a current score of 950 give true. It is false when
		// there is no record.
		IsNewHighScore = board.ThisLevelRecord != null && score.CurrentScore > board.ThisLevelRecord.HighestScore;

        AudioManager.PlayMusic(musicClipName, 1f);

		board.StopShake();

		ClearScreen();
		SaveLevelWonRecord();

		if (MessageManager != null)
		{
            
            // When the complete animation ends, OnLevelCompleteFinished shows the win panel.
            EventDelegate.Add(MessageManager.LevelCompleteMessage.onSingleAnimationMessageFinished, OnLevelCompleteFinished);
            MessageManager.LevelCompleteMessage.Show();
            if(MessageManager.levelCompleteEffect != null)
            {
                var effect = MessageManager.levelCompleteEffect.Instantiate();
                effect.PlayAndDestory();
            }
			
            if(MessageManager.LevelWinMessage != null)
            {
                EventDelegate.Add(MessageManager.LevelWinMessage.RetryButton.onClick, OnRetrylevel);
                EventDelegate.Add(MessageManager.LevelWinMessage.CloseButton.onClick, OnBackClicked);
			    EventDelegate.Add(MessageManager.LevelWinMessage.NextButton.onClick, OnNextlevel);
			
                // Runs after SaveLevelWonRecord, so the panel gets the updated record.
                MessageManager.LevelWinMessage.SetLevelinformation(board.ThisLevelRecord);
            }
			
		}

		TrackManager.TrackLevel(Owner.selectedLevelInfo, true);
	}

	public override void Execute()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
			OnBackClicked();
	}

	public override void Exit(System.Enum nextState)
	{
		if (MessageManager != null)
		{
			// Clear empties every handler on this list, not only OnLevelCompleteFinished.
			MessageManager.LevelCompleteMessage.onSingleAnimationMessageFinished.Clear();
			if (MessageManager.LevelWinMessage != null)
			{
				EventDelegate.Remove(MessageManager.LevelWinMessage.RetryButton.onClick, OnRetrylevel);
				EventDelegate.Remove(MessageManager.LevelWinMessage.CloseButton.onClick, OnBackClicked);
				EventDelegate.Remove(MessageManager.LevelWinMessage.NextButton.onClick, OnNextlevel);
			}
		}
	}

	private void ClearScreen() {
		var boardFlyInOut = board.GetComponent<UIFlyInOut>();
		var scoreFlyInOut = Util.GetComponent<UIFlyInOut>("HUD_Score");
		var gummyFlyInOut = Util.GetComponent<UIFlyInOut>("HUD_GummyFrame");
		var settingsFlyInOut = Util.GetComponent<UIFlyInOut>("SettingsWidget");
		
		if (boardFlyInOut != null)
		{
			boardFlyInOut.FlyOut();
		}
		
		if (scoreFlyInOut != null)
		{
			scoreFlyInOut.FlyOut();
		}
		
		if (gummyFlyInOut != null)
		{
			gummyFlyInOut.FlyOut();
		}
		
		if (settingsFlyInOut != null)
		{
			settingsFlyInOut.FlyOut();
		}
		
		if (boardFlyInOut != null) {
			boardFlyInOut.FlyOut();
		}
	}

	private void SaveLevelWonRecord()
	{
        if (board.ThisLevelRecord != null)
        {
            // HighestScore and StarCount keep the best result, while the Last fields keep this
            // run. A stored StarCount of 3 with LastStarCount 2 stays 3.
            board.ThisLevelRecord.HighestScore = Math.Max(board.ThisLevelRecord.HighestScore, score.CurrentScore);
            board.ThisLevelRecord.LastScore = score.CurrentScore;
            board.ThisLevelRecord.LastStarCount = score.GetStarCountAchived();
            board.ThisLevelRecord.StarCount = Math.Max(board.ThisLevelRecord.StarCount, board.ThisLevelRecord.LastStarCount);

            // Achievements
            var scoreManagerAccomplishments = score.GetAllAchievmentsAccomplished();
            var boardSettingsAccomplishments = board.ThisLevelRecord.achievmentsAccomplished;

            // Starts from this run's results, then copies in every achievement the record already
            // marks true. Once earned, an achievement stays true: a run value of false loses to a
            // stored true.
            var accomplished = new Dictionary<string, bool>(scoreManagerAccomplishments);
            foreach (var boardAccomp in boardSettingsAccomplishments)
            {
                if (boardAccomp.Value == true)
                {
                    accomplished[boardAccomp.Key] = boardAccomp.Value;
                }
            }

            board.ThisLevelRecord.achievmentsAccomplished = accomplished;

            //The coins that were collected in the level were recored and move to the Goo counter
            board.ThisLevelRecord.lastCoinsEarned = score.coinsEarned;

            Owner.levelScoreRecordsManager.RecordLevelWon(board.ThisLevelRecord);
            // Coins are saved and credited only when a level record exists.
            CoinageManager.Instance.Credit(score.coinsEarned);
        }
	}

	private void OnBackClicked()
	{
		Owner.ChangeState(GameManager.StateIDs.LEVEL_SELECT_LOAD);
	}

	private void OnLevelCompleteFinished()
	{
		MessageManager.LevelWinMessage.Show();
		MessageManager.LevelWinMessage.CelebrateNewAchievments();
	}

	private void OnRetrylevel()
	{
		// A retry shows the play message on every level except level 1.
		Owner.levelShouldDisplayPlayMessage = !(BoardManager_SM.Instance.ThisLevelInfo.LevelNumber == 1);

		Owner.FullScreenLoadFrame.Show(true, null);
		Owner.ChangeState(GameManager.StateIDs.LEVEL_LOAD_BASE);
	}

	private void OnNextlevel()
	{
		Owner.levelShouldDisplayPlayMessage = true;

		Owner.FullScreenLoadFrame.Show(true, null);

		// The next level is found by number, so winning level 12 asks for record 13. With no such
		// record, the game logs a warning and goes to level select.
		int next = Owner.BoardManager.ThisLevelInfo.LevelNumber + 1;
		
		var nextRecord = Owner.levelScoreRecordsManager.GetRecord(next);
		if (nextRecord != null)
		{
			// Replaces the selected level so that LEVEL_LOAD_BASE loads the next level's scenes.
			Owner.selectedLevelInfo = nextRecord.LevelInfo;
			Owner.ChangeState(GameManager.StateIDs.LEVEL_LOAD_BASE);
		}
		else
		{
			Debug.LogWarning("No next level to load after Level " + Owner.BoardManager.ThisLevelInfo.LevelNumber);
			Owner.ChangeState(GameManager.StateIDs.LEVEL_SELECT_LOAD);
		}
	}
}
