using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Numbers the nodes, builds one pool per gummy type and special combination plus one pool per item
/// type, then hands over to POPULATE.
/// </summary>
public class InitBoardState : FSMState<BoardManager_SM>
{
	public override void Enter(Enum previousState)
	{
		for (int i = 0; i < base.Owner.BoardNodes.Length; i++)
		{
			// NodeIndex matches the node's index in BoardNodes, which other states use for lookups.
			base.Owner.BoardNodes[i].NodeIndex = i;
		}
		GameObject gameObject = new GameObject("GUMMY POOLS");
		gameObject.transform.parent = base.Owner.transform;
		gameObject.transform.localScale = Vector3.one;
		gameObject.transform.localPosition = Vector3.zero;
		GameObject gameObject2 = new GameObject("GUMMY PREFAB INSTANCES");
		gameObject2.transform.parent = base.Owner.transform;
		gameObject2.transform.localScale = Vector3.one;
		gameObject2.transform.localPosition = Vector3.zero;
		for (int j = 0; j < base.Owner.GummyPrefabs.Length; j++)
		{
			string name = base.Owner.GummyPrefabs[j].name;
			// The prefab array entries are replaced with off-screen scene instances at
			// 20000,20000,20000. The original names are restored so that the "(Clone)" suffix does
			// not appear. Entering this state twice would instantiate copies of those copies.
			base.Owner.GummyPrefabs[j] = UnityEngine.Object.Instantiate(base.Owner.GummyPrefabs[j], new Vector3(20000f, 20000f, 20000f), Quaternion.identity) as BaseGummyCharecter;
			base.Owner.GummyPrefabs[j].transform.parent = gameObject2.transform;
			base.Owner.GummyPrefabs[j].name = name;
		}
		for (int k = 0; k < base.Owner.GummyPrefabs.Length; k++)
		{
			BaseGummyCharecter baseGummyCharecter = base.Owner.GummyPrefabs[k];
			if (!base.Owner.GummyPools.ContainsKey(baseGummyCharecter.GummyType))
			{
				base.Owner.GummyPools.Add(baseGummyCharecter.GummyType, new Dictionary<BaseGummyCharecter.GummySpecialEnum, PoolingSystemEx<BaseGummyCharecter>>());
			}
			// When a type and special combination appears twice, only the first prefab gets a
			// pool; later duplicates are ignored.
			if (!base.Owner.GummyPools[baseGummyCharecter.GummyType].ContainsKey(baseGummyCharecter.GummySpecial))
			{
				GameObject gameObject3 = new GameObject(Enum.GetName(typeof(BaseGummyCharecter.GummyTypeEnum), baseGummyCharecter.GummyType) + " " + Enum.GetName(typeof(BaseGummyCharecter.GummySpecialEnum), baseGummyCharecter.GummySpecial));
				gameObject3.transform.parent = gameObject.transform;
				gameObject3.transform.localPosition = Vector3.zero;
				gameObject3.transform.localScale = Vector3.one;
				// Plain gummies get the common pool size and specials get the special pool size.
				if (baseGummyCharecter.GummySpecial == BaseGummyCharecter.GummySpecialEnum.NONE)
				{
					base.Owner.GummyPools[baseGummyCharecter.GummyType].Add(baseGummyCharecter.GummySpecial, new PoolingSystemEx<BaseGummyCharecter>(baseGummyCharecter, base.Owner.CommonGummyPoolSize, gameObject3.transform));
				}
				else
				{
					base.Owner.GummyPools[baseGummyCharecter.GummyType].Add(baseGummyCharecter.GummySpecial, new PoolingSystemEx<BaseGummyCharecter>(baseGummyCharecter, base.Owner.SpecialGummyPoolSize, gameObject3.transform));
				}
			}
		}
		if (base.Owner.itemSpanManager != null)
		{
			BaseGummyCharecter[] itemPrefabs = base.Owner.itemSpanManager.GetItemPrefabs();
			foreach (BaseGummyCharecter baseGummyCharecter2 in itemPrefabs)
			{
				// Items are pooled by type only, so two item prefabs of the same type share the
				// first one's pool.
				if (!base.Owner.ItemPools.ContainsKey(baseGummyCharecter2.GummyType))
				{
					GameObject gameObject4 = new GameObject(Enum.GetName(typeof(BaseGummyCharecter.GummyTypeEnum), baseGummyCharecter2.GummyType));
					gameObject4.transform.parent = gameObject.transform;
					gameObject4.transform.localPosition = Vector3.zero;
					gameObject4.transform.localScale = Vector3.one;
					base.Owner.ItemPools.Add(baseGummyCharecter2.GummyType, new PoolingSystemEx<BaseGummyCharecter>(baseGummyCharecter2, base.Owner.ItemPoolSize, gameObject4.transform));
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
