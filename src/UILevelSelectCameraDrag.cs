using UnityEngine;

/// <summary>
/// Drags the level-select map camera with the finger: while pressed, each NGUI drag moves the
/// camera against the drag.
/// </summary>
public class UILevelSelectCameraDrag : MonoBehaviour
{
	/// <summary>
	/// The map camera's transform.
	/// </summary>
	public Transform target;

	/// <summary>
	/// World units the camera moves per unit of drag.
	/// </summary>
	public float dragScale = 1f;

	private bool pressed = false;

	public void OnPress(bool isPressed)
	{
		pressed = isPressed;
	}

	public void OnDrag(Vector2 delta)
	{
		if (pressed)
		{
			target.position -= new Vector3(delta.x, delta.y, 0) * dragScale;
		}
	}
}
