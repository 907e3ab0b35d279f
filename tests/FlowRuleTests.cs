/*
 * Tests edge rules of the game flow through FlowPlay's helpers. These include the single cloud
 * record lookup per install, restore with the service down or while signed out, lives clamped
 * after a restore, a purchase with too few coins, and the merge of a won level into its saved
 * record. They also check star thresholds, how score and item levels end, and the paths out of a
 * movie, the settings widget and the last level. Each test starts the game itself and drives it
 * with typed commands and direct manager changes.
 */
using DarkTonic.MasterAudio;
using Xunit;
using S = GameManager.StateIDs;

/// <summary>
/// The rules the game flow rests on: cloud save branches, coins and lives at their limits, the
/// level record merge, stars, and how a game end turns into passed or failed.
/// </summary>
public class FlowRuleTests : FlowPlay
{
	static int Coins { get { return CoinageManager.Instance.GetBalance(); } }

	[Fact]
	public void TheCloudRecordIsLookedForOncePerInstall()
	{
		Start();
		// Until fails the test if no reply arrives within 5 s of wall time.
		Until(() => Log.Contains("OnHasRecord false"));
		Assert.False(Shown("RestorePrompt"));

		// The record is put on disk only after the first run has looked. On restart, the frames
		// around a 300 ms sleep give a late reply time to arrive, and the asserts show that no
		// lookup reported a record and coins stay at 0.
		PutRecord();
		Restart();
		Game.Frames(30);
		System.Threading.Thread.Sleep(300);
		Game.Frames(30);
		Assert.DoesNotContain("OnHasRecord true", Log);
		Assert.False(Shown("RestorePrompt"));
		Assert.Equal(0, Coins);
	}

	[Fact]
	public void CancellingTheRestorePromptKeepsTheLocalGame()
	{
		PutRecord();
		Start();
		// The record is on disk before the first start, so the prompt appears. Cancelling it must
		// leave the fresh local state of 0 coins and 5 lives, even after time for a late reply.
		Until(() => Shown("RestorePrompt_Cancel"));
		Do("click RestorePrompt_Cancel");
		Assert.False(Shown("RestorePrompt"));
		Game.Frames(30);
		System.Threading.Thread.Sleep(300);
		Game.Frames(30);
		Assert.Equal(0, Coins);
		Assert.Equal(5, LifeManager.Instance.GetLives());
	}

	[Fact]
	public void RestoreFromSettingsStillWorksAfterAVisitToTheShop()
	{
		Start();
		Until(() => Log.Contains("OnHasRecord false"));
		// Opening and closing the shop comes before the record exists, so the restore that follows
		// must still fetch it and reach the record's 1500 coins.
		Do("click ShopButton", "click Shop_Close");
		PutRecord();
		Do("click Intro_Btn_Settings", "click Settings_Restore");
		Until(() => Coins == 1500);
		Game.Frames(2);
		Assert.False(Shown("RestoreMask"));
	}

	[Fact]
	public void RestoreWhileSignedOutSignsInFirst()
	{
		Start();
		PutRecord();
		// Signing out comes first. The connected check right after the restore click shows the
		// restore signs in again before fetching.
		Do("click Intro_Btn_Settings", "click Settings_GooglePlay_Disconnect", "click Settings_Restore");
		Assert.True(SocialManager.instance.isConnected);
		Until(() => Coins == 1500);
	}

	[Fact]
	public void RestoreWithTheServiceDownSaysSoAndChangesNothing()
	{
		// With the service stopped, the startup has-record request fails. Restore then shows the
		// prompt titled Ooops with no Ok button, and the balance stays 0.
		Api.Stop();
		Start();
		Until(() => Log.Contains("hasrecord?id=0000 failed"));
		Do("click Intro_Btn_Settings", "click Settings_Restore");
		Assert.False(Shown("Settings_Main"));
		Assert.Equal("Ooops", Text("RestorePrompt_Title"));
		Assert.False(Shown("RestorePrompt_Ok"));
		Assert.Equal(0, Coins);
	}

	[Fact]
	public void LivesStayWithinTheMaximum()
	{
		// The record holds 9 lives. After the restore, lives read 5, and a win at full lives keeps
		// them at 5. Move(40) stops as soon as the state leaves LEVEL_PLAY.
		PutRecord("{ \"Lives\": 9, \"Coins\": 7 }");
		Start();
		Until(() => Shown("RestorePrompt_Ok"));
		Do("click RestorePrompt_Ok");
		Until(() => Coins == 7);
		Assert.Equal(5, LifeManager.Instance.GetLives());

		ToLevel(1);
		Move(40);
		Assert.Equal(S.LEVEL_PASSED, State);
		Assert.Equal(5, LifeManager.Instance.GetLives());
	}

