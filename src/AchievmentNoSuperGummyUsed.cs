/*
 * Counts super-gummy uses and awards only while that count is still zero. Init reads no parameters
 * and only resets the count.
 */
using UnityEngine;

public class AchievmentNoSuperGummyUsed : AchievmentBase
{
	public int count = 0;

	public override void EventNotification(AchievementManager.EventNameEnum name, float value)
	{
		if (name == AchievementManager.EventNameEnum.USED_SUPER_GUMMY)
        {
			count++;
        }
    }

	public override void Init(string[] parameters)
	{
		count = 0;
	}

	public override string GetKey()
	{
		return "nosupergummyused";
	}

	public override string GetDescription(bool asAwarded = false)
	{
		return "No Super Gummy Used";
	}

	public override bool IsAwarded()
	{
		return count <= 0;
	}

	public override int GetCount() => count;
}
