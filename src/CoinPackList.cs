/*
 * Asset holding an ordered list of coin pack assets.
 */
using UnityEngine;
using System.Collections.Generic;

public class CoinPackList : ScriptableObject
{
	public List<CoinPack> CoinPacks = new List<CoinPack>();
}