	[Fact]
	public void BuyingLivesWithTooFewCoinsPlaysTheFailSoundAndOpensTheCoinShop()
	{
		Start();
		// 99 coins is one short of the 100 that a full-lives purchase costs in FlowTests (150 to
		// 50), so the buy fails and nothing is debited.
		CoinageManager.Instance.Credit(99);
		Lives(0);
		Do("click Intro_Btn_Play", "click Level1", "click OutOfLives_Buy");
		Assert.Contains("PlaySound Purchase_Failed", MasterAudio.Calls);
		Assert.Equal(99, Coins);
		Assert.Equal(0, LifeManager.Instance.GetLives());
		Assert.Equal(S.LEVEL_SELECT_SHOP, State);
		Assert.Equal(UIShopScreen.Views.COINS, UIShopScreen.instance.CurrentView);
	}

	[Fact]
	public void AWinKeepsTheBestScoreAndStarsAndEveryAchievementEarnedBefore()
	{
		Start();
		WinLevels(1);
		LevelAndScoreRecordsManager.LevelRecord record = LevelAndScoreRecordsManager.Instance.GetRecord(2);
		record.HighestScore = 99999;
		record.StarCount = 3;
		record.achievmentsAccomplished["chainreactions;3"] = true;
		record.achievmentsAccomplished["supercombos;1"] = true;
		// Seeds level 2 with a score and stars that this win cannot reach, plus two achievements.
		LevelAndScoreRecordsManager.Instance.RecordLevelWon(record);

		ToLevel(2);
		ScoreManager.Instance.MovesLeft = 1;
		// With one move and a score of 500, the hinted swap ends the level on one star
		// (LastStarCount 1).
		ScoreManager.Instance.CurrentScore = 500;
		Move();
		Assert.Equal(S.LEVEL_PASSED, State);
		int score = ScoreManager.Instance.CurrentScore;

		// Reloading from disk makes the asserts check the saved record. It keeps the higher best
		// score and stars, takes this run's last score, and merges the new achievement with the
		// old ones.
		LevelAndScoreRecordsManager.Instance.LoadFromDisk();
		record = LevelAndScoreRecordsManager.Instance.GetRecord(2);
		Assert.Equal(99999, record.HighestScore);
		Assert.Equal(score, record.LastScore);
		Assert.Equal(3, record.StarCount);
		Assert.Equal(1, record.LastStarCount);
		Assert.True(record.achievmentsAccomplished["chainreactions;3"]);
		Assert.True(record.achievmentsAccomplished["supercombos;1"]);
		Assert.True(record.achievmentsAccomplished["nosupergummyused"]);
		Assert.False(GameManager.Instance.GetComponent<LevelPassedState>().IsNewHighScore);
	}

	[Fact]
	public void StarsCountAgainstTheLevelTargets()
	{
		Start();
		ToLevel(2);
		ScoreManager score = ScoreManager.Instance;
		// Level 2's targets sit at 500, 1000 and 1500. Each pair checks one point below a target
		// and the target itself, for example 499 gives 0 stars and 500 gives 1.
		int[] scores = { 0, 499, 500, 999, 1000, 1499, 1500, 5000 };
		int[] stars = { 0, 0, 1, 1, 2, 2, 3, 3 };
		for (int i = 0; i < scores.Length; i++)
		{
			score.CurrentScore = scores[i];
			Assert.Equal(stars[i], score.GetStarCountAchived());
		}
	}

	[Fact]
	public void AScoreLevelPlaysAllItsMovesAndFailsBelowTheMinimum()
	{
		Start();
		ToLevel(2);
		// Even 1600, above the top target, does not end a score level while moves remain.
		ScoreManager.Instance.CurrentScore = 1600;
		Move();
		Assert.Equal(S.LEVEL_PLAY, State);

		ScoreManager.Instance.CurrentScore = 0;
		ScoreManager.Instance.MovesLeft = 1;
		Move();
		// The last move with score 0 ends the level below the minimum. The more-moves offer comes
		// first, and closing it fails the level with that message.
		Assert.Equal(S.LEVEL_MORE_MOVES_OFFER, State);
		Assert.Equal(BoardManager_SM.EndResultEnum.DID_NOT_REACHE_MINIMUM_SCORE, BoardManager_SM.Instance.EndResult);
		Do("click OutOfMoves_Close");
		Assert.Equal(S.LEVEL_FAILED, State);
		Assert.Equal("You did not reach the minimum score.", Text("Fail_Message"));
	}

