using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Scene lookups and list helpers the game's scripts share.
/// </summary>
public static class Util
{
	/// <summary>
	/// The component on the active object of that name, or null when there is no such object.
	/// </summary>
	public static T GetComponent<T>(string gameObjectName) where T : Component
	{
		GameObject go = GameObject.Find(gameObjectName);
		return go != null ? go.GetComponent<T>() : null;
	}

	/// <summary>
	/// The component on the descendant of root with that name, or null.
	/// </summary>
	public static T GetComponent<T>(GameObject root, string childName) where T : Component
	{
		GameObject child = root.FindChild(childName);
		return child != null ? child.GetComponent<T>() : null;
	}

	public static T GetOrCreateComponent<T>(GameObject go) where T : Component
	{
		T component = go.GetComponent<T>();
		if (component == null)
		{
			component = go.AddComponent<T>();
		}
		return component;
	}

	/// <summary>
	/// Shuffles the list in place and returns it.
	/// </summary>
	public static List<T> Shuffle<T>(List<T> list)
	{
		for (int i = list.Count - 1; i > 0; i--)
		{
			int j = Random.Range(0, i + 1);
			T t = list[i];
			list[i] = list[j];
			list[j] = t;
		}
		return list;
	}

	public static void SetLayerOnAll(GameObject go, int layer)
	{
		go.layer = layer;
		foreach (Transform child in go.transform)
		{
			SetLayerOnAll(child.gameObject, layer);
		}
	}
}

public static class GameObjectExtensions
{
	/// <summary>
	/// The first descendant with that name (depth first, inactive ones too), or null.
	/// </summary>
	public static GameObject FindChild(this GameObject go, string name)
	{
		foreach (Transform child in go.transform)
		{
			if (child.name == name)
				return child.gameObject;

			GameObject found = child.gameObject.FindChild(name);
			if (found != null)
				return found;
		}
		return null;
	}

	/// <summary>
	/// The direct children.
	/// </summary>
	public static GameObject[] Children(this GameObject go)
	{
		List<GameObject> children = new List<GameObject>();
		foreach (Transform child in go.transform)
		{
			children.Add(child.gameObject);
		}
		return children.ToArray();
	}
}

public static class ListExtensions
{
	public static T GetRandom<T>(this List<T> list)
	{
		return list[Random.Range(0, list.Count)];
	}
}
