using UnityEngine;

/// <summary>
/// One scripted piece for a specific board: the type and special a populate, fall or tutorial stage
/// asks the pools for.
/// </summary>
[System.Serializable]
public class SpecificGummy
{
	public BaseGummyCharecter.GummyTypeEnum GummyType = BaseGummyCharecter.GummyTypeEnum.NONE;
	public BaseGummyCharecter.GummySpecialEnum GummySpecial = BaseGummyCharecter.GummySpecialEnum.NONE;
}
