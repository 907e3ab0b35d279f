/*
 * Holds inspector-set data for one super gummy menu entry: its display objects, count label,
 * prefab, item ID, name, description and coin cost. No logic runs here.
 */
using UnityEngine;


public class UISuperGummyMenuItem : MonoBehaviour
{

	public static UISuperGummyMenuItem current;
	public GameObject SilhouetteGO;
	public GameObject IconGO;
	public GameObject PackagedIconGO;
	public UILabel CountLabel;
	public GameObject SuperGummyPrefab;
	public string SuperGummyItemID = "gummy.super.id";
	public string GummyName = "Super Gummy";
	public string GummyDescription = "A Gummy with super powers.";
	public int coinCost = 99;

}
