/*
 * Abstract component whose subclasses implement scoring through the parameterless DoScores.
 */
using UnityEngine;

public abstract class BaseScorer : MonoBehaviour
{
	public abstract void DoScores ();
}
