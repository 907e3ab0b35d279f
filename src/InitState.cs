using UnityEngine;
using System;

/// <summary>
/// First game state: shows the loading frame, starts the SDK, grants first-run items, then moves
/// straight to menu loading.
/// </summary>
public class InitState : FSMState<GameManager>
{
    public override void Enter(Enum previousState)
    {
        Owner.FullScreenLoadFrame.Show(true, null);
        FacebookManager.instance.CallFBInit();

        // If this is the true start of the game.
        if (EncryptedPlayerPrefs.GetInt("FirstRun", 0) == 0)
        {
            // The flag is set before the grant, so a failure partway through does not grant again
            // on the next start.
            EncryptedPlayerPrefs.SetInt("FirstRun", 1);
            //Granting one of each power gummy on first start.
            foreach (var item in SuperGummyManager.Instance.superGummyList.SuperGummyAssets)
            {
                SuperGummyManager.Instance.AddSuperGummy(item.SuperGummyItemID, 1);
                // Saving after each item keeps items granted so far even if a later one fails.
                SuperGummyManager.Instance.SaveSuperDBToDisk();
            }
        }

        // The state changes inside Enter, so Execute never runs for this state.
        Owner.ChangeState(GameManager.StateIDs.MAIN_MENU_LOAD);
    }


    public override void Execute()
    {

    }


    public override void Exit(Enum nextState)
    {

    }
}
