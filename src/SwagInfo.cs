using UnityEngine;

/// <summary>
/// Component holding three string fields, each empty by default.
/// </summary>
public class SwagInfo : MonoBehaviour
{
	public string DummyName = string.Empty;

	public string SwagType = string.Empty;

	public string SwagID = string.Empty;
}
