/*
 * Brings in the swag menu on top of the running level. The menu scene loads additively only while
 * Owner.SwagMenuManager is still unset; otherwise the state goes straight on to SWAG_MENU. The
 * state it came from is kept in a static field.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SwagMenuLoadState : FSMState<GameManager>
{
	public static GameManager.StateIDs previousState;

    [SoundGroup]
    public string ToSwagStateSG = "[None]";

	public string SwagMenuSceneName = "AdativeSwagScreen";

    public SwagMenuLoadState()
    {
    }

    public override void Enter(System.Enum previousState)
    {
		// The cast throws if previousState is null or is not a StateIDs value.
		SwagMenuLoadState.previousState = (GameManager.StateIDs)previousState;

		if(Owner.SwagMenuManager == null)
		{
        	StartCoroutine(LoadSwagMenuCoRoutine());
		}
		else
		{		
			Owner.ChangeState(GameManager.StateIDs.SWAG_MENU);
		}		
	}

	public override void Execute()
    {
    }

	public override void Exit(System.Enum nextState)
	{
		AudioManager.PlaySound(ToSwagStateSG);
	}

    IEnumerator LoadSwagMenuCoRoutine()
    {
		AsyncOperation async = Application.LoadLevelAdditiveAsync(SwagMenuSceneName);
		yield return async;

		yield return new WaitForEndOfFrame();
		
		Owner.ChangeState(GameManager.StateIDs.SWAG_MENU);

    }
}
