using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The HUD frame of super gummies ("HUD_GummyFrame"). It lists the level's super gummies with the
/// counts the player owns and lets one be dragged onto a board piece: a press on a menu item starts
/// the drag (DragStart), the drags carry the super and the release drops it on the board node under
/// it (DragDrop) or cancels (DragCancel). A drop on a piece places a copy of the super's
/// prefab there, uses one owned unit and raises onSuperGummyDragDrop; the board then runs the super,
/// which calls ClearSelection when it is done. Picking a super the player owns none of raises
/// onSuperGummyNotOwned instead.
/// </summary>
public class UISuperGummyManager : MonoBehaviour
{
	public static UISuperGummyManager instance;

	/// <summary>
	/// A level whose board is run by the tutorial's idle state is a tutorial.
	/// </summary>
	public bool isTutorial
	{
		get { return BoardManager_SM.Instance != null && BoardManager_SM.Instance.GetComponent<IdleTutorialBoardState>() != null; }
	}
	/// <summary>
	/// Set by the idle board states; drags start and drop only while it is on.
	/// </summary>
	public bool DragEnabled = false;
	/// <summary>
	/// SuperGummyItemIDs left out of the HUD on tutorial levels.
	/// </summary>
	public List<string> tutorialExcludeList = new List<string>();
	public string canWeHelpAnimationName = "CanWeHelp";
	/// <summary>
	/// Half a board node's width in world units: a release this near a node's centre drops there.
	/// </summary>
	public float nodeReach = 0.5f;

	public List<UISuperGummyMenuItem> menuItems = new List<UISuperGummyMenuItem>();
	public UISuperGummyMenuItem currentMenuItem;
	public GameObject selectedSuperGummy;
	public BaseGummyCharecter selectedBoardGummy;
	public BoardNode selectedBoardNode;

	public List<EventDelegate> onSuperGummyDragStart = new List<EventDelegate>();
	public List<EventDelegate> onSuperGummyDragDrop = new List<EventDelegate>();
	public List<EventDelegate> onSuperGummyDragCanceled = new List<EventDelegate>();
	public List<EventDelegate> onSuperGummyNotOwned = new List<EventDelegate>();

	private bool dragging = false;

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
			UISuperGummyMenuItem item = Instantiate(asset);
			item.transform.parent = transform;
			item.gameObject.AddComponent<UISuperGummyMenuItemTouch>().manager = this;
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
		dragging = true;
		EventDelegate.Execute(onSuperGummyDragStart);
	}

	/// <summary>
	/// Carries the dragged super with the finger (the drag taken in world units).
	/// </summary>
	public void DragMove(Vector2 delta)
	{
		if (dragging)
		{
			selectedSuperGummy.transform.position += (Vector3)delta;
		}
	}

	/// <summary>
	/// Drops the dragged super on the board node under it; off the board the drag is cancelled.
	/// </summary>
	public void DragRelease()
	{
		if (!dragging)
		{
			return;
		}
		Vector3 at = selectedSuperGummy.transform.position;
		DragDrop(System.Array.Find(BoardManager_SM.Instance.BoardNodes, n => Mathf.Abs(n.transform.position.x - at.x) <= nodeReach && Mathf.Abs(n.transform.position.y - at.y) <= nodeReach));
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
		dragging = false;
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
