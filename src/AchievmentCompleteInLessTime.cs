using UnityEngine;

public class AchievmentCompleteInLessTime : AchievmentBase
{
	/// <summary>
	/// Stores the latest reported time value in place of a sum, since each TIME_LEFT notification
	/// overwrites it.
	/// </summary>
	public float count = 0;
	public float goal = 20;

	public override void EventNotification(AchievementManager.EventNameEnum name, float value)
	{
		if (name == AchievementManager.EventNameEnum.TIME_LEFT)
		{
			count = value;
		}
	}

	public override void Init(string[] parameters)
	{
		count = 0;
		goal = 0;
		if (parameters.Length >= 2)
		{
			// Parses with the invariant culture, so "12.5" reads the same on any device locale.
			float.TryParse(parameters[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out goal);
		}
	}

	public override string GetKey()
	{
		return "completeinlesstime";
	}

	public override string GetDescription(bool asAwarded = false)
	{
		return "Complete in under " + goal + " seconds";
	}

	public override bool IsAwarded()
	{
		return count <= goal;
	}

	/// <summary>
	/// Truncates toward zero, e.g. 12.9 reports as 12.
	/// </summary>
	public override int GetCount() => (int)count;
}
