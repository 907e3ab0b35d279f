using UnityEngine;
using System.Collections;

public class LevelLoadBaseState : FSMState<GameManager>
{

	public LevelLoadBaseState()
	{
	}
	
	public override void Enter(System.Enum previousState)
	{
		// Levels with no base scene, or no selected level (the board loader then uses the open
		// scene), skip straight to loading the board.
		if (Owner.selectedLevelInfo == null || string.IsNullOrEmpty(Owner.selectedLevelInfo.BaseUnityLevelName))
			Owner.ChangeState(GameManager.StateIDs.LEVEL_LOAD_BOARD);
		else
			StartCoroutine(LoadBaseSceneCoRoutine());
	}

	public override void Execute()
	{
	}

	public override void Exit(System.Enum nextState)
	{
	}
	
	private IEnumerator LoadBaseSceneCoRoutine()
	{
		// Non-additive load replaces the current scene with the level's base scene before the
		// board is added.
		AsyncOperation async = Application.LoadLevelAsync(Owner.selectedLevelInfo.BaseUnityLevelName);
		yield return async;

		Owner.ChangeState(GameManager.StateIDs.LEVEL_LOAD_BOARD);
	}

}
