/*
 * Reports whether the board node on this object holds an item this target may clear. Awake caches
 * that BoardNode, which HasTarget then reads.
 */
using UnityEngine;

public class NodeItemTarget : MonoBehaviour {

	public BoardNode node;
	public BaseSpecialsEffect targetAnimationEffect;
	/// <summary>
	/// Defaults to true, which makes every item count and leaves the per-type flags below without
	/// effect.
	/// </summary>
	public bool clearsAnyItem = true;
	public bool clearsItemTypeA = true;
	public bool clearsItemTypeB = true;
	public bool clearsItemTypeC = true;
	public bool clearsItemTypeD = true;

	// Use this for initialization
	void Awake () {
		node = GetComponent<BoardNode>();
	}
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}


	public bool HasTarget() {

		// An empty node or a non-item gummy gives false whatever the flags say.
		if (node.CurrentGummy != null && node.CurrentGummy.IsItem()) {
			if (clearsAnyItem) return true;
			if (clearsItemTypeA && node.CurrentGummy.GummyType == BaseGummyCharecter.GummyTypeEnum.ITEM_A) return true;
			if (clearsItemTypeB && node.CurrentGummy.GummyType == BaseGummyCharecter.GummyTypeEnum.ITEM_B) return true;
			if (clearsItemTypeC && node.CurrentGummy.GummyType == BaseGummyCharecter.GummyTypeEnum.ITEM_C) return true;
			if (clearsItemTypeD && node.CurrentGummy.GummyType == BaseGummyCharecter.GummyTypeEnum.ITEM_D) return true;
		}
		return false;
	}




}
