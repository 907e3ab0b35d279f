using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Same as the populate state, except that listed nodes receive a pooled item of the prefab's type
/// instead of a random gummy.
/// </summary>
public class PopulateBoardWithItemsState : FSMState<BoardManager_SM>
{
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

	/// <summary>
	/// Returns the first entry for the node; later duplicate entries are ignored. Returns null when
	/// the node has no item.
	/// </summary>
	public BaseGummyCharecter hasItemSpawn(BoardNode node)
	{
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
		BoardNode[] boardNodes = base.Owner.BoardNodes;
		foreach (BoardNode boardNode in boardNodes)
		{
			BaseGummyCharecter baseGummyCharecter = hasItemSpawn(boardNode);
			if (baseGummyCharecter == null)
			{
				// Item nodes skip the blocking and empty checks, so they are filled even on
				// blocking nodes and overwrite any existing piece.
				if (boardNode.CurrentGummy == null && !boardNode.Blocking)
				{
					BaseGummyCharecter baseGummyCharecter2 = base.Owner.RequestRandomGummyType();
					if (baseGummyCharecter2 == null)
					{
						Debug.LogError("Board manager could not create a new gummy!");
					}
					boardNode.CurrentGummy = baseGummyCharecter2;
				}
			}
			else
			{
				BaseGummyCharecter currentGummy = base.Owner.RequestItem(baseGummyCharecter.GummyType);
				// RequestItem looks up the pool by GummyType, so the prefab only selects a type
				// and its other settings are ignored.
				boardNode.CurrentGummy = currentGummy;
			}
		}
		BaseComboChecker.ComboList combos = ComboChecker.GetCombos(base.Owner.BoardNodes);
		List<BaseGummyCharecter> preCombo = PreComboChecker.GetPreCombo(base.Owner.BoardNodes);
		bool flag = false;
		int num = 0;
		if (preCombo.Count == 0 || combos.Count != 0)
		{
			flag = true;
		}
		while (flag)
		{
			ShuffleCurrentGummies();
			preCombo = PreComboChecker.GetPreCombo(base.Owner.BoardNodes);
			combos = ComboChecker.GetCombos(base.Owner.BoardNodes);
			num++;
			if (preCombo.Count > 0 && combos.Count == 0)
			{
				flag = false;
			}
			// The 5000-try cap also bounds boards where the fixed items make a valid layout
			// impossible.
			if (num >= 5000)
			{
				Debug.LogError("Shuffled board TOO MUCH, 5000 times.");
				break;
			}
		}
		Debug.Log("PopulateBoardState Shuffled " + num + " times.");
		if (DoFallAnimation)
		{
			BoardNode[] boardNodes2 = base.Owner.BoardNodes;
			foreach (BoardNode boardNode2 in boardNodes2)
			{
				if (boardNode2.CurrentGummy != null)
				{
					boardNode2.CurrentGummy.OnFallAnimationCompleteEvent = OnGummyFallComplete;
					FallCount++;
					boardNode2.CurrentGummy.UseFallAnimationsOnPaths = true;
					boardNode2.CurrentGummy.Fall(base.Owner.ToRearVector3(boardNode2.transform.position) + new Vector3(0f, 10f, 0f), base.Owner.ToRearVector3(boardNode2.transform.position));
				}
			}
		}
		else
		{
			BoardNode[] boardNodes3 = base.Owner.BoardNodes;
			foreach (BoardNode boardNode3 in boardNodes3)
			{
				if (boardNode3.CurrentGummy != null)
				{
					boardNode3.CurrentGummy.transform.position = boardNode3.transform.position;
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
		// FallCount accumulates across entries because it is never reset here.
		if (FallCount == 0)
		{
			base.Owner.ChangeState(BoardManager_SM.StateIDs.IDLE);
		}
	}

	private bool MakeOneChangeForPreComb()
	{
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
		int num = base.Owner.BoardNodes.Length;
		while (num > 1)
		{
			num--;
			int num2 = UnityEngine.Random.Range(0, num + 1);
			// Items are never swapped, so they stay on their configured nodes while only ordinary
			// gummies are shuffled around them.
			if (base.Owner.BoardNodes[num].CurrentGummy != null && base.Owner.BoardNodes[num2].CurrentGummy != null && !base.Owner.BoardNodes[num].CurrentGummy.IsItem() && !base.Owner.BoardNodes[num2].CurrentGummy.IsItem())
			{
				BaseGummyCharecter currentGummy = base.Owner.BoardNodes[num2].CurrentGummy;
				base.Owner.BoardNodes[num2].CurrentGummy = base.Owner.BoardNodes[num].CurrentGummy;
				base.Owner.BoardNodes[num].CurrentGummy = currentGummy;
			}
		}
	}
}
