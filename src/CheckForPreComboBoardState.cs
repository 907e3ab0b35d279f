/*
 * Makes sure the board has a pre-combo by rewriting one gummy rather than shuffling. When the
 * checker finds none, Enter tries up to five times to change a gummy's type through MakeOneChange.
 * After the first success it recomputes the combinations and goes to specials handling if the
 * change completed one, otherwise to idle. If every try fails, or a pre-combo already existed, it
 * goes to idle.
 */
using UnityEngine;

public class CheckForPreComboBoardState : FSMState<BoardManager_SM>
{
    public BasePreComboChecker PreComboChecker;
    public BaseComboChecker ComboChecker;
    
    public override void Enter(System.Enum previousState)
    {
        if (PreComboChecker == null)
        {
            PreComboChecker = GetComponent<BasePreComboChecker>();
        }

        if (ComboChecker == null)
        {
            ComboChecker = GetComponent<BaseComboChecker>();
        }

        System.Collections.Generic.List<BaseGummyCharecter> preCombo = PreComboChecker.GetPreCombo(Owner.BoardNodes);

        if (preCombo.Count <= 0)
        {
            for (int x = 0; x < 5; x++)
            {
                if (MakeOneChange())
                {
                    Owner.Combinations = ComboChecker.GetCombos(Owner.BoardNodes);

                    if (Owner.Combinations.Count > 0)
                    {
                        Owner.ChangeState(BoardManager_SM.StateIDs.DO_SPECIALS);
                    }
                    else
                    {
                        Owner.ChangeState(BoardManager_SM.StateIDs.IDLE);
                    }
                    return;
                }
            }

            // Every failed try returned before changing the board, so the board is left as it was.
            Debug.LogError("Need to shiffle the boardss");
            Owner.ChangeState(BoardManager_SM.StateIDs.IDLE);
        }
        else
        {
            Owner.ChangeState(BoardManager_SM.StateIDs.IDLE);
        }
    }
    
    public override void Execute()
    {
 
    }
 
    public override void Exit(System.Enum nextState)
    {
 
    }

    bool MakeOneChange()
    {
        System.Collections.Generic.KeyValuePair<BoardNode, BaseGummyCharecter.GummyTypeEnum> change = PreComboChecker.CreateRandomPreCombo(Owner.BoardNodes);

        // CreateRandomPreCombo returns a default pair, with a null key, when no node fits its
        // pattern.
        if (change.Key == null)
        {
            Debug.LogError("CheckForPreComboBoardState CreateRandomPreCombo FaAILED to return a valid node");
            return false;
        }

        if (change.Key.CurrentGummy == null)
        {
            Debug.LogError("CheckForPreComboBoardState OMG change.Key.CurrentGummy == null for node " + change.Key.name);
            return false;
        }

        Debug.Log("CheckForPreComboBoardState changed " + change.Key.name + " " + change.Key.CurrentGummy.GummyType + " to " + change.Value);

        // The old gummy is released before a new one of the target type, with no special, is
        // requested and placed at the node's position.
        Owner.ReleaseGummyOrItem(change.Key.CurrentGummy);

        BaseGummyCharecter g = Owner.RequestGummy(change.Value, BaseGummyCharecter.GummySpecialEnum.NONE);
        g.transform.position = change.Key.transform.position;
        change.Key.CurrentGummy = g;

        return true;
    }
}
