/*
 * Enter fades the music out and subscribes to the onMovieFinished event of the object named
 * MovieManager, logging an error if either lookup fails. When the movie ends, the state records
 * the play, fades the music back in, shows the load frame and moves on to level select or to the
 * chosen level.
 */
using UnityEngine;

public class MoviePlayState : FSMState<GameManager>
{
    private MovieManager Manager;
    public MoviePlayState()
    {
    }

    public override void Enter(System.Enum previousState)
    {
        AudioManager.FadeMusicOut();

        GameObject movieControllerGO = GameObject.Find("MovieManager");
        if (movieControllerGO != null)
        {
            Manager = movieControllerGO.GetComponent<MovieManager>();
        }
        else
        {
            Debug.LogError("MoviePlayState could not find game object \"MovieManager\".");
        }
        if (Manager != null)
        {
            EventDelegate.Add(Manager.onMovieFinished, OnMovieFinished);
        }
        else
        {
            Debug.LogError("MoviePlayState could not find game object \"MovieManager\" component.");
        }
    }

    public override void Execute()
    {
    }

    public override void Exit(System.Enum nextState)
    {

    }


    private void OnMovieFinished()
	{
		Owner.levelScoreRecordsManager.RecordMoviePlayed(Owner.selectedLevelRecord);

        AudioManager.FadeMusicIn();

		Owner.FullScreenLoadFrame.Show(true, null);   

		// A null selectedLevelInfo returns to level select; otherwise the selected level loads.
		if (Owner.selectedLevelInfo == null)
		{
			Owner.ChangeState(GameManager.StateIDs.LEVEL_SELECT_LOAD);
		}
		else
		{
			Owner.ChangeState(GameManager.StateIDs.LEVEL_LOAD_BASE);
		}
    }
}
