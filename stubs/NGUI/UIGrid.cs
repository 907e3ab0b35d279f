// Stand-ins for NGUI's UIGrid (lays its active children out in cells) and UIScrollView.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;

	public void Reposition()
	{
		int n = 0;
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);
			if (!child.gameObject.activeSelf)
				continue;
			int line = maxPerLine > 0 ? n / maxPerLine : 0;
			int cell = maxPerLine > 0 ? n % maxPerLine : n;
			n++;
			float z = child.localPosition.z;
			child.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(cell * cellWidth, -line * cellHeight, z)
				: new Vector3(line * cellWidth, -cell * cellHeight, z);
		}
	}
}

public class UIScrollView : MonoBehaviour
{
	Vector3 restPosition;

	void Awake()
	{
		restPosition = transform.localPosition;
	}

	public void ResetPosition()
	{
		// Returns to the position held at Awake, while NGUI works it out from the content's
		// bounds.
		transform.localPosition = restPosition;
	}
}
