/*
 * Hands the board over to the super gummy picked in the HUD. Enter takes the BaseGummySuper from
 * the selected gummy. Without one, it clears the selection and goes to the specials state.
 * Otherwise it parents that gummy under this state and starts it, and Execute and Exit pass the
 * frame and end calls on to it.
 */
using UnityEngine;
using System;

public class DoSuperGummyDragDropBoardState : FSMState<BoardManager_SM>
{
    public UISuperGummyManager SuperGummyManager;
    public BaseGummySuper gummySuperScript;
    public DoSuperGummyDragDropBoardState()
    {
    }
    public override void Enter(Enum previousState)
    {
        if (this.SuperGummyManager == null)
            this.SuperGummyManager = Util.GetComponent<UISuperGummyManager>("HUD_GummyFrame");
        gummySuperScript = SuperGummyManager.selectedSuperGummy.GetComponent<BaseGummySuper>();

        if (gummySuperScript == null)
        {
            SuperGummyManager.ClearSelection(true);
            Owner.ChangeState(BoardManager_SM.StateIDs.DO_SPECIALS);
        }
        else
        {
            gummySuperScript.transform.parent = this.transform;
            gummySuperScript.StartSuper(this.Owner, this);
        }
        // Tracked on every Enter, including when no super script was found.
        AchievementManager.instance.Track(AchievementManager.EventNameEnum.USED_SUPER_GUMMY, 1f);
    }

    public override void Execute()
    {
        if (gummySuperScript != null)
            gummySuperScript.ExecuteSuper();
    }

    public override void Exit(Enum nextState)
    {
        if (gummySuperScript != null)
            gummySuperScript.EndeSuper();
    }
}
