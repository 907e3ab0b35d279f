/*
 * Counts item-removed events, one per notification whatever value is passed, and awards once the
 * count reaches the level's goal.
 */
using UnityEngine;

public class AchievmentRemovedItems : AchievmentBase
{
	public int count = 0;
	public int goal = 20;

    public override void EventNotification(AchievementManager.EventNameEnum name, float value)
    {
        if (name == AchievementManager.EventNameEnum.ITEM_REMOVED)
        {
            count++;
        }
    }

    public override void Init(string[] parameters)
    {
        count = 0;
        // A missing or unparsable goal leaves 0, so the award holds even with no removals.
        goal = 0;
        if (parameters.Length >= 2)
        {
            int.TryParse(parameters[1], out goal);
        }
    }

    public override string GetKey()
    {
        return "removeditems";
    }

    public override string GetDescription(bool asAwarded = false)
    {
		return "Clear " + goal + " or more Viruses";
    }

    public override bool IsAwarded()
    {
        return count >= goal;
    }

    public override int GetCount() => count;
}
