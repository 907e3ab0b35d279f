// Stand-ins for NGUI's UIButton, UIButtonScale, UIToggle and UISlider: clicks arrive as the OnClick message.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();

	void OnClick()
	{
		if (enabled)
			EventDelegate.Execute(onClick);
	}
}

// Scales the button on press in NGUI; the game only switches it on and off.
public class UIButtonScale : MonoBehaviour
{
}

public class UIToggle : MonoBehaviour
{
	public List<EventDelegate> onChange = new List<EventDelegate>();
	bool state;

	public bool value
	{
		get { return state; }
		set
		{
			if (state == value)
				return;
			state = value;
			EventDelegate.Execute(onChange);
		}
	}

	void OnClick()
	{
		if (enabled)
			value = !value;
	}
}

public class UISlider : MonoBehaviour
{
	public List<EventDelegate> onChange = new List<EventDelegate>();
	float current;

	public float value
	{
		get { return current; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (current == v)
				return;
			current = v;
			EventDelegate.Execute(onChange);
		}
	}
}
