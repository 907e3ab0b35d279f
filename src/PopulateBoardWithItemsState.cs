/*
 * Builds the starting board with configured items placed first. Nodes listed in itemStartPositions
 * get an item from the owner, and other empty, non-blocking nodes get random gummies. The board is
 * then reshuffled, moving gummies but never items, until it has no ready combo and a non-empty
 * pre-combo list, with a cap of 5000 shuffles. Gummies then either fall in, reaching IDLE after
 * the last fall callback, or are snapped to their nodes with an immediate change to IDLE.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PopulateBoardWithItemsState : FSMState<BoardManager_SM>
{
	/// <summary>
	/// Inspector entry pairing a board node with the item prefab to place there at start.
	/// </summary>
	[Serializable]
	public class NodeItemSpawn
	{
		public BoardNode boardNode;

		public BaseGummyCharecter itemPrefabs;
	}

	public BaseComboChecker ComboChecker;

	public BasePreComboChecker PreComboChecker;

	public bool DoFallAnimation;

	private int FallCount;

	public NodeItemSpawn[] itemStartPositions;

	public BaseGummyCharecter hasItemSpawn(BoardNode node)
	{
		// A linear scan: if a node is listed twice the first entry wins, and an unlisted node
		// returns null.
		for (int i = 0; i < itemStartPositions.Length; i++)
		{
			if (itemStartPositions[i].boardNode == node)
			{
				return itemStartPositions[i].itemPrefabs;
			}
		}
		return null;
	}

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
			BaseGummyCharecter itemPrefab = hasItemSpawn(boardNode);
			if (itemPrefab == null)
			{
				if (boardNode.CurrentGummy == null && !boardNode.Blocking)
				{
					BaseGummyCharecter gummy = base.Owner.RequestRandomGummyType();
					if (gummy == null)
					{
						Debug.LogError("Board manager could not create a new gummy!");
					}
					boardNode.CurrentGummy = gummy;
				}
			}
			else
			{
				// Only the prefab's GummyType is used; the owner supplies the item instance placed
				// on the node.
				BaseGummyCharecter currentGummy = base.Owner.RequestItem(itemPrefab.GummyType);
				boardNode.CurrentGummy = currentGummy;
			}
		}
		BaseComboChecker.ComboList combos = ComboChecker.GetCombos(base.Owner.BoardNodes);
		List<BaseGummyCharecter> preCombo = PreComboChecker.GetPreCombo(base.Owner.BoardNodes);
		bool needsShuffle = false;
		int shuffleCount = 0;
		// Reshuffle when the board already has a combo or no pre-combo.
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
			// After 5000 tries the loop stops and keeps the current layout, even if it still fails
			// the check.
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
					// Falls start 10 units above each node on the rear plane; FallCount counts
					// every gummy and item that falls.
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
		// Replaces one node's piece with a new gummy of the type the pre-combo checker picks.
		// Returns false when the checker returns no node or an empty one.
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
			// j is drawn from 0..i because the int Random.Range excludes its maximum. Swaps happen
			// only when both nodes hold non-item gummies, so items stay on their configured nodes
			// and empty nodes stay empty.
			int j = UnityEngine.Random.Range(0, i + 1);
			if (base.Owner.BoardNodes[i].CurrentGummy != null && base.Owner.BoardNodes[j].CurrentGummy != null && !base.Owner.BoardNodes[i].CurrentGummy.IsItem() && !base.Owner.BoardNodes[j].CurrentGummy.IsItem())
			{
				BaseGummyCharecter currentGummy = base.Owner.BoardNodes[j].CurrentGummy;
				base.Owner.BoardNodes[j].CurrentGummy = base.Owner.BoardNodes[i].CurrentGummy;
				base.Owner.BoardNodes[i].CurrentGummy = currentGummy;
			}
		}
	}
}
