/*
 * Counts move events and awards while the count stays at or below the level's goal. The check is
 * inclusive, so with "completeinlessmoves;20" exactly 20 moves still award.
 */
using UnityEngine;

public class AchievmentCompleteInLessMoves : AchievmentBase
{
	public int count = 0;
	public int goal = 20;

	public override void EventNotification(AchievementManager.EventNameEnum name, float value)
	{
		if (name == AchievementManager.EventNameEnum.MOVE_MADE)
        {
			count++;
		}
	}

	public override void Init(string[] parameters)
	{
		count = 0;
		goal = 0;
		if (parameters.Length >= 2)
		{
			int.TryParse(parameters[1], out goal);
		}
	}

	public override string GetKey()
	{
		return "completeinlessmoves";
	}

	public override string GetDescription(bool asAwarded = false)
	{
		return "Complete in under " + goal + " moves";
	}

	public override bool IsAwarded()
	{
		return count <= goal;
	}

	public override int GetCount() => count;
}
