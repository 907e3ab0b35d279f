/*
 * Runs the board's waiting-for-input state, both during a scripted tutorial and in normal play.
 * Enter wires drag callbacks onto gummies and onto the super gummy manager: while TurotialStage
 * indexes into BoardStage only the stage's tracked nodes get them, otherwise every node does.
 * Execute periodically highlights hint gummies. A drag past the dead zone swaps two neighbouring
 * gummies with paired slide animations, and the state hands over to VALIDATE_MOVE once both slides
 * report back. TurotialStage advances on Exit and on super gummy drag start, and steps back when
 * that drag is canceled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class IdleTutorialBoardState : FSMState<BoardManager_SM>
{
	/// <summary>
	/// Set when a swap starts and cleared by each gummy's slide-complete callback; while either is
	/// true, new drags are ignored and the state cannot move on.
	/// </summary>
	private bool WaitingOnGummyASlide;

	private bool WaitingOnGummyBSlide;

	/// <summary>
	/// Nodes of the swap in progress: StartNode holds the dragged gummy, NextNode its neighbour in
	/// the drag direction.
	/// </summary>
	private BoardNode StartNode;

	private BoardNode NextNode;

	public BasePreComboChecker PreComboChecker;

	public List<BaseGummyCharecter> ComboHint;

	/// <summary>
	/// Node a tutorial drag must end on; while in the tutorial, swaps onto any other node are
	/// refused.
	/// </summary>
	private BoardNode TutorialDragTo;

	public DoFallsSpecificBoardState DoFallsState;

	public UISuperGummyManager SuperGummyManager;

	public List<SpecificTurotialStep> BoardStage = new List<SpecificTurotialStep>();

	public TurotialAnimationManager AnimationManager;

	private UIMeshButton SwagButton;

	public string SwagButtonName = "HUD_SwagButton";

	/// <summary>
	/// Index into BoardStage of the current tutorial step; a value at or past BoardStage.Count
	/// means the tutorial is over.
	/// </summary>
	public int TurotialStage;

	public string TurotialStageName = string.Empty;

	/// <summary>
	/// Seconds since the last hint; reset each time HintTimeInterval is reached.
	/// </summary>
	private float TimeLaps;

	public float HintTimeInterval = 6f;

	public override void Enter(Enum previousState)
	{
		if (PreComboChecker == null)
		{
			PreComboChecker = GetComponent<BasePreComboChecker>();
		}
		if (DoFallsState == null)
		{
			DoFallsState = GetComponent<DoFallsSpecificBoardState>();
		}
		if (SuperGummyManager == null)
		{
			SuperGummyManager = Util.GetComponent<UISuperGummyManager>("HUD_GummyFrame");
		}
		if (SwagButton == null)
		{
			SwagButton = Util.GetComponent<UIMeshButton>(SwagButtonName);
		}
		if (SuperGummyManager != null)
		{
			EventDelegate.Add(SuperGummyManager.onSuperGummyDragDrop, OnSuperGummyDrop);
			EventDelegate.Add(SuperGummyManager.onSuperGummyDragStart, OnSuperGummyDragStart);
			EventDelegate.Add(SuperGummyManager.onSuperGummyDragCanceled, OnSuperGummyDragCanceled);
			SuperGummyManager.DragEnabled = true;
		}
		if (ScoreManager.Instance != null)
		{
			ScoreManager.Instance.ResetComboMultiplier();
			ScoreManager.Instance.ResetWaveCount();
			ScoreManager.Instance.ResetComboCount();
		}
		// The combo hint list is computed once per entry and reused by Execute for normal-play
		// hints.
		ComboHint = PreComboChecker.GetPreCombo(base.Owner.BoardNodes);
		TimeLaps = 0f;
		WaitingOnGummyASlide = false;
		WaitingOnGummyBSlide = false;
		base.Owner.AutoUpdateStateMachine = false;
		if (InTutorial())
		{
			Debug.Log("In tutorial");
			if (SwagButton != null)
			{
				SwagButton.isEnabled = false;
			}
			// A super gummy end stage only plays its completion animation and advances. Because
			// InTutorial is checked again below, advancing past the last stage lets this same
			// Enter run the normal-play setup.
			if (BoardStage[TurotialStage].IsSuperGummyTutorialEnd)
			{
				Debug.Log("In tutorial end");
				AnimationManager.SetAnimationStep(BoardStage[TurotialStage].StepCompleteAnimationeStepName);
				TurotialStage++;
			}
			else
			{
				// Only gummies on the stage's listed node indices get the drag callback, so the
				// player can move only those.
				foreach (int nodeIndex in BoardStage[TurotialStage].TrackGummyDrag)
				{
					if (base.Owner.BoardNodes[nodeIndex].CurrentGummy != null)
					{
						base.Owner.BoardNodes[nodeIndex].CurrentGummy.OnDragEvent = OnGummyDragEvent;
					}
				}
				SuperGummyManager.DragEnabled = BoardStage[TurotialStage].IsSuperGummyTutorial;
				// The stage's drop-in list is handed to the falls state for use after this move.
				DoFallsState.GummiesList = BoardStage[TurotialStage].NewGummiesDropIn;
				TutorialDragTo = base.Owner.BoardNodes[BoardStage[TurotialStage].TrackGummyDragToNode];
				TurotialStageName = BoardStage[TurotialStage].note;
			}
		}
		if (!InTutorial())
		{
			Debug.Log("out of tutorial");
			if (SwagButton != null)
			{
				SwagButton.isEnabled = true;
			}
			// Outside the tutorial the falls state gets no scripted gummies, and every gummy on
			// the board accepts drags.
			DoFallsState.GummiesList.Clear();
			foreach (BoardNode boardNode in base.Owner.BoardNodes)
			{
				if (boardNode.CurrentGummy != null)
				{
					boardNode.CurrentGummy.OnDragEvent = OnGummyDragEvent;
				}
			}
		}
	}

	private bool InTutorial()
	{
		// Example: with 3 stages, TurotialStage 2 is still in the tutorial and 3 is not.
		return TurotialStage < BoardStage.Count;
	}

	public override void Execute()
	{
		// Example: with HintTimeInterval 6, hints fire every 6 seconds. In the tutorial the
		// stage's HintGummies are highlighted and the method returns; otherwise the gummies in
		// ComboHint are highlighted.
		TimeLaps += Time.deltaTime;
		if (TimeLaps >= HintTimeInterval)
		{
			TimeLaps = 0f;
			if (InTutorial())
			{
				{
					foreach (int nodeIndex in BoardStage[TurotialStage].HintGummies)
					{
						if (base.Owner.BoardNodes[nodeIndex].CurrentGummy != null)
						{
							base.Owner.BoardNodes[nodeIndex].CurrentGummy.Highlight();
						}
					}
					return;
				}
			}
			TimeLaps = 0f;
			foreach (BaseGummyCharecter comboHint in ComboHint)
			{
				comboHint.Highlight();
			}
		}
	}

	public override void Exit(Enum nextState)
	{
		if (SuperGummyManager != null)
		{
			EventDelegate.Remove(SuperGummyManager.onSuperGummyDragDrop, OnSuperGummyDrop);
			SuperGummyManager.DragEnabled = false;
		}
		// Drag callbacks are cleared on every gummy so no swap can start while another state runs.
		foreach (BoardNode boardNode in base.Owner.BoardNodes)
		{
			if (boardNode.CurrentGummy != null)
			{
				boardNode.CurrentGummy.OnDragEvent = null;
			}
		}
		if (SuperGummyManager != null)
		{
			EventDelegate.Remove(SuperGummyManager.onSuperGummyDragDrop, OnSuperGummyDrop);
			EventDelegate.Remove(SuperGummyManager.onSuperGummyDragStart, OnSuperGummyDragStart);
			EventDelegate.Remove(SuperGummyManager.onSuperGummyDragCanceled, OnSuperGummyDragCanceled);
			SuperGummyManager.DragEnabled = false;
		}
		// Leaving idle during the tutorial counts as finishing the current stage, so the next
		// Enter sets up the following one.
		if (InTutorial())
		{
			AnimationManager.SetAnimationStep(BoardStage[TurotialStage].StepCompleteAnimationeStepName);
			TurotialStage++;
		}
	}

	public void OnGummyDragEvent(BaseGummyCharecter g, Vector2 drag)
	{
		// A drag starts a swap only once it is longer than the owner's dead zone and no earlier
		// swap is still animating.
		if (drag.magnitude > base.Owner.DragDeadZone && !WaitingOnGummyASlide && !WaitingOnGummyBSlide)
		{
			DoGummySlide(g, drag);
		}
	}

	public void DoGummySlide(BaseGummyCharecter gummy, Vector2 dragDirection)
	{
		StartNode = null;
		NextNode = null;
		// Finds the node holding the dragged gummy by reference.
		foreach (BoardNode boardNode in base.Owner.BoardNodes)
		{
			if (boardNode.CurrentGummy == gummy)
			{
				StartNode = boardNode;
				break;
			}
		}
		NextNode = base.Owner.GetMoveToNode(StartNode, dragDirection);
		// The swap needs a neighbour node that exists, is not blocking and holds a gummy. In the
		// tutorial it must also be TutorialDragTo when that is set.
		if (!(NextNode == null) && !NextNode.Blocking && (!InTutorial() || !(TutorialDragTo != null) || !(TutorialDragTo != NextNode)) && !(NextNode.CurrentGummy == null))
		{
			StartNode.CurrentGummy.OnDragEvent = null;
			NextNode.CurrentGummy.OnDragEvent = null;
			// Clearing every drag callback stops a second swap from starting while these slides
			// run.
			foreach (BoardNode boardNode in base.Owner.BoardNodes)
			{
				if (boardNode.CurrentGummy != null)
				{
					boardNode.CurrentGummy.OnDragEvent = null;
				}
			}
			WaitingOnGummyASlide = true;
			WaitingOnGummyBSlide = true;
			StartNode.CurrentGummy.OnSlideAnimationCompleteEvent = OnGummySlideAComplete;
			NextNode.CurrentGummy.OnSlideAnimationCompleteEvent = OnGummySlideBComplete;
			// The dragged gummy slides on the front plane and its neighbour on the rear one, so
			// the two cross without overlapping.
			StartNode.CurrentGummy.Slide(base.Owner.ToFrontVector3(StartNode.transform.position), base.Owner.ToFrontVector3(NextNode.transform.position));
			NextNode.CurrentGummy.Slide(base.Owner.ToRearVector3(NextNode.transform.position), base.Owner.ToRearVector3(StartNode.transform.position));
			base.Owner.LastMovedStartNode = StartNode;
			base.Owner.LastMovedEndNode = NextNode;
			// Node contents are swapped right away, before the animations end, so the next state
			// sees the moved board.
			StartNode.CurrentGummy = NextNode.CurrentGummy;
			NextNode.CurrentGummy = gummy;
		}
	}

	public void OnGummySlideAComplete(BaseGummyCharecter g)
	{
		g.OnSlideAnimationCompleteEvent = null;
		WaitingOnGummyASlide = false;
		MoveToNextState();
	}

	public void OnGummySlideBComplete(BaseGummyCharecter g)
	{
		g.OnSlideAnimationCompleteEvent = null;
		WaitingOnGummyBSlide = false;
		MoveToNextState();
	}

	private void MoveToNextState()
	{
		// Either slide may finish first; only the second completion moves to VALIDATE_MOVE.
		if (!WaitingOnGummyASlide && !WaitingOnGummyBSlide)
		{
			base.Owner.ChangeState(BoardManager_SM.StateIDs.VALIDATE_MOVE);
		}
	}

	private void OnSuperGummyDrop()
	{
		// A drop that did not land on a board gummy is ignored, and the state stays idle.
		if (SuperGummyManager.selectedBoardGummy != null)
		{
			base.Owner.ChangeState(BoardManager_SM.StateIDs.VALIDATE_MOVE);
			if (InTutorial())
			{
				AnimationManager.SetAnimationStep(BoardStage[TurotialStage].StepCompleteAnimationeStepName);
			}
		}
	}

	/// <summary>
	/// Starting a super gummy drag completes the current tutorial stage; OnSuperGummyDragCanceled
	/// undoes that advance.
	/// </summary>
	private void OnSuperGummyDragStart()
	{
		if (InTutorial())
		{
			AnimationManager.SetAnimationStep(BoardStage[TurotialStage].StepCompleteAnimationeStepName);
			TurotialStage++;
		}
	}

	private void OnSuperGummyDragCanceled()
	{
		if (InTutorial())
		{
			// Steps back to the stage that drag start advanced past and passes false to
			// SetAnimationStep for it.
			TurotialStage--;
			AnimationManager.SetAnimationStep(BoardStage[TurotialStage].StepCompleteAnimationeStepName, false);
		}
	}

	/// <summary>
	/// One scripted tutorial step, edited in the inspector; its node fields are indices into the
	/// owner's BoardNodes.
	/// </summary>
	[Serializable]
	public class SpecificTurotialStep
	{
		public List<SpecificGummy> BoardLayout = new List<SpecificGummy>();

		public List<int> HintGummies = new List<int>();

		public List<int> TrackGummyDrag = new List<int>();

		public int TrackGummyDragToNode;

		public string StepCompleteAnimationeStepName = string.Empty;

		public List<SpecificGummy> NewGummiesDropIn = new List<SpecificGummy>();

		public bool IsSuperGummyTutorial;

		public bool IsSuperGummyTutorialEnd;

		public string note = string.Empty;
	}
}
