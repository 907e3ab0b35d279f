using UnityEngine;

/// <summary>
/// Level analytics. There is no analytics service here, so each event is logged.
/// </summary>
public static class TrackManager
{
	public static void TrackLevelStart(GummyLabLevelInfo info)
	{
		Debug.Log("Track: level " + LevelName(info) + " started");
	}

	public static void TrackLevel(GummyLabLevelInfo info, bool won)
	{
		Debug.Log("Track: level " + LevelName(info) + (won ? " won" : " failed"));
	}

	private static string LevelName(GummyLabLevelInfo info)
	{
		return info != null ? info.LevelNumber.ToString() : "(none)";
	}
}
