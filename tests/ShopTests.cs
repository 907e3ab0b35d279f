using UnityEngine;
using Xunit;

/// <summary>
/// The screens around play: level failed, single item purchase, the shop, swag menu, redeem codes,
/// Facebook, the debug menu, help and referral tracking.
/// </summary>
public class ShopTests : Play
{
	/// <summary>
	/// Plays the timed level 3 (its movie seen) without a move until the time runs out, and
	/// declines the extra time.
	/// </summary>
	static void FailTimedLevel()
	{
		Start();
		WinLevels(1, 2);
		LevelAndScoreRecordsManager.Instance.RecordMoviePlayed(LevelAndScoreRecordsManager.Instance.GetRecord(3));
		Run("click Intro_Btn_Play", "click Level3", "click PlayScreen_Play", "wait 61");
		Assert.Equal(GameManager.StateIDs.LEVEL_MORE_MOVES_OFFER, State);
		Run("click OutOfTime_Close");
	}

	[Fact]
	public void LevelFailedShowsTheReasonAndRetriesWithALife()
	{
		FailTimedLevel();
		Assert.Equal(GameManager.StateIDs.LEVEL_FAILED, State);
		Assert.Equal("You did not reach the minimum score.", Text("Fail_Message"));
		Assert.Equal("Against the Clock", Text("Fail_Title"));

		Run("click Fail_Retry");
		Assert.Equal(GameManager.StateIDs.LEVEL_INTRO, State);
		Assert.Equal(60f, ScoreManager.Instance.TimeLeft);
	}

	[Fact]
	public void LevelFailedRetryWithNoLivesOffersLivesAndCloseGoesToTheMap()
	{
		FailTimedLevel();
		for (int i = 0; i < 5; i++)
		{
			LifeManager.Instance.DeductOnelife();
		}
		Run("click Fail_Retry");
		Assert.Equal(GameManager.StateIDs.LEVEL_SELECT_OUT_OF_LIVES, State);

		Run("click OutOfLives_Close");
		Assert.Equal(GameManager.StateIDs.LEVEL_SELECT, State);
	}
}
