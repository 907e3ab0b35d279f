/*
 * Entering this state stores the combo checker's combinations on the owner and switches
 * immediately: to specials handling when any exist, otherwise to game-end evaluation.
 */
using UnityEngine;

public class CheckForComboBoardState : FSMState<BoardManager_SM>
{
    public BaseComboChecker ComboChecker;
    
    public override void Enter(System.Enum previousState)
	{
        if (ComboChecker == null)
        {
            // Falls back to a checker on the same GameObject when none was assigned.
            ComboChecker = GetComponent<BaseComboChecker>();
        }

        Owner.Combinations = ComboChecker.GetCombos(Owner.BoardNodes);

        if (Owner.Combinations.Count == 0)
        {
            Owner.ChangeState(BoardManager_SM.StateIDs.EVALUATE_GAME_END);
        }
        else
        {
            Owner.ChangeState(BoardManager_SM.StateIDs.DO_SPECIALS);
        }
    }

    public override void Execute()
    {

    }

    public override void Exit(System.Enum nextState)
    {

    }
}
