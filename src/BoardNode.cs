/*
 * A board cell that holds its current gummy and blocking flag, links to its eight neighbours and
 * to the next and previous node on a fall path, and runs its OnHit delegates when Hit is called.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class BoardNode : MonoBehaviour
{
	public bool Blocking;

	public BaseGummyCharecter CurrentGummy;

	// Cardinal Links
	public BoardNode LeftLink;
	public BoardNode RightLink;
	public BoardNode TopLink;
	public BoardNode BottomLink;

	//Corner Links 
	public BoardNode TopLeftLink;
	public BoardNode TopRightLink;
	public BoardNode BottomLeftLink;
	public BoardNode BottomRightLink;

	// Fall Links
	public BoardNode PathToLink;
	public BoardNode PathFromLink;

	public Transform EnterPosition;
	public Transform ExitPosition;

	/// <summary>
	/// Both IDs stay -1 until something assigns them.
	/// </summary>
	public int NodeID = -1;
	public int NodeIndex = -1;

	public List<EventDelegate> OnHit = new List<EventDelegate>();
	public void Hit()
	{
		EventDelegate.Execute(OnHit);
	}
}
