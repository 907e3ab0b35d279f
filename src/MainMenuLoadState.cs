/*
 * Loads the main menu scene asynchronously in a coroutine started by Enter, then hides the
 * full-screen load frame and switches to MAIN_MENU. Execute and Exit do nothing.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

// ----------------------------------------------------------------------
public class MainMenuLoadState : FSMState<GameManager> {
	public string MainMenuLevelName = string.Empty;
	
	// ----------------------------------------------------------------------
	public override void Enter (Enum previousState)
	{
		StartCoroutine(LoadMainMenuCoRoutine());
	}
	
	// ----------------------------------------------------------------------
	public override void Execute ()
	{
	}
	
	// ----------------------------------------------------------------------
	public override void Exit (Enum nextState)
	{
	}
	
	// ----------------------------------------------------------------------
	private IEnumerator LoadMainMenuCoRoutine()
	{
		AsyncOperation async = Application.LoadLevelAsync(MainMenuLevelName);
		yield return async;
		
		// The frame stays up for the whole load and is hidden only once the scene is ready, just
		// before the state change.
		Owner.FullScreenLoadFrame.Show(false);
		
		Owner.ChangeState(GameManager.StateIDs.MAIN_MENU);
	}
	
}
