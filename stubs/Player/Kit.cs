// The start: what the editor's hierarchy and inspector give a scene - named objects, their components, blank art.
using System.Collections.Generic;
using UnityEngine;

public static class Kit
{
	/// <summary>
	/// A scene object under parent. A root starts inactive, so nothing wakes before the scene is
	/// filled in (Unity wakes a loaded scene only once every object and value is in place);
	/// Scene(...) activates the roots at the end.
	/// </summary>
	public static GameObject Go(string name, GameObject parent = null)
	{
		GameObject go = new GameObject(name);
		if (parent == null)
		{
			go.SetActive(false);
			roots.Add(go);
		}
		else
		{
			go.transform.parent = parent.transform;
			go.transform.localPosition = Vector3.zero;
		}
		return go;
	}

	static List<GameObject> roots = new List<GameObject>();

	/// <summary>
	/// Runs a scene builder and then wakes its roots, as a scene load does.
	/// </summary>
	public static void Scene(System.Action build)
	{
		List<GameObject> outer = roots;
		roots = new List<GameObject>();
		build();
		List<GameObject> made = roots;
		roots = outer;
		foreach (GameObject go in made)
		{
			go.SetActive(true);
		}
	}

	/// <summary>
	/// A prefab asset: not in the scene (never wakes, updates or is found by name, kept on loads);
	/// Instantiate gives a live copy of it.
	/// </summary>
	public static GameObject Prefab(string name)
	{
		return Frame.Prefab(new GameObject(name));
	}

	public static GameObject Child(GameObject parent, string name, Vector3 localPosition)
	{
		GameObject go = Go(name, parent);
		go.transform.localPosition = localPosition;
		return go;
	}

	public static GameObject Off(GameObject go)
	{
		go.SetActive(false);
		return go;
	}

	public static UIMeshButton Button(GameObject parent, string name)
	{
		return Go(name, parent).AddComponent<UIMeshButton>();
	}

	public static UIButton NguiButton(GameObject parent, string name, EventDelegate.Callback onClick = null)
	{
		UIButton button = Go(name, parent).AddComponent<UIButton>();
		if (onClick != null)
		{
			EventDelegate.Add(button.onClick, onClick);
		}
		return button;
	}

	public static UILabel Label(GameObject parent, string name, string text = "")
	{
		UILabel label = Go(name, parent).AddComponent<UILabel>();
		label.text = text;
		return label;
	}

	public static UIToggle Toggle(GameObject parent, string name)
	{
		return Go(name, parent).AddComponent<UIToggle>();
	}

	public static UIInput Input(GameObject parent, string name)
	{
		UIInput input = Go(name, parent).AddComponent<UIInput>();
		input.label = Label(input.gameObject, name + "_Label");
		return input;
	}

	/// <summary>
	/// A legacy Animation holding blank clips of the given names, each of the given length.
	/// </summary>
	public static Animation Clips(GameObject go, float length, params string[] names)
	{
		Animation anim = go.GetComponent<Animation>();
		if (anim == null)
		{
			anim = go.AddComponent<Animation>();
		}
		foreach (string name in names)
		{
			anim.AddClip(Clip(name, length), name);
		}
		return anim;
	}

	public static AnimationClip Clip(string name, float length)
	{
		AnimationClip clip = new AnimationClip();
		clip.name = name;
		clip.length = length;
		return clip;
	}

	/// <summary>
	/// An Animation whose default clip (the one Play() plays) has the given length.
	/// </summary>
	public static Animation DefaultClip(GameObject go, string name, float length)
	{
		Animation anim = Clips(go, length);
		AnimationClip clip = Clip(name, length);
		anim.AddClip(clip, name);
		anim.clip = clip;
		return anim;
	}

	/// <summary>
	/// A panel that slides in and out through UIFlyInOut's animation mode (blank In/Out clips), so
	/// it works before its Start has run.
	/// </summary>
	public static UIFlyInOut Fly(GameObject go)
	{
		UIFlyInOut fly = go.AddComponent<UIFlyInOut>();
		fly.UseAnimation = true;
		fly.AnimationInName = go.name + "_In";
		fly.AnimationOutName = go.name + "_Out";
		fly.target = go;
		Clips(go, 0.25f, fly.AnimationInName, fly.AnimationOutName);
		// The out clip holds its last frame, off screen, until the panel flies in again.
		go.animation[fly.AnimationOutName].wrapMode = WrapMode.ClampForever;
		return fly;
	}

	public static T Asset<T>(string name) where T : ScriptableObject
	{
		T asset = ScriptableObject.CreateInstance<T>();
		asset.name = name;
		return asset;
	}
}
