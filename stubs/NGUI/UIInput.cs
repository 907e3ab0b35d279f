// Stand-in for NGUI's UIInput: a text field whose typed characters pass onValidate.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public delegate char OnValidate(string text, int charIndex, char addedChar);

	public UILabel label;
	public OnValidate onValidate;
	public List<EventDelegate> onSubmit = new List<EventDelegate>();
	string text = string.Empty;

	public string value
	{
		get { return text; }
		set
		{
			text = value ?? string.Empty;
			if (label != null)
				label.text = text;
		}
	}

	// What a player types: each character is offered to onValidate, (char)0 drops it.
	public void Insert(string typed)
	{
		string s = text;
		foreach (char c in typed)
		{
			char ch = onValidate != null ? onValidate(s, s.Length, c) : c;
			if (ch != 0)
				s += ch;
		}
		value = s;
	}

	public void Submit()
	{
		EventDelegate.Execute(onSubmit);
	}
}
