using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Item spawn manager.
/// </summary>
public class ItemNormalSpawnManager : IItemSpawnManager
{
	/// <summary>
	/// An array of Items to spawn.
	/// </summary>
	public BaseGummyCharecter[] ItemPrefabs = new BaseGummyCharecter[] { };

	/// <summary>
	/// The maximum number of items that can exist on the board.
	/// </summary>
	[Tooltip("Maxamum number of items to deploy. -1 = infinite")]
	public int NumberOfItemsMax = -1;

	public int numberOfItemsCreated;

	/// <summary>
	/// Reference to board
	/// </summary>
	public BoardManager_SM board;

	[Tooltip("Number of items to spawn at a time. -1 = infinite")]
	public int NumberOfItemsOnScreen;

	/// <summary>
	/// The chance to spawn an item. Between 0 and 1
	/// </summary>
	[Tooltip("Chance to spawn an item. 1 = always, 0 = never")]
	[Range(0,1)]
	public double ChanceToSpawnItem = 1;
		
	/// <summary>
	/// gets the item prefabs.
	/// </summary>
	/// <returns>The item prefabs.</returns>
	public override BaseGummyCharecter[] GetItemPrefabs()
	{
		return ItemPrefabs;
	}
	
	/// <summary>
	/// Resets how many items we can deploy
	/// </summary>
	public override void ResetCycle()
	{
		numberOfItemsCreated = 0;
	}

    public override bool ShouldSpanwItem(BoardNode node)
    {
        List<BaseGummyCharecter> CurrentItems = new List<BaseGummyCharecter>();
        foreach (BoardNode bnode in BoardManager_SM.Instance.BoardNodes)
        {
            if (bnode.CurrentGummy != null && bnode.CurrentGummy.IsItem())
            {
                CurrentItems.Add(bnode.CurrentGummy);
            }
        }

        // Any negative value disables this limit. The default of 0 blocks every spawn.
        if (NumberOfItemsOnScreen > -1 && CurrentItems.Count >= NumberOfItemsOnScreen)
        {
            return false;
        }
        // numberOfItemsCreated grows only in RequestItem and returns to 0 only in ResetCycle.
        if (NumberOfItemsMax > -1 && NumberOfItemsMax <= numberOfItemsCreated)
        {
            return false;
        }

        float spawn = UnityEngine.Random.value;
        // Random.value is inclusive of 0 and 1, so a chance of 1 always passes. With 0.25, about
        // one call in four passes.
        if (spawn > ChanceToSpawnItem)
        {
            return false;
        }

        return true;
    }
	
	/// <summary>
	/// Requests an item to spawn
	/// </summary>
	/// <returns>The item.</returns>
	/// <param name="node">Node.</param>
	public override BaseGummyCharecter.GummyTypeEnum RequestItem(BoardNode node)
	{
        // The upper bound is exclusive, so every prefab can be picked. An empty array throws here.
        int index = UnityEngine.Random.Range(0, ItemPrefabs.Length);

        BaseGummyCharecter.GummyTypeEnum gummytype = ItemPrefabs[index].GummyType;

        numberOfItemsCreated++;

        return gummytype;
	}
	
    

}
