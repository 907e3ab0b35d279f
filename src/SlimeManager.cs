using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Present only on slime levels: ScoreManager turns the slime goal on when it finds this and counts
/// the slimes left from its list.
/// </summary>
public class SlimeManager : MonoBehaviour
{
	public static SlimeManager Instance;

	public List<SlimeObject> slimes = new List<SlimeObject>();

	void Awake()
	{
		Instance = this;
	}
}
