using UnityEngine;

/// <summary>
/// Sits on the super clear (almighty) gummy prefab and holds the prefabs DoSuperComboBoardState
/// uses when that gummy is swapped: the lightning bolt and the two effects.
/// </summary>
public class AlmightyHelper : MonoBehaviour
{
	public AllMightyTarget allMightyTargetPrefab;
	public BaseSpecialsEffect allmightyEffect;
	public BaseSpecialsEffect allmightyBackgroundEffect;
}
