using UnityEngine;

/// <summary>
/// The HUD countdown: shows the time left as minutes and seconds, never below 0 or above the
/// level's time.
/// </summary>
public class UITimerWidget : MonoBehaviour
{
	public UILabel timeLabel;
	public float maxTime;
	public float time;

	public void SetMaxTime(float maxTime)
	{
		this.maxTime = maxTime;
	}

	/// <summary>
	/// Rounds up, so 59.2 seconds shows as 1:00 and the clock reads 0:00 only at the end.
	/// </summary>
	public void SetTime(float time)
	{
		this.time = Mathf.Clamp(time, 0, maxTime);
		int seconds = (int)System.Math.Ceiling(this.time);
		timeLabel.text = (seconds / 60) + ":" + (seconds % 60).ToString("00");
	}
}
