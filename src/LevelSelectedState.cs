/*
 * Shows the play-level popup for the level that LevelSelectIdleState stored on the GameManager,
 * filled from its score record when one exists and from the level info otherwise. Play chooses
 * between loading the level's movie and loading the level itself; close or Escape returns to level
 * select. Exit hides the popup and clears the button handlers.
 */
using UnityEngine;
using System;

public class LevelSelectedState : FSMState<GameManager> {
	private UILevelPlayScreen playLevelScreen;

	public override void Enter (Enum previousState)
	{
		// The popup is fetched once and reused on later entries.
		if(playLevelScreen == null)
			playLevelScreen = UIBoardMessageManager.Instance.LevelPlayMessage;
		
		LevelAndScoreRecordsManager.LevelRecord levelRecord = Owner.levelScoreRecordsManager.GetRecord(Owner.selectedLevelInfo);

		AchievementManager.instance.LoadAchievmentsForLevel (levelRecord);

		if(levelRecord == null) {
			playLevelScreen.DisplayInfoFromLevelInfo(Owner.selectedLevelInfo);
		} else {
			playLevelScreen.DisplayInfoFromRecord(levelRecord);
		}
		
		playLevelScreen.Show();
		EventDelegate.Add(playLevelScreen.PlayButton.onClick, OnPlay);
		EventDelegate.Add(playLevelScreen.CloseButton.onClick, OnReturn);
		
		Owner.levelShouldDisplayPlayMessage = false;
	}
	
	public override void Execute ()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			OnReturn();
		}
	}
	
	public override void Exit (Enum nextState)
	{
		playLevelScreen.gameObject.SetActive(false);
		// Clear removes every onClick handler on these buttons, not only the ones added in Enter.
		playLevelScreen.PlayButton.onClick.Clear();
		playLevelScreen.CloseButton.onClick.Clear();
	}
	
	private void OnPlay()
	{
        // Stop the Ambience
        DarkTonic.MasterAudio.MasterAudio.StopBus("Ambient");

		if(Owner.selectedLevelInfo != null)
		{
			
			LevelAndScoreRecordsManager.LevelRecord levelRecord = Owner.levelScoreRecordsManager.GetRecord(Owner.selectedLevelInfo.LevelNumber);
			
			Owner.selectedMovieLevelName= Owner.selectedLevelInfo.MovieUnityLevelName;
			// The level's movie plays first only if it has one and it has not been watched (no
			// record yet counts as not watched); otherwise the level loads directly.
			if(!string.IsNullOrEmpty(Owner.selectedMovieLevelName) && (levelRecord == null || !levelRecord.MoviePlayed))
				Owner.ChangeState(GameManager.StateIDs.MOVIE_LOAD);
			else
				Owner.ChangeState(GameManager.StateIDs.LEVEL_LOAD_BASE);

			// Levels numbered 10 and above log a rating event. Level 9 does not; level 10 does.
			if(Owner.selectedLevelInfo.LevelNumber >= 10 && UniRate.Instance != null) {
				UniRate.Instance.LogEvent(false);
			}
		}

		// The load frame is shown even when no level info is stored and no state change took
		// place.
		Owner.FullScreenLoadFrame.Show(true);
	}
	
	private void OnReturn()
	{
		Owner.ChangeState(GameManager.StateIDs.LEVEL_SELECT);
	}
}
