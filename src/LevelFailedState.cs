/*
 * Entered when a level is lost, this state plays a sound and music, flies the board and HUD off
 * screen, and shows the fail message filled from the level record. The message carries a reason
 * picked from the board's end result, and its close and retry buttons are wired here. The failure
 * is also reported to analytics. Close or Escape returns to level select, while retry reloads the
 * level or, when no lives remain, returns to level select flagged to show the out-of-lives prompt.
 */
using UnityEngine;
using System;

/// <summary>
/// Put the calls to notify clients of a level failure here (analytics and such)
/// </summary>
public class LevelFailedState : FSMState<GameManager>
{
	/// <summary>
	/// Looked up on Enter by the object name HUD_Messages when it is not assigned. If the lookup
	/// fails, the message UI is skipped but analytics still run.
	/// </summary>
	public UIBoardMessageManager MessageManager;
	public string musicClipName = string.Empty;
	[SoundGroup]
	public string ToLevelFailedStateSG = "[None]";
	
	
	public override void Enter (Enum previousState)
	{
		AudioManager.PlaySound(ToLevelFailedStateSG);
		if (MessageManager == null)
		{
			MessageManager = Util.GetComponent<UIBoardMessageManager>("HUD_Messages");
		}
		ClearScreen();
		AudioManager.PlayMusic(musicClipName, 1f);
		
		
		if (MessageManager != null)
		{
			MessageManager.LevelFailMessage.DisplayInfoFromRecord(Owner.BoardManager.ThisLevelRecord);
			// Each failure reason from the board maps to its own text, and any other value falls
			// back to a generic message.
			switch (Owner.BoardManager.EndResult)
			{
			case BoardManager_SM.EndResultEnum.DID_NOT_CLEAR_ITEMS:
				MessageManager.LevelFailMessage.SetMessage("You did not clear all the Viruses!");
				break;
			case BoardManager_SM.EndResultEnum.DID_NOT_CLEAR_SLIME:
				MessageManager.LevelFailMessage.SetMessage("You did not clear all the Slime!");
				break;
			case BoardManager_SM.EndResultEnum.DID_NOT_CLEAR_SLIME_OR_ITEMS:
				MessageManager.LevelFailMessage.SetMessage("You did not clear all the Slime or Viruses!");
				break;
			case BoardManager_SM.EndResultEnum.DID_NOT_REACHE_MINIMUM_SCORE:
				MessageManager.LevelFailMessage.SetMessage("You did not reach the minimum score.");
				break;
			default:
				MessageManager.LevelFailMessage.SetMessage("I dont know why you failed.");
				break;
			}
			
			
			MessageManager.LevelFailMessage.Show();
			
			if (MessageManager.LevelFailMessage != null)
				EventDelegate.Add(MessageManager.LevelFailMessage.CloseButton.onClick, OnBackClicked);
			
			if (MessageManager.LevelFailMessage != null)
				EventDelegate.Add(MessageManager.LevelFailMessage.RetryButton.onClick, OnRetrylevel);
		}
	
		// track level failure for analytics
		TrackManager.TrackLevel(Owner.selectedLevelInfo, false);
	}


	public override void Execute()
	{
		// Escape is handled the same way as the close button.
		if (UnityEngine.Input.GetKeyDown(KeyCode.Escape))
		{
			OnBackClicked();
		}
	}


	public override void Exit(Enum nextState)
	{

	}

	
	private void ClearScreen()
	{
		UIFlyInOut boardFly = BoardManager_SM.Instance.GetComponent<UIFlyInOut>();
		UIFlyInOut scoreFly = Util.GetComponent<UIFlyInOut>("HUD_Score");
		UIFlyInOut gummyFly = Util.GetComponent<UIFlyInOut>("HUD_GummyFrame");
		UIFlyInOut settingsFly = Util.GetComponent<UIFlyInOut>("SettingsWidget");
		
		
		if (boardFly != null)
		{
			boardFly.FlyOut();
		}
		if (scoreFly != null)
		{
			scoreFly.FlyOut();
		}
		if (gummyFly != null)
		{
			gummyFly.FlyOut();
		}
		if (settingsFly != null)
		{
			settingsFly.FlyOut();
		}
		if (boardFly != null)
		{
			boardFly.FlyOut();
		}
	}


	private void OnBackClicked()
	{
		Owner.ChangeState(GameManager.StateIDs.LEVEL_SELECT_LOAD);
	}

	private void OnRetrylevel()
	{
		if (LifeManager.Instance.IsOutOfLives())
		{
			Owner.levelSelectShouldShowOutOfLives = true;
			Owner.FullScreenLoadFrame.Show(true, null);
			Owner.ChangeState(GameManager.StateIDs.LEVEL_SELECT_LOAD);
		}
		else
		{
			// On retry the play message is suppressed only for level 1.
			Owner.levelShouldDisplayPlayMessage = BoardManager_SM.Instance.ThisLevelInfo.LevelNumber != 1;
			Owner.FullScreenLoadFrame.Show(true, null);
			Owner.ChangeState(GameManager.StateIDs.LEVEL_LOAD_BASE);
		}
	}
}
