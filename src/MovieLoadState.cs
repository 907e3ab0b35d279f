/*
 * Loads the scene named by Owner.selectedMovieLevelName in place of the current one, using a
 * coroutine started on Enter, then moves to MOVIE_PLAY; Exit hides the full-screen load frame that
 * earlier states showed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MovieLoadState : FSMState<GameManager>
{
    public MovieLoadState()
    {
    }

    public override void Enter(System.Enum previousState)
    {
        StartCoroutine(LoadMovieCoRoutine());
    }

   

    public override void Execute()
    {
    }

    public override void Exit(System.Enum nextState)
    {
        Owner.FullScreenLoadFrame.Show(false, null);
    }

    IEnumerator LoadMovieCoRoutine()
	{
		AsyncOperation async = Application.LoadLevelAsync(Owner.selectedMovieLevelName);
		yield return async;
        Owner.ChangeState(GameManager.StateIDs.MOVIE_PLAY);
    }
}
