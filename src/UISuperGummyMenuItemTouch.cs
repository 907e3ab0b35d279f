using UnityEngine;

/// <summary>
/// Added by UISuperGummyManager to each HUD menu item: passes NGUI's touches on the item to the
/// manager. The press picks the super up, the drags carry it, the release drops it.
/// </summary>
public class UISuperGummyMenuItemTouch : MonoBehaviour
{
	public UISuperGummyManager manager;

	void OnPress(bool isDown)
	{
		if (isDown)
		{
			manager.DragStart(GetComponent<UISuperGummyMenuItem>());
		}
		else
		{
			manager.DragRelease();
		}
	}

	void OnDrag(Vector2 delta)
	{
		manager.DragMove(delta);
	}
}
