/*
 * Counts super-combo events against the level's goal and reports progress clamped to that goal.
 * The field default of 2 only applies until Init runs, and Init resets the goal to 0 or the parsed
 * parameter.
 */
using UnityEngine;

public class AchievmentSuperCombos : AchievmentBase
{
	public int count = 0;
	public int goal = 2;

    public override void EventNotification(AchievementManager.EventNameEnum name, float value)
    {
        if (name == AchievementManager.EventNameEnum.SUPER_COMBO)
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
        return "supercombos";
    }

    public override string GetDescription(bool asAwarded = false)
    {
        // For an earned award the text always shows full progress, e.g. "2/2 Super Combos",
        // whatever the live count is.
        if (asAwarded)
        {
            return goal + "/" + goal + " Super Combos";
        }
        return Mathf.Min(count, goal) + "/" + goal + " Super Combos";
    }

    public override bool IsAwarded()
    {
        return count >= goal;
    }

    public override int GetCount() => count;

}
