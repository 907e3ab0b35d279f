/*
 * Abstract component with two members: one returns gummies found on the board, the other returns a
 * node paired with a gummy type.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class BasePreComboChecker : MonoBehaviour
{
	public abstract List<BaseGummyCharecter> GetPreCombo(BoardNode[] boardNodes);

	public abstract KeyValuePair<BoardNode, BaseGummyCharecter.GummyTypeEnum> CreateRandomPreCombo(BoardNode[] boardNodes);
}
