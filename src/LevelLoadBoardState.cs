/*
 * Loads the level's board once the base scene is ready. With no selected level it goes straight to
 * LEVEL_INIT and uses the open scene. A board scene name is loaded additively, so the base scene
 * stays loaded. Otherwise a Resources prefab is loaded and instantiated. Every path ends in
 * LEVEL_INIT.
 */
using UnityEngine;
using System.Collections;

public class LevelLoadBoardState : FSMState<GameManager>
{

	public LevelLoadBoardState()
	{
	}

	public override void Enter(System.Enum previousState)
	{
        var hasBoardScene = (Owner.selectedLevelInfo == null) ? false : !string.IsNullOrEmpty(Owner.selectedLevelInfo.BoardUnityLevelName);

		if (Owner.selectedLevelInfo == null)
            Owner.ChangeState(GameManager.StateIDs.LEVEL_INIT); //We are running certain levels in Unity so we don't need to reload the level because it is already loaded.
        else if(hasBoardScene)
			StartCoroutine(LoadBoardCoRoutine());
        else
            StartCoroutine(LoadPrefabCoRoutine());
	}

	public override void Execute()
	{
	}

	public override void Exit(System.Enum nextState)
	{
	}

	private IEnumerator LoadBoardCoRoutine()
	{
		AsyncOperation async = Application.LoadLevelAdditiveAsync(Owner.selectedLevelInfo.BoardUnityLevelName);
		yield return async;

		Owner.ChangeState(GameManager.StateIDs.LEVEL_INIT);
	}

    private IEnumerator LoadPrefabCoRoutine()
    {
        // The prefab path is "L" plus the level number, so level 7 loads "L7". If nothing is
        // found, nothing is instantiated, but the state still moves on.
        ResourceRequest request = Resources.LoadAsync("L" + Owner.selectedLevelInfo.LevelNumber);
        yield return request;

        if (request.asset != null)
        {
            Object.Instantiate(request.asset);
        }

        Owner.ChangeState(GameManager.StateIDs.LEVEL_INIT);
    }

}
