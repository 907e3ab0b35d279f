using UnityEngine;

/// <summary>
/// One patch of slime on a board; the level's SlimeManager lists them.
/// </summary>
public class SlimeObject : MonoBehaviour
{
}
