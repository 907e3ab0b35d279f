using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A group of scene lights. Every instance lists itself in allLightManagers while it exists, so a
/// level start can turn all of them on without looking them up.
/// </summary>
public class LightsManagerComponent : MonoBehaviour
{
	public static List<LightsManagerComponent> allLightManagers = new List<LightsManagerComponent>();

	public GameObject[] lights = new GameObject[0];

	void Awake()
	{
		allLightManagers.Add(this);
	}

	void OnDestroy()
	{
		allLightManagers.Remove(this);
	}

	public void LightsOn()
	{
		foreach (GameObject light in lights)
		{
			light.SetActive(true);
		}
	}
}
