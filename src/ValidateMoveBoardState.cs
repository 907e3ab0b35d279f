using UnityEngine;
using System;

/// <summary>
/// Decides what a finished swap leads to; the branch order sets priority, so a super drag-drop
/// outranks every combo check.
/// </summary>
public class ValidateMoveBoardState : FSMState<BoardManager_SM>
{
	public ScoreManager ScoreCounter;
	public BaseComboChecker ComboChecker;
	public UISuperGummyManager SuperGummyManager;
	public bool DebugMoves;

	public override void Enter(Enum previousState)
	{
		if(ScoreCounter == null)
		{
			ScoreCounter = ScoreManager.Instance;
		}
	
		if(ComboChecker == null)
		{				
			ComboChecker = GetComponent<BaseComboChecker>();	// get reference to the ComboChecker
		}

		if (SuperGummyManager == null)
        {
			SuperGummyManager = Util.GetComponent<UISuperGummyManager>("HUD_GummyFrame");  // get reference to the SuperGummyManager
		}

		// Combos are stored on the owner for the states entered next.
		Owner.Combinations = ComboChecker.GetCombos(Owner.BoardNodes);	// check for combos

		bool MovesMade = false;

		if (IsSuperDragDrop())
		{
			Owner.ChangeState(BoardManager_SM.StateIDs.DO_SUPER_DRAG_DROP);
		}
		else if (HasAlmightyCombo())							// check if are moving an almighty
        {
			MovesMade = true;									// if true then, count the moves as made
			Owner.ChangeState(BoardManager_SM.StateIDs.DO_SUPER_COMBO); // change state to super combo
		}
		else if(HasTwoPowerCombo())								// check if the pair of powers will combo 
		{
			MovesMade = true;									// if true then, count the moves as made
			Owner.ChangeState(BoardManager_SM.StateIDs.DO_TWO_COMBO); // change state to two combo
		}
		else if(HasCombo())										// check if there is a normal combo to be made
		{
			MovesMade = true;									// if true then, count the moves as made
			Owner.ChangeState(BoardManager_SM.StateIDs.DO_SPECIALS); // change state to specials states
		}
		else if (DebugMoves == true)							// check if we are debug moving
		{
			MovesMade = true;									// if true then, count the moves as made
			Owner.ChangeState(BoardManager_SM.StateIDs.CHECK_FOR_PRE_COMBO);	// change to check pre-combo state
		}
		else													// else undo last move
		{
			Owner.ChangeState(BoardManager_SM.StateIDs.UNDO_MOVE);
		}

		// A move is counted only when the swap leads to a combo state or a debug move, never on
		// undo or super drag-drop.
		if(MovesMade == true && ScoreCounter != null)			// if the move was made, and score counter isn't null, then
		{
			ScoreCounter.CountMove();							// tell score manager that a move was made
		}
	}

	public override void Execute()
	{
	
	}

	public override void Exit(Enum nextState)
	{
		
	}

	/// <summary>
	/// True only when both swapped gummies are specials.
	/// </summary>
	public bool HasTwoPowerCombo()
	{
		BaseGummyCharecter StartGummy = Owner.LastMovedStartNode.CurrentGummy;
		BaseGummyCharecter EndGummy = Owner.LastMovedEndNode.CurrentGummy;

		if(StartGummy.GummySpecial == BaseGummyCharecter.GummySpecialEnum.NONE)
		{
            return false;
		}
		else if(EndGummy.GummySpecial == BaseGummyCharecter.GummySpecialEnum.NONE)
		{
			return false;
		}
		else
		{
			return true;
		}
	}

	/// <summary>
	/// True when either swapped gummy is a SUPER_CLEAR, so it is tested before the two-power check.
	/// </summary>
	public bool HasAlmightyCombo()
	{
		BaseGummyCharecter StartGummy = Owner.LastMovedStartNode.CurrentGummy;
		BaseGummyCharecter EndGummy = Owner.LastMovedEndNode.CurrentGummy;

		if( ((StartGummy.GummySpecial == BaseGummyCharecter.GummySpecialEnum.SUPER_CLEAR) ||(EndGummy.GummySpecial == BaseGummyCharecter.GummySpecialEnum.SUPER_CLEAR)) )
		{
			return true;
		}

		return false;
	}

	public bool HasCombo()
	{
		// The combo count is tracked on every call, including when it is zero.
		AchievementManager.instance.Track(AchievementManager.EventNameEnum.COMBO_MADE, Owner.Combinations.Count);
		
		if(Owner.Combinations.Count > 0)
		{
			return true;
		}
		
		return false;
	}

	private bool IsSuperDragDrop()
    {
		if(this.SuperGummyManager != null)
        {
			return this.SuperGummyManager.selectedBoardGummy != null;
		} 

		return false;
    }
}
