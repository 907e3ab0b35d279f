/*
 * Waits for the player's move. Enter hooks a drag handler onto each gummy and super gummy events
 * from the HUD, computes a combo hint, and stops the board manager from updating the state machine
 * automatically. Execute flashes the hint every HintTimeInterval seconds and leaves for
 * EVALUATE_GAME_END when a time limit runs out. A drag past the dead zone swaps two gummies and
 * records the move on Owner. The state goes to VALIDATE_MOVE only after both slide animations
 * report completion, and Exit removes the handlers Enter added.
 */
using UnityEngine;
using System.Collections.Generic;

public class IdleBoardState : FSMState<BoardManager_SM> {

	public BasePreComboChecker PreComboChecker;
	public UISuperGummyManager SuperGummyManager;
    private bool WaitingOnGummyASlide = false;
    private bool WaitingOnGummyBSlide = false;
    private BoardNode StartNode;
    private BoardNode NextNode;
    /// <summary>
    /// Gummies highlighted as the hint; filled in Enter from PreComboChecker.GetPreCombo.
    /// </summary>
    public List<BaseGummyCharecter> ComboHint;
	private float TimeLaps;
	public float HintTimeInterval = 6;
	private bool FirstMove = true;


	public IdleBoardState() { }
	
	/// <summary>
	/// State Trigger Events
	/// </summary>
	public override void Enter(System.Enum previousState) {

		if(PreComboChecker == null) {
			PreComboChecker = GetComponent<BasePreComboChecker>();
		}
		
		if(this.SuperGummyManager == null) {
			this.SuperGummyManager = Util.GetComponent<UISuperGummyManager>("HUD_GummyFrame");
		}
		
		if(this.SuperGummyManager != null) {
			//add the events for the super - has to happen after the board is built and before super specials are checked
			EventDelegate.Add(this.SuperGummyManager.onSuperGummyDragDrop, OnSuperGummyDrop);
			EventDelegate.Add(this.SuperGummyManager.onSuperGummyNotOwned, OnSuperGummyNotOwnedSelected);

			this.SuperGummyManager.DragEnabled = true;
		}
		
		ComboHint = PreComboChecker.GetPreCombo(Owner.BoardNodes);
		TimeLaps = 0;
		WaitingOnGummyASlide = false;
		WaitingOnGummyBSlide = false;
		
		foreach(BoardNode node in Owner.BoardNodes) {
			if(node.CurrentGummy != null) {
				node.CurrentGummy.OnDragEvent = new BaseGummyCharecter.DragEventHandler(OnGummyDragEvent);
			}
		}

		// Starting halfway through the interval makes the first hint appear after 3 seconds with
		// the default of 6, and later ones every 6.
		TimeLaps = HintTimeInterval / 2;

		//dont update the state in the board manager aka halt all transition in idle during stare callbacks for this state machine
		//the state machine is still active waiting for clicks and updating at a halted level
		Owner.AutoUpdateStateMachine = false;

		if(ScoreManager.Instance != null) {
			ScoreManager.Instance.ResetComboMultiplier();
			ScoreManager.Instance.ResetWaveCount();
			ScoreManager.Instance.ResetComboCount();
		}

		// Only on levels with both a slime limit and a move limit, with 2 or fewer moves left, and
		// then on about half of the entries.
		if (ScoreManager.Instance != null && ScoreManager.Instance.HasSlimeLimit && ScoreManager.Instance.HasMoveLimit && ScoreManager.Instance.MovesLeft <= 2 && Random.value > 0.5f) {
            UISuperGummyManager.instance.ShowCanWeHelpAnimation();
		}

	}
	
	public override void Execute() {
		TimeLaps += Time.deltaTime;
		if(TimeLaps >= HintTimeInterval) {
			TimeLaps = 0;
			//hints
			foreach(BaseGummyCharecter g in ComboHint) {
				g.Highlight();
			}
		}
		
		if(ScoreManager.Instance != null) {
			if(ScoreManager.Instance.HasTimeLimit && ScoreManager.Instance.TimeLeft <= 0) {
				Owner.ChangeState(BoardManager_SM.StateIDs.EVALUATE_GAME_END);
			}
		}
	}
	
	public override void Exit(System.Enum nextState) {
		// Fires onPlayersFirstMove once per instance, on the first exit to VALIDATE_MOVE, whether
		// that comes from a swap or a super gummy drop.
		if(FirstMove && (BoardManager_SM.StateIDs)nextState == BoardManager_SM.StateIDs.VALIDATE_MOVE) {
			FirstMove = false;
			EventDelegate.Execute(Owner.onPlayersFirstMove);
		}
		
		if(this.SuperGummyManager != null) {
			EventDelegate.Remove(this.SuperGummyManager.onSuperGummyDragDrop, OnSuperGummyDrop);
			EventDelegate.Remove(this.SuperGummyManager.onSuperGummyNotOwned, OnSuperGummyNotOwnedSelected);
			this.SuperGummyManager.DragEnabled = false;
		}

		foreach(BoardNode node in Owner.BoardNodes) {
			if(node.CurrentGummy != null) {
				node.CurrentGummy.OnDragEvent = null;
			}
		}
	}
	
