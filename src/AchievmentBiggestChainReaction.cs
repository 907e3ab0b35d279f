/*
 * Tracks the highest chained-combo value reported and compares it with a goal read from the level
 * key. For example, "biggestchainreaction;4" followed by a highest report of 5 gives an award.
 */
using UnityEngine;

public class AchievmentBiggestChainReaction : AchievmentBase
{
	public int count = 0;
	public int goal = 5;

	public override void EventNotification(AchievementManager.EventNameEnum name, float value)
	{
		if (name == AchievementManager.EventNameEnum.CHAINED_COMBO_HIGHEST)
        {
			count = Mathf.Max(count, (int)value);
        }
    }

	public override void Init(string[] parameters)
	{
		count = 0;
		// Goal stays 0 when the parameter is missing, and int.TryParse also writes 0 when parsing
		// fails, which makes the award immediate.
		goal = 0;
		if (parameters.Length >= 2)
		{
			int.TryParse(parameters[1], out goal);
		}
	}

	public override string GetKey()
	{
		return "biggestchainreaction";
	}

	public override string GetDescription(bool asAwarded = false)
	{
		return "Biggest Chain Reaction " + count;
	}

	public override bool IsAwarded()
	{
		return count >= goal;
	}

	public override int GetCount() => count;
}
