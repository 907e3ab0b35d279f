/*
 * Prepares the board once before population: it gives each node its index, turns every gummy
 * prefab entry into a parked scene instance, and builds object pools from those instances. It then
 * changes straight to POPULATE. Gummy pools are keyed by type and then by special kind. Item pools
 * are built from the item spawn manager's prefabs when one is set and are keyed by type alone.
 * Execute and Exit do nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class InitBoardState : FSMState<BoardManager_SM>
{
	public override void Enter(Enum previousState)
	{
		for (int i = 0; i < base.Owner.BoardNodes.Length; i++)
		{
			// NodeIndex matches the node's index in BoardNodes, which other states use for lookups.
			base.Owner.BoardNodes[i].NodeIndex = i;
		}
		// Two container objects under the owner keep pooled objects and prefab instances grouped
		// in the hierarchy.
		GameObject poolsRoot = new GameObject("GUMMY POOLS");
		poolsRoot.transform.parent = base.Owner.transform;
		poolsRoot.transform.localScale = Vector3.one;
		poolsRoot.transform.localPosition = Vector3.zero;
		GameObject prefabInstancesRoot = new GameObject("GUMMY PREFAB INSTANCES");
		prefabInstancesRoot.transform.parent = base.Owner.transform;
		prefabInstancesRoot.transform.localScale = Vector3.one;
		prefabInstancesRoot.transform.localPosition = Vector3.zero;
		for (int j = 0; j < base.Owner.GummyPrefabs.Length; j++)
		{
			string name = base.Owner.GummyPrefabs[j].name;
			// Each prefab entry is replaced by an instance placed far away at 20000 on every axis.
			// The name is restored because Unity adds a clone suffix to instantiated objects.
			base.Owner.GummyPrefabs[j] = UnityEngine.Object.Instantiate(base.Owner.GummyPrefabs[j], new Vector3(20000f, 20000f, 20000f), Quaternion.identity) as BaseGummyCharecter;
			base.Owner.GummyPrefabs[j].transform.parent = prefabInstancesRoot.transform;
			base.Owner.GummyPrefabs[j].name = name;
		}
		for (int k = 0; k < base.Owner.GummyPrefabs.Length; k++)
		{
			BaseGummyCharecter prefab = base.Owner.GummyPrefabs[k];
			if (!base.Owner.GummyPools.ContainsKey(prefab.GummyType))
			{
				base.Owner.GummyPools.Add(prefab.GummyType, new Dictionary<BaseGummyCharecter.GummySpecialEnum, PoolingSystemEx<BaseGummyCharecter>>());
			}
			// Only the first prefab for each type and special pair gets a pool; later duplicates
			// are skipped.
			if (!base.Owner.GummyPools[prefab.GummyType].ContainsKey(prefab.GummySpecial))
			{
				GameObject gummyPoolRoot = new GameObject(Enum.GetName(typeof(BaseGummyCharecter.GummyTypeEnum), prefab.GummyType) + " " + Enum.GetName(typeof(BaseGummyCharecter.GummySpecialEnum), prefab.GummySpecial));
				gummyPoolRoot.transform.parent = poolsRoot.transform;
				gummyPoolRoot.transform.localPosition = Vector3.zero;
				gummyPoolRoot.transform.localScale = Vector3.one;
				// Plain gummies use CommonGummyPoolSize; every other special kind uses
				// SpecialGummyPoolSize.
				if (prefab.GummySpecial == BaseGummyCharecter.GummySpecialEnum.NONE)
				{
					base.Owner.GummyPools[prefab.GummyType].Add(prefab.GummySpecial, new PoolingSystemEx<BaseGummyCharecter>(prefab, base.Owner.CommonGummyPoolSize, gummyPoolRoot.transform));
				}
				else
				{
					base.Owner.GummyPools[prefab.GummyType].Add(prefab.GummySpecial, new PoolingSystemEx<BaseGummyCharecter>(prefab, base.Owner.SpecialGummyPoolSize, gummyPoolRoot.transform));
				}
			}
		}
		if (base.Owner.itemSpanManager != null)
		{
			foreach (BaseGummyCharecter itemPrefab in base.Owner.itemSpanManager.GetItemPrefabs())
			{
				// Items with the same GummyType share one pool, built from the first such prefab.
				if (!base.Owner.ItemPools.ContainsKey(itemPrefab.GummyType))
				{
					GameObject itemPoolRoot = new GameObject(Enum.GetName(typeof(BaseGummyCharecter.GummyTypeEnum), itemPrefab.GummyType));
					itemPoolRoot.transform.parent = poolsRoot.transform;
					itemPoolRoot.transform.localPosition = Vector3.zero;
					itemPoolRoot.transform.localScale = Vector3.one;
					base.Owner.ItemPools.Add(itemPrefab.GummyType, new PoolingSystemEx<BaseGummyCharecter>(itemPrefab, base.Owner.ItemPoolSize, itemPoolRoot.transform));
				}
			}
		}
		base.Owner.ChangeState(BoardManager_SM.StateIDs.POPULATE);
	}

	public override void Execute()
	{
	}

	public override void Exit(Enum nextState)
	{
	}
}
