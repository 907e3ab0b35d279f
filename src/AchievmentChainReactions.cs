/*
 * Counts chained-combo events, one per notification whatever value they carry, and awards once the
 * count reaches the level's goal.
 */
using UnityEngine;

public class AchievmentChainReactions : AchievmentBase
{
	public int count = 0;
	public int goal = 5;

	public override void EventNotification(AchievementManager.EventNameEnum name, float value)
	{
		if (name == AchievementManager.EventNameEnum.CHAINED_COMBO_MADE)
        {
			count++;
        }
    }

	public override void Init(string[] parameters)
	{
		count = 0;
		// Without a parsable second parameter the goal is 0, so IsAwarded is true from the start.
		goal = 0;
		if (parameters.Length >= 2)
		{
			int.TryParse(parameters[1], out goal);
		}
	}

	public override string GetKey()
	{
		return "chainreactions";
	}

	public override string GetDescription(bool asAwarded = false)
	{
		return "Chain Reactions " + goal + "+";
	}

	public override bool IsAwarded()
	{
		return count >= goal;
	}

	public override int GetCount() => count;
}
