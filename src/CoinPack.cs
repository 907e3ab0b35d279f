/*
 * Asset describing a coin pack by name, description, id and coin count.
 */
using UnityEngine;

public class CoinPack : ScriptableObject
{

	public UISwagIcon iconObejct;

	public string packName = "100 Coins.";

	[Multiline]
	public string description = "A Pack of 100 Coins";

	public string id = "com.examplegames.coin.pack.a";

	public int coins = 100;

	public override bool Equals(object o)
	{
		return base.Equals(o);
	}

	/// <summary>
	/// Two packs with the same id count as equal, while the object overload defers to the base
	/// class.
	/// </summary>
	public bool Equals(CoinPack p)
	{
		if(p == null)
		{
			return false;
		}

		// if same ids, them they are the same.
		return p.id == this.id;
	}

	/// <summary>
	/// The hash comes from id, matching the id comparison.
	/// </summary>
	public override int GetHashCode()
	{
		return id.GetHashCode();
	}
}
