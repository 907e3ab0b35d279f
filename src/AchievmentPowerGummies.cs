using UnityEngine;

/// <summary>
/// Counts power-gummy creation events and awards once the count reaches the level's goal. The
/// description shows progress capped at the goal.
/// </summary>
public class AchievmentPowerGummies : AchievmentBase
{
	public int count = 0;
	public int goal = 5;

	public override void EventNotification(AchievementManager.EventNameEnum name, float value)
	{
		if (name == AchievementManager.EventNameEnum.POWER_GUMMY_CREATED)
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
		return "powergummies";
	}

	public override string GetDescription(bool asAwarded = false)
	{
		if (asAwarded)
        {
			return goal + "/" + goal + " Power Gummies Created";
		}
		// Clamps the shown progress, e.g. a count of 7 with a goal of 5 reads "5/5".
		return Mathf.Min(count, goal) + "/" + goal + " Power Gummies Created";
	}

	public override bool IsAwarded()
	{
		return count >= goal;
	}

	public override int GetCount() => count;

}
