/*
 * Contract for a per-level achievement tracker: Init reads the split key, EventNotification
 * updates progress, and IsAwarded, GetCount and GetDescription report that progress, with award
 * item and coin fields.
 */
using System;
using UnityEngine;

[Serializable]
public abstract class AchievmentBase
{
	public string awardGummyOrSwagID = string.Empty;
	public int awardGummyOrSwagCount = 1;
	public int awardCoins;

	public abstract void EventNotification(AchievementManager.EventNameEnum name, float value);
	public abstract void Init(string[] parameters);
    public abstract string GetKey();
	public abstract string GetDescription(bool asAwarded = false);
	public abstract bool IsAwarded();
	public abstract int GetCount();
}