	public void OnGummyDragEvent(BaseGummyCharecter g, Vector2 drag) {
		// Ignores drags within the dead zone and any drag while a swap is still animating.
		if(drag.magnitude > Owner.DragDeadZone) {
            if (!WaitingOnGummyASlide && !WaitingOnGummyBSlide) {
				DoGummySlide(g, drag);
			}
		}
	}
    public void DoGummySlide(BaseGummyCharecter gummy, Vector2 dragDirection) {
        StartNode = null;
        NextNode = null;
		// Finds the dragged gummy's node by reference.
		foreach (BoardNode node in Owner.BoardNodes) {
			if (node.CurrentGummy == gummy) {
				StartNode = node;
				break;
			}
		}

		//can i move?
		NextNode = Owner.GetMoveToNode(StartNode, dragDirection);

		//can't move to an empty block or blocked node of the board
        if (NextNode == null || NextNode.Blocking) {
            return;
        }
        //if theres a g move it
        if (NextNode.CurrentGummy != null) {
			StartNode.CurrentGummy.OnDragEvent = null;
			NextNode.CurrentGummy.OnDragEvent = null;


			// Drag handlers are cleared on every gummy so no second swap can start; Enter attaches
			// them again on the next return to idle.
			foreach (BoardNode node in Owner.BoardNodes) {
				if (node.CurrentGummy != null) {
					node.CurrentGummy.OnDragEvent = null;
				}
			}

            WaitingOnGummyASlide = true;
            WaitingOnGummyBSlide = true;
            StartNode.CurrentGummy.OnSlideAnimationCompleteEvent = new BaseGummyCharecter.EventHandler(OnGummySlideAComplete);
            NextNode.CurrentGummy.OnSlideAnimationCompleteEvent = new BaseGummyCharecter.EventHandler(OnGummySlideBComplete);

            // The dragged gummy slides between ToFrontVector3 positions and the other between
            // ToRearVector3 positions, each toward the other's node.
            StartNode.CurrentGummy.Slide(Owner.ToFrontVector3(StartNode.transform.position), Owner.ToFrontVector3(NextNode.transform.position));
            NextNode.CurrentGummy.Slide(Owner.ToRearVector3(NextNode.transform.position), Owner.ToRearVector3(StartNode.transform.position));

            // DoTwoComboBoardState later reads these nodes' gummies as its A and B.
            Owner.LastMovedStartNode = StartNode;
            Owner.LastMovedEndNode = NextNode;

            // Node contents are swapped at once, before the slides finish; the gummy parameter
            // still refers to the dragged one.
            StartNode.CurrentGummy = NextNode.CurrentGummy;		//do the swap
            NextNode.CurrentGummy = gummy;
        }
    }

	public void OnGummySlideAComplete(BaseGummyCharecter g) {
		g.OnSlideAnimationCompleteEvent = null;
		WaitingOnGummyASlide = false;
		MoveToNextState();
	}
	public void OnGummySlideBComplete(BaseGummyCharecter g) {
		g.OnSlideAnimationCompleteEvent = null;
		WaitingOnGummyBSlide = false;
		MoveToNextState();
	}

	//only move onto the next state when both g's have been slid
	private void MoveToNextState() {
		// Both slide callbacks call this; only the one that finishes second, with both flags
		// false, changes state.
		if(!WaitingOnGummyASlide && !WaitingOnGummyBSlide) {
			Owner.ChangeState(BoardManager_SM.StateIDs.VALIDATE_MOVE);
		}
	}

	private void OnSuperGummyDrop() {
		// A drop with no selected board gummy leaves the state idle.
		if(this.SuperGummyManager.selectedBoardGummy != null) {
			Owner.ChangeState(BoardManager_SM.StateIDs.VALIDATE_MOVE);
		}
	}
	
	private void OnSuperGummyNotOwnedSelected() {
		// With no shop screen the selection is ignored; otherwise the menu item is set before
		// onShowShopSingleItem fires.
		if(UISingleItemShopScreen.instance == null) {
			return;
		}
		
		UISingleItemShopScreen.instance.SetItem(this.SuperGummyManager.currentMenuItem);
		EventDelegate.Execute(Owner.onShowShopSingleItem);
	}
}
