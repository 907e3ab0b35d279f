/*
 * Loads the level-select scene asynchronously in a coroutine started by Enter, then switches to
 * LEVEL_SELECT. Leaving the state hides the full-screen load frame.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class LevelSelectLoadState : FSMState<GameManager> {
	public string LevelSelectLevelName = string.Empty;
	
	public override void Enter (Enum previousState)
	{
		StartCoroutine(LoadLevelSelectCoRoutine());
	}
	
	public override void Execute ()
	{
	}
	
	public override void Exit (Enum nextState)
	{
		Owner.FullScreenLoadFrame.Show(false);
	}
	
	private IEnumerator LoadLevelSelectCoRoutine()
	{
		AsyncOperation async = Application.LoadLevelAsync(LevelSelectLevelName);
		// The coroutine resumes only once the scene has finished loading.
		yield return async;
		
		Owner.ChangeState(GameManager.StateIDs.LEVEL_SELECT);
	}
	
}