	[Fact]
	public void AnItemLevelEndsWhenItsItemsAreDownAndPassesOnlyWithTheMinimumScore()
	{
		Start();
		ToLevel(4);
		// Meeting the items goal ends the level after one move, but the score is below the
		// minimum, so it fails.
		ScoreManager.Instance.ItemsRemoved = ScoreManager.Instance.ItemsGoal;
		Move();
		Assert.Equal(S.LEVEL_MORE_MOVES_OFFER, State);
		Assert.Equal(BoardManager_SM.EndResultEnum.DID_NOT_REACHE_MINIMUM_SCORE, BoardManager_SM.Instance.EndResult);
		Do("click OutOfMoves_Close");

		Do("click Fail_Retry", "click PlayScreen_Play");
		Assert.Equal(S.LEVEL_PLAY, State);
		ScoreManager.Instance.ItemsRemoved = ScoreManager.Instance.ItemsGoal;
		// On the retry, 300 points with the items done passes. The 3 remaining moves lead to the
		// DO_CRITICAL_MASS state, which the log shows.
		ScoreManager.Instance.CurrentScore = 300;
		ScoreManager.Instance.MovesLeft = 3;
		Move();
		Assert.Equal(S.LEVEL_PASSED, State);
		Assert.Contains("Changing to state: DO_CRITICAL_MASS", Log);
	}

	[Fact]
	public void MoreTimeOnATimedLevelSetsFifteenSeconds()
	{
		Start();
		CoinageManager.Instance.Credit(100);
		ToLevel(3);
		// 61 s runs past level 3's 60 s limit. Buying more time takes 100 coins down to 50 and
		// sets the clock to about 15 s.
		Do("wait 61");
		Assert.Equal(S.LEVEL_MORE_MOVES_OFFER, State);
		Assert.True(Shown("OutOfTime_Buy"));
		Do("click OutOfTime_Buy");
		Assert.Equal(S.LEVEL_PLAY, State);
		Assert.InRange(ScoreManager.Instance.TimeLeft, 14f, 15f);
		Assert.Equal(50, Coins);
	}

	[Fact]
	public void TheMapsMovieButtonReplaysTheMovieAndReturnsToTheMap()
	{
		Start();
		WinLevels(1, 2);
		Do("click Intro_Btn_Play", "click Movie3");
		Assert.Equal(S.MOVIE_PLAY, State);
		// Skip is clicked twice. Split giving 2 parts means exactly one LEVEL_SELECT_LOAD follows
		// MOVIE_PLAY, so the map loads once.
		Game.Find("Movie_Btn_Skip").SendMessage("OnClick");
		Do("click Movie_Btn_Skip");
		Assert.Equal(S.LEVEL_SELECT, State);
		Assert.Equal(2, Log.Substring(Log.IndexOf("MOVIE_PLAY")).Split("LEVEL_SELECT_LOAD").Length);
		Assert.True(LevelAndScoreRecordsManager.Instance.GetRecord(3).MoviePlayed);
	}

	[Fact]
	public void TheSettingsWidgetIgnoresItsTogglesWhileClosed()
	{
		Start();
		ToLevel(2);
		Do("click Widget_Sound");
		Assert.True(AudioManager.instance.GetSoundEnabled());
		// The first toggle, with the widget closed, changed nothing. Only the toggle made between
		// opening and closing it counts, so sound ends up off.
		Do("click Settings_Btn_Gear", "click Widget_Sound", "click Settings_Btn_Gear", "click Widget_Sound");
		Assert.False(AudioManager.instance.GetSoundEnabled());
	}

	[Fact]
	public void NextAfterTheLastLevelGoesBackToTheMap()
	{
		Start();
		ToLevel(6);
		// Level 6 is set to end on this move with enough score. Next on the last level returns to
		// the map instead of loading another level.
		ScoreManager.Instance.ItemsRemoved = ScoreManager.Instance.ItemsGoal;
		ScoreManager.Instance.MovesLeft = 1;
		ScoreManager.Instance.CurrentScore = 600;
		Move();
		Assert.Equal(S.LEVEL_PASSED, State);
		Do("click Win_Next");
		Assert.Equal(S.LEVEL_SELECT, State);
	}
}
