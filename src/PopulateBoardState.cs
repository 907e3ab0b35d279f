/*
 * Fills every empty, non-blocking node with a random gummy. It then reshuffles the board until
 * there is no ready combo and the pre-combo checker returns a non-empty list, giving up after 5000
 * shuffles. The gummies are then either dropped in with fall animations, counted down through
 * OnGummyFallComplete, or snapped into place. Either way the board changes to IDLE, after the last
 * fall or at once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Populate board state.
/// </summary>
public class PopulateBoardState : FSMState<BoardManager_SM>
{
	public BaseComboChecker ComboChecker;

	public BasePreComboChecker PreComboChecker;

	public bool DoFallAnimation;

	private int FallCount;

	public override void Enter(Enum previousState)
	{
		if (ComboChecker == null)
		{
			ComboChecker = GetComponent<BaseComboChecker>();
		}
		if (PreComboChecker == null)
		{
			PreComboChecker = GetComponent<BasePreComboChecker>();
		}
		foreach (BoardNode boardNode in base.Owner.BoardNodes)
		{
			if (boardNode.CurrentGummy == null && !boardNode.Blocking)
			{
				// A null result is logged but still stored, which leaves the node empty.
				BaseGummyCharecter gummy = base.Owner.RequestRandomGummyType();
				if (gummy == null)
				{
					Debug.LogError("Board manager could not create a new gummy!");
				}
				boardNode.CurrentGummy = gummy;
			}
		}
		BaseComboChecker.ComboList combos = ComboChecker.GetCombos(base.Owner.BoardNodes);
		List<BaseGummyCharecter> preCombo = PreComboChecker.GetPreCombo(base.Owner.BoardNodes);
		bool needsShuffle = false;
		int shuffleCount = 0;
		// Shuffling is needed if the filled board already holds a combo or offers no pre-combo.
		if (preCombo.Count == 0 || combos.Count != 0)
		{
			needsShuffle = true;
		}
		while (needsShuffle)
		{
			ShuffleCurrentGummies();
			preCombo = PreComboChecker.GetPreCombo(base.Owner.BoardNodes);
			combos = ComboChecker.GetCombos(base.Owner.BoardNodes);
			shuffleCount++;
			if (preCombo.Count > 0 && combos.Count == 0)
			{
				needsShuffle = false;
			}
			// The cap stops the loop on boards that cannot meet both conditions; the last shuffle
			// is kept as it is.
			if (shuffleCount >= 5000)
			{
				Debug.LogError("Shuffled board TOO MUCH, 5000 times.");
				break;
			}
		}
		Debug.Log("PopulateBoardState Shuffled " + shuffleCount + " times.");
		if (DoFallAnimation)
		{
			foreach (BoardNode boardNode in base.Owner.BoardNodes)
			{
				if (boardNode.CurrentGummy != null)
				{
					boardNode.CurrentGummy.OnFallAnimationCompleteEvent = OnGummyFallComplete;
					FallCount++;
					boardNode.CurrentGummy.UseFallAnimationsOnPaths = true;
					// Each gummy falls from 10 units above its node on the rear plane; the change
					// to IDLE comes only from the last fall callback.
					boardNode.CurrentGummy.Fall(base.Owner.ToRearVector3(boardNode.transform.position) + new Vector3(0f, 10f, 0f), base.Owner.ToRearVector3(boardNode.transform.position));
				}
			}
		}
		else
		{
			foreach (BoardNode boardNode in base.Owner.BoardNodes)
			{
				if (boardNode.CurrentGummy != null)
				{
					boardNode.CurrentGummy.transform.position = boardNode.transform.position;
				}
			}
			base.Owner.ChangeState(BoardManager_SM.StateIDs.IDLE);
		}
	}

	public override void Execute()
	{
	}

	public override void Exit(Enum nextState)
	{
	}

	public void OnGummyFallComplete(BaseGummyCharecter g)
	{
		g.OnFallAnimationCompleteEvent = null;
		FallCount--;
		if (FallCount == 0)
		{
			base.Owner.ChangeState(BoardManager_SM.StateIDs.IDLE);
		}
	}

	private bool MakeOneChangeForPreComb()
	{
		// Asks the pre-combo checker for a node and a type, then swaps the node's gummy for a new
		// one of that type. Returns false when no node comes back or the node is empty.
		KeyValuePair<BoardNode, BaseGummyCharecter.GummyTypeEnum> keyValuePair = PreComboChecker.CreateRandomPreCombo(base.Owner.BoardNodes);
		if (keyValuePair.Key == null)
		{
			Debug.LogError("CheckForPreComboBoardState CreateRandomPreCombo FaAILED to return a valid node");
			return false;
		}
		if (keyValuePair.Key.CurrentGummy == null)
		{
			Debug.LogError("CheckForPreComboBoardState OMG change.Key.CurrentGummy == null for node " + keyValuePair.Key.name);
			return false;
		}
		base.Owner.ReleaseGummyOrItem(keyValuePair.Key.CurrentGummy);
		BaseGummyCharecter baseGummyCharecter = base.Owner.RequestGummy(keyValuePair.Value);
		baseGummyCharecter.transform.position = keyValuePair.Key.transform.position;
		keyValuePair.Key.CurrentGummy = baseGummyCharecter;
		return true;
	}

	private void ShuffleCurrentGummies()
	{
		int i = base.Owner.BoardNodes.Length;
		while (i > 1)
		{
			i--;
			// This is a Fisher-Yates shuffle. Random.Range with ints excludes its upper bound, so
			// j falls in 0..i; with 4 nodes, i takes 3, 2, 1 with j from 0..3, 0..2, 0..1. A pair
			// where either node is empty is skipped, so empty and blocking nodes keep their
			// contents.
			int j = UnityEngine.Random.Range(0, i + 1);
			if (!(base.Owner.BoardNodes[i].CurrentGummy != null) || !(base.Owner.BoardNodes[j].CurrentGummy != null))
			{
				continue;
			}
			BaseGummyCharecter currentGummy = base.Owner.BoardNodes[j].CurrentGummy;
			base.Owner.BoardNodes[j].CurrentGummy = base.Owner.BoardNodes[i].CurrentGummy;
			base.Owner.BoardNodes[i].CurrentGummy = currentGummy;
		}
	}
}
