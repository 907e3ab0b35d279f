// Stand-in for the UniRate plug-in: counts events, says when to ask for a rating and logs the prompts it would show.
using UnityEngine;

public class UniRate : MonoBehaviour
{
	public static UniRate Instance { get; private set; }

	public int eventsUntilPrompt = 10;
	public int eventCount;
	public int promptCount;
	public bool rated;

	void Awake()
	{
		if (Instance == null)
			Instance = this;
	}

	public void LogEvent(bool canPromptForRating)
	{
		eventCount++;
		if (canPromptForRating && ShouldPromptForRating())
			PromptIfNetworkAvailable();
	}

	public bool ShouldPromptForRating()
	{
		return !rated && eventCount >= eventsUntilPrompt;
	}

	// The dialog would offer rate / remind later / no; nobody answers here, so it counts as "remind later".
	public void PromptIfNetworkAvailable()
	{
		promptCount++;
		eventCount = 0;
		Debug.Log("UniRate: asks the player to rate the game");
	}

	public void RateIfNetworkAvailable()
	{
		rated = true;
		Debug.Log("UniRate: opens the store page for rating");
	}

	public void Reset()
	{
		eventCount = 0;
		promptCount = 0;
		rated = false;
		Debug.Log("UniRate: reset");
	}
}
