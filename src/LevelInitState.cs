using UnityEngine;

/// <summary>
/// Runs once per level after the board exists: binds the level info and record, resets scoring,
/// achievements, lights, ads and the gummy menu, then hands off to the intro.
/// </summary>
public class LevelInitState : FSMState<GameManager>
{

	public LevelInitState()
	{
	}

    /// <summary>
    /// Note that if we are loading this from editor we may need to do some work to find the level info, then create the records for that level and find the record.
    /// </summary>
    /// <param name="previousState"></param>
	public override void Enter(System.Enum previousState)
	{
        Owner.BoardManager = BoardManager_SM.Instance;
        if( Owner.BoardManager != null )
        {
            // A board scene may arrive without its info set; the selected info fills the gap so
            // the record lookup below has a key.
            if (Owner.BoardManager.ThisLevelInfo == null)
            {
                Owner.BoardManager.ThisLevelInfo = Owner.selectedLevelInfo; // Use selected info
                Debug.LogWarning("LevelInitState BoardManager.ThisLevelInfo should not be null, using selected level info for now");
            }

            // Warn if the two don't match
            if(Owner.selectedLevelInfo != null && Owner.BoardManager.ThisLevelInfo != Owner.selectedLevelInfo)
            {
                // The selected level always wins over whatever the board scene carried, so the
                // record fetched matches what the player chose.
                Owner.BoardManager.ThisLevelInfo = Owner.selectedLevelInfo; // Use selected info
                Debug.LogWarning("LevelInitState BoardManager.ThisLevelInfo did notmatch SelectedLevelInfo, something is not matching.");
            }

            Owner.BoardManager.ThisLevelRecord = Owner.levelScoreRecordsManager.GetRecord(Owner.BoardManager.ThisLevelInfo);
        }  else
        {
            Debug.LogError("LevelInitState BoardManager_SM.Instance is null, is the board missing ?");
        }

        ScoreManager.Instance.Init();
        // Runs even when the board is null above, so a missing board fails here rather than being
        // skipped.
        AchievementManager.instance.LoadAchievmentsForLevel(Owner.BoardManager.ThisLevelRecord);

		foreach (LightsManagerComponent manager in LightsManagerComponent.allLightManagers)
			manager.LightsOn();

        AdsManager.instance.ShowAdForLevelStart(Owner.BoardManager.ThisLevelInfo.LevelNumber);

        if (UISuperGummyManager.instance.isTutorial == false)
        {
             // Normal levels exclude gummies based on the board's prefabs; tutorials use a fixed
             // exclude list instead.
             UISuperGummyManager.instance.BuildMenuList(UISuperGummyManager.instance.GetNormalLevelExcludeList(Owner.BoardManager.GummyPrefabs));
        }
        else
        {
            UISuperGummyManager.instance.BuildMenuList(UISuperGummyManager.instance.GetTutorialExcludeList());
        }

        Owner.ChangeState(GameManager.StateIDs.LEVEL_INTRO);

	}

	public override void Execute()
	{
	}

	public override void Exit(System.Enum nextState)
	{
	}

}
