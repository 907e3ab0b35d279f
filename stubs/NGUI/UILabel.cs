// Stand-ins for NGUI's UILabel, UIFont and UITextList: they hold what the game shows.
using System.Collections.Generic;
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = string.Empty;
	public Color color = Color.white;
	public UIFont bitmapFont;
}

public class UIFont : MonoBehaviour
{
}

public class UITextList : MonoBehaviour
{
	public List<string> paragraphs = new List<string>();

	public void Add(string text)
	{
		paragraphs.Add(text);
	}

	public void Clear()
	{
		paragraphs.Clear();
	}
}
