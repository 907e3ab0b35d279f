/*
 * Removes items sitting on target nodes in two steps: Enter clears each targeted node and plays a
 * target effect, and Execute removes the item once that effect object is gone.
 * RemoveAnimationCount tracks removals still running. When the last one completes the board moves
 * to DO_FALLS; when nothing was targeted it moves straight to CHECK_FOR_COMBO.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NormalItemRemoveBoardState : FSMState<BoardManager_SM>
{
	public class RemovalAnimationAndNode
	{
		public BaseGummyCharecter g;

		public NodeItemTarget nt;

		public BaseSpecialsEffect e;
	}

	private NodeItemTarget[] itemTargetNodes;

	public int RemoveAnimationCount;

	private List<RemovalAnimationAndNode> removalAnimations = new List<RemovalAnimationAndNode>();

	/// <summary>
	/// Pairs every target reporting HasTarget with the gummy currently on its node; the effect
	/// field is filled in later by DoLazer.
	/// </summary>
	private List<RemovalAnimationAndNode> getItemsToRemove()
	{
		List<RemovalAnimationAndNode> list = new List<RemovalAnimationAndNode>();
		foreach (NodeItemTarget nodeItemTarget in itemTargetNodes)
		{
			if (nodeItemTarget.HasTarget())
			{
				list.Add(new RemovalAnimationAndNode
				{
					nt = nodeItemTarget,
					g = nodeItemTarget.node.CurrentGummy
				});
			}
		}
		return list;
	}

	public override void Enter(Enum previousState)
	{
		RemoveAnimationCount = 0;
		if (itemTargetNodes == null)
		{
			// Target components are looked up once under the owner and reused on later entries.
			itemTargetNodes = base.Owner.gameObject.GetComponentsInChildren<NodeItemTarget>();
		}
		removalAnimations = getItemsToRemove();
		foreach (RemovalAnimationAndNode removalAnimation in removalAnimations)
		{
			DoLazer(removalAnimation);
		}
		if (removalAnimations.Count == 0)
		{
			base.Owner.ChangeState(BoardManager_SM.StateIDs.CHECK_FOR_COMBO);
		}
	}

	public override void Execute()
	{
		// Walks backwards so RemoveAt does not skip the next entry. An entry is finished when its
		// effect compares as null, as a destroyed Unity object does. With no effect prefab it is
		// null at once, and the item is removed on the first Execute.
		for (int i = removalAnimations.Count - 1; i >= 0; i--)
		{
			if (removalAnimations[i].e == null)
			{
				removalAnimations[i].g.OnRemoveAnimationCompleteEvent = OnGummyRemoveAnimationComplete;
				removalAnimations[i].g.OnReleaseRequestEvent = OnGummyRequestRelease;
				removalAnimations[i].g.Remove();
				// The splat plays one unit further along z than the item's front position.
				DoEffect(removalAnimations[i].g.SplatEffect, base.Owner.ToFrontVector3(removalAnimations[i].g.transform.position) + new Vector3(0f, 0f, 1f));
				removalAnimations.RemoveAt(i);
			}
		}
	}

	public override void Exit(Enum nextState)
	{
	}

	public void DoLazer(RemovalAnimationAndNode a)
	{
		if (a == null)
		{
			return;
		}
		if (a.g.GummyState == BaseGummyCharecter.GummyStateEnum.REMOVED || a.g.GummyState == BaseGummyCharecter.GummyStateEnum.REMOVING)
		{
			UnityEngine.Debug.LogError("EXCSAPTIONS!!!!!!!!");
		}
		// The node is emptied now, though the item stays on screen until its removal runs in
		// Execute.
		a.nt.node.CurrentGummy = null;
		a.e = DoEffect(a.nt.targetAnimationEffect, base.Owner.ToFrontVector3(a.nt.transform.position));
		RemoveAnimationCount++;
	}

	public void OnGummyRemoveAnimationComplete(BaseGummyCharecter g)
	{
		g.OnRemoveAnimationCompleteEvent = null;
		// Each finished removal scores the item; the last one moves the board to DO_FALLS.
		RemoveAnimationCount--;
		AchievementManager.instance.Track(AchievementManager.EventNameEnum.ITEM_REMOVED, 1f);
		if (ScoreManager.Instance != null)
		{
			ScoreManager.Instance.ScoreItem(g);
		}
		if (RemoveAnimationCount == 0)
		{
			base.Owner.ChangeState(BoardManager_SM.StateIDs.DO_FALLS);
		}
	}

	public void OnGummyRequestRelease(BaseGummyCharecter g)
	{
		g.OnReleaseRequestEvent = null;
		base.Owner.ReleaseGummyOrItem(g);
	}

	public BaseSpecialsEffect DoEffect(BaseSpecialsEffect effect, Vector3 pos)
	{
		if (effect != null)
		{
			BaseSpecialsEffect baseSpecialsEffect = UnityEngine.Object.Instantiate(effect);
			baseSpecialsEffect.transform.parent = null;
			baseSpecialsEffect.transform.position = pos;
			baseSpecialsEffect.PlayAndDestory();
			return baseSpecialsEffect;
		}
		return null;
	}
}
