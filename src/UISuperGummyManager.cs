using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The HUD frame of super gummies ("HUD_GummyFrame"). It lists the level's super gummies with the
/// counts the player owns and lets one be dragged onto a board piece: DragStart on a menu item,
/// then DragDrop on a board node or DragCancel. A drop on a piece places a copy of the super's
/// prefab there, uses one owned unit and raises onSuperGummyDragDrop; the board then runs the super,
/// which calls ClearSelection when it is done. Picking a super the player owns none of raises
/// onSuperGummyNotOwned instead.
/// </summary>
public class UISuperGummyManager : MonoBehaviour
{
	public static UISuperGummyManager instance;

	public bool isTutorial = false;
	/// <summary>
	/// Set by the idle board states; drags start and drop only while it is on.
	/// </summary>
	public bool DragEnabled = false;
	/// <summary>
	/// SuperGummyItemIDs left out of the HUD on tutorial levels.
	/// </summary>
	public List<string> tutorialExcludeList = new List<string>();
	public string canWeHelpAnimationName = "CanWeHelp";

	public List<UISuperGummyMenuItem> menuItems = new List<UISuperGummyMenuItem>();
	public UISuperGummyMenuItem currentMenuItem;
	public GameObject selectedSuperGummy;
	public BaseGummyCharecter selectedBoardGummy;
	public BoardNode selectedBoardNode;

	public List<EventDelegate> onSuperGummyDragStart = new List<EventDelegate>();
	public List<EventDelegate> onSuperGummyDragDrop = new List<EventDelegate>();
	public List<EventDelegate> onSuperGummyDragCanceled = new List<EventDelegate>();
	public List<EventDelegate> onSuperGummyNotOwned = new List<EventDelegate>();

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// A super whose piece has a colour (the sheriff stays on the board as a piece) is left out when
	/// the board has no gummies of that colour, since it could never match there.
	/// </summary>
	public List<string> GetNormalLevelExcludeList(BaseGummyCharecter[] gummyPrefabs)
	{
		List<string> excludeList = new List<string>();
		foreach (UISuperGummyMenuItem item in SuperGummyManager.Instance.superGummyList.SuperGummyAssets)
		{
			BaseGummyCharecter piece = item.SuperGummyPrefab.GetComponent<BaseGummyCharecter>();
			if (piece != null && piece.GummyType != BaseGummyCharecter.GummyTypeEnum.NONE && System.Array.Find(gummyPrefabs, g => g.GummyType == piece.GummyType) == null)
			{
				excludeList.Add(item.SuperGummyItemID);
			}
		}
		return excludeList;
	}

	public List<string> GetTutorialExcludeList()
	{
		return tutorialExcludeList;
	}

	/// <summary>
	/// Replaces the HUD list with a copy of every item of the super gummy list not excluded.
	/// </summary>
	public void BuildMenuList(List<string> excludeList)
	{
		foreach (UISuperGummyMenuItem item in menuItems)
		{
			Destroy(item.gameObject);
		}
		menuItems.Clear();
		foreach (UISuperGummyMenuItem asset in SuperGummyManager.Instance.superGummyList.SuperGummyAssets)
		{
			if (excludeList.Contains(asset.SuperGummyItemID))
			{
				continue;
			}
			UISuperGummyMenuItem item = (UISuperGummyMenuItem)Instantiate(asset);
			item.transform.parent = transform;
			menuItems.Add(item);
		}
		UpdatedUnitCounts();
	}

	public void UpdatedUnitCounts()
	{
		foreach (UISuperGummyMenuItem item in menuItems)
		{
			if (item.CountLabel != null)
			{
				item.CountLabel.text = SuperGummyManager.Instance.getCount(item.SuperGummyItemID).ToString();
			}
		}
	}

	public void ShowCanWeHelpAnimation()
	{
		if (animation != null && animation[canWeHelpAnimationName] != null)
		{
			animation.Play(canWeHelpAnimationName);
		}
	}

	public void DragStart(UISuperGummyMenuItem item)
	{
		if (!DragEnabled || selectedSuperGummy != null)
		{
			return;
		}
		currentMenuItem = item;
		if (SuperGummyManager.Instance.getCount(item.SuperGummyItemID) <= 0)
		{
			EventDelegate.Execute(onSuperGummyNotOwned);
			return;
		}
		selectedSuperGummy = (GameObject)Instantiate(item.SuperGummyPrefab, item.transform.position, Quaternion.identity);
		// Supers are not pooled, so their piece is brought into play here rather than by the board.
		BaseGummyCharecter piece = selectedSuperGummy.GetComponent<BaseGummyCharecter>();
		if (piece != null)
		{
			piece.Init(null);
		}
		EventDelegate.Execute(onSuperGummyDragStart);
	}

	/// <summary>
	/// A drop anywhere but on a board piece cancels the drag.
	/// </summary>
	public void DragDrop(BoardNode node)
	{
		if (selectedSuperGummy == null)
		{
			return;
		}
		if (!DragEnabled || node == null || node.CurrentGummy == null)
		{
			DragCancel();
			return;
		}
		selectedBoardNode = node;
		selectedBoardGummy = node.CurrentGummy;
		selectedSuperGummy.transform.position = BoardManager_SM.Instance.ToFrontVector3(node.transform.position);
		SuperGummyManager.Instance.AddSuperGummy(currentMenuItem.SuperGummyItemID, -1);
		UpdatedUnitCounts();
		EventDelegate.Execute(onSuperGummyDragDrop);
	}

	public void DragCancel()
	{
		if (selectedSuperGummy == null)
		{
			return;
		}
		ClearSelection(true);
		EventDelegate.Execute(onSuperGummyDragCanceled);
	}

	/// <summary>
	/// Ends the selection; destroySuperGummy false leaves the super's object to itself (the bomb
	/// destroys itself later, the sheriff stays on the board).
	/// </summary>
	public void ClearSelection(bool destroySuperGummy = true)
	{
		if (destroySuperGummy && selectedSuperGummy != null)
		{
			Destroy(selectedSuperGummy);
		}
		selectedSuperGummy = null;
		selectedBoardGummy = null;
		selectedBoardNode = null;
	}
}
