/*
 * Walks the main paths of the game flow with typed commands and checks each screen's state and the
 * managers behind it. The paths are boot, the main menu, settings, a cloud restore, the level map
 * and play screen, movies, out-of-lives, loading a level, play, a win and the more-moves offer.
 * Tests that need progress win earlier levels with WinLevels or ToLevel. They change manager
 * values directly, such as moves, score or coins, to reach an end state in a few moves. Restart
 * checks that what was changed survives a quit on the same prefs.
 */
using System.Linq;
using DarkTonic.MasterAudio;
using UnityEngine;
using Xunit;
using S = GameManager.StateIDs;

/// <summary>
/// The game flow, driven through the Player's typed commands.
/// </summary>
public class FlowTests : FlowPlay
{
	[Fact]
	public void BootGrantsOneOfEachSuperGummyOnTheFirstRunOnly()
	{
		Start();
		Assert.Equal(S.MAIN_MENU, State);
		// The first boot counts one app activation and grants one of each super gummy asset.
		Assert.Equal(1, FB.Graph.AppActivations);
		string[] ids = Assets.SuperGummies.SuperGummyAssets.Select(i => i.SuperGummyItemID).ToArray();
		Assert.All(ids, id => Assert.Equal(1, Count(id)));

		// One gummy is spent and saved before the restart, so its count of 0 shows the grant does
		// not run again. The other gummies stay at 1.
		SuperGummyManager.Instance.AddSuperGummy(ids[0], -1);
		SuperGummyManager.Instance.SaveSuperDBToDisk();
		Restart();
		Assert.Equal(S.MAIN_MENU, State);
		Assert.Equal(0, Count(ids[0]));
		Assert.All(ids.Skip(1), id => Assert.Equal(1, Count(id)));
	}

	[Fact]
	public void MainMenuPlayShopRateAndEscape()
	{
		Start();
		Do("click ShopButton");
		Assert.Equal(S.MAIN_MENU_SHOP, State);
		Assert.True(UIShopScreen.instance.gameObject.activeSelf);
		Do("click Shop_Close");
		Assert.Equal(S.MAIN_MENU, State);
		// Escape closes the shop just as Shop_Close does, and hides the shop object.
		Do("click ShopButton", "key Escape");
		Assert.Equal(S.MAIN_MENU, State);
		Assert.False(UIShopScreen.instance.gameObject.activeSelf);

		Do("click Intro_Btn_Rate");
		Assert.True(UniRate.Instance.rated);

		// Escape on the main menu asks the application to quit.
		Do("key Escape");
		Assert.True(Application.QuitRequested);

		Do("click Intro_Btn_Play");
		Assert.Equal(S.LEVEL_SELECT, State);
		Assert.NotNull(LevelSelectManager.Instance);
	}

	[Fact]
	public void SettingsWindowConnectsDisconnectsOpensLinksAndRestores()
	{
		Start();
		Do("click Intro_Btn_Settings");
		Assert.True(SocialManager.instance.isConnected);
		Do("click Settings_GooglePlay_Disconnect");
		Assert.False(SocialManager.instance.isConnected);
		Assert.True(Shown("Settings_GooglePlay_Connect"));
		Assert.False(Shown("Settings_GooglePlay_Disconnect"));
		Do("click Settings_GooglePlay_Connect");
		Assert.True(SocialManager.instance.isConnected);
		Assert.True(Shown("Settings_GooglePlay_Disconnect"));

		Do("click Settings_Privacy", "click Settings_Terms");
		// Splitting on the shared link prefix gives one more part than there are matches, so the
		// minus one counts the two opened links.
		Assert.Equal(2, Log.Split("OpenURL: http://studio.example/p/").Length - 1);
		Assert.Contains("OpenURL: http://studio.example/p/terms-of-service.html", Log);

		PutRecord();
		Do("click Settings_Restore");
		Until(() => CoinageManager.Instance.GetBalance() == 1500);
		Assert.False(Shown("RestoreMask"));
	}

	[Fact]
	public void CloudSaveRestoreReloadsEveryManager()
	{
		// The record is on disk before the first start, so the restore prompt appears. The asserts
		// after Ok check that each manager reloaded from it: lives, level records, achievements,
		// swag and super gummy counts.
		PutRecord();
		Start();
		Until(() => Shown("RestorePrompt_Ok"));
		Do("click RestorePrompt_Ok");
		Until(() => CoinageManager.Instance.GetBalance() == 1500);
		Assert.False(Shown("RestorePrompt"));
		Assert.Equal(3, LifeManager.Instance.GetLives());
		Assert.Equal(4200, LevelAndScoreRecordsManager.Instance.GetRecord(1).HighestScore);
		Assert.True(LevelAndScoreRecordsManager.Instance.GetRecord(1).achievmentsAccomplished["chainreactions;5"]);
		Assert.True(SwagManager.Instance.IsOwned("Swag.Hat.TopHat"));
		Assert.Equal(4, Count(Supers.Bomb));
		Assert.Equal(0, Count(Supers.Cyborg));
	}

	[Fact]
	public void LevelSelectMapPlayScreenCloseAndPlay()
	{
		Start();
		WinLevels(1);
		LevelAndScoreRecordsManager.LevelRecord one = LevelAndScoreRecordsManager.Instance.GetRecord(1);
		one.StarCount = 2;
		one.HighestScore = 321;
		LevelAndScoreRecordsManager.Instance.RecordLevelWon(one);
		Do("click Intro_Btn_Play");
		// With level 1 won at 2 stars, the map marks it done, marks level 2 as current and dims
		// level 3.
		Assert.True(Shown("Level1/TwoStars"));
		Assert.True(Shown("Level1/NormalBeaker"));
		Assert.True(Shown("Level2/NoStars"));
		Assert.True(Shown("Level2/CurrentLevelBeaker"));
		Assert.True(Shown("Level3/DimBeaker"));

		// Level 3 cannot be chosen yet, because level 2 is not won, so the state does not change.
		Do("click Level3");
		Assert.Equal(S.LEVEL_SELECT, State);
		Do("click Level1");
		Assert.Equal(S.LEVEL_SELECTED, State);
		// The show command returns the screen's labels as "name: text" lines, which the Contains
		// checks read.
		string screen = Game.Run("show LevelPlayScreen");
		Assert.Contains("PlayScreen_Title: Lab Training", screen);
		Assert.Contains("PlayScreen_Description: Swap two gummies", screen);
		Assert.Contains("PlayScreen_Targets: Score 100 / 10 moves", screen);
		Assert.Contains("PlayScreen_BestScore: 321", screen);
		Do("click PlayScreen_Close");
		Assert.Equal(S.LEVEL_SELECT, State);
		Assert.False(Shown("LevelPlayScreen"));

		Do("click Level2", "click PlayScreen_Play");
		Assert.Equal(S.LEVEL_PLAY, State);
		Assert.Equal(2, BoardManager_SM.Instance.ThisLevelInfo.LevelNumber);
	}

	[Fact]
	public void ALevelWithAnUnseenMoviePlaysItFirstAndRecordsIt()
	{
		Start();
		WinLevels(1, 2);
		Do("click Intro_Btn_Play", "click Level3", "click PlayScreen_Play");
		Assert.Equal(S.MOVIE_PLAY, State);
		Assert.True(Shown("MovieManager"));
		// Settle lets the movie run out. It is then recorded as seen, and the board is set to
		// level 3.
		Game.Settle(4f);
		Assert.True(LevelAndScoreRecordsManager.Instance.GetRecord(3).MoviePlayed);
		Assert.Equal(3, BoardManager_SM.Instance.ThisLevelInfo.LevelNumber);

		Do("key Escape", "click Level3", "click PlayScreen_Play");
		Assert.Equal(3, BoardManager_SM.Instance.ThisLevelInfo.LevelNumber);
		// No MOVIE_LOAD after the last LEVEL_SELECTED means the second play skips the movie it has
		// already seen.
		Assert.DoesNotContain("MOVIE_LOAD", Log.Substring(Log.LastIndexOf("LEVEL_SELECTED")));
	}

	[Fact]
	public void OutOfLivesBuysLivesAsksFriendsAndCloses()
	{
		Start();
		Do("click Intro_Btn_Play");
		// Lives(0) takes lives away one at a time until none are left.
		Lives(0);
		Do("click Level1");
		Assert.Equal(S.LEVEL_SELECT_OUT_OF_LIVES, State);
		// Opening the coin shop from here returns to the out-of-lives state.
		Do("click AddCoins_Btn");
		Assert.Equal(S.LEVEL_SELECT_OUT_OF_LIVES, State);
		Do("click OutOfLives_Close");
		Assert.Equal(S.LEVEL_SELECT, State);
		Assert.False(Shown("OutOfLivesScreen"));

		Do("click Level1", "click OutOfLives_AskFriends");
		Assert.True(FB.IsLoggedIn);
		// Asking friends sends one life request to each friend of the logged-in user.
		Assert.Equal(FB.Graph.Friends.Count, FB.Graph.Requests.Count(r => r.from == FB.Graph.Me && r.data == "requestLife"));
		Assert.Equal(S.LEVEL_SELECT_OUT_OF_LIVES, State);

		CoinageManager.Instance.Credit(150);
		// With 150 coins, the purchase refills lives to the maximum for 100, leaving 50.
		Do("click OutOfLives_Buy");
		Assert.Equal(S.LEVEL_SELECT, State);
		Assert.Equal(LifeManager.Instance._maxLives, LifeManager.Instance.GetLives());
		Assert.Equal(50, CoinageManager.Instance.GetBalance());
	}

	[Fact]
	public void LevelLoadRunsTheChainToPlay()
	{
		Start();
		ToLevel(2);
		string log = Log;
		int at = 0;
		foreach (S state in new[] { S.LEVEL_LOAD_BASE, S.LEVEL_LOAD_BOARD, S.LEVEL_INIT, S.LEVEL_INTRO, S.LEVEL_PLAY })
		{
			// Each search starts at the previous match, so the states must appear in this order.
			// The trailing newline stops one state id from matching a longer one that begins with
			// it.
			at = log.IndexOf("Changing to state: " + state + "\n", at);
			Assert.True(at >= 0, state.ToString());
		}
		Assert.Equal(BoardManager_SM.StateIDs.IDLE, BoardManager_SM.Instance.currentState);
		Assert.Same(LevelAndScoreRecordsManager.Instance.GetRecord(2), BoardManager_SM.Instance.ThisLevelRecord);
		Assert.NotNull(AchievementManager.instance.GetTrackerByKey("completeinlessmoves;12"));
		Assert.True(Shown("Lights/Light"));
		// Level 2 starts with 15 moves and no time limit. Compare the 10 moves on level 1's play
		// screen.
		Assert.Equal(15, ScoreManager.Instance.MovesLeft);
		Assert.False(ScoreManager.Instance.HasTimeLimit);
		Assert.Equal(Assets.SuperGummies.SuperGummyAssets.Count, UISuperGummyManager.instance.menuItems.Count);
	}

	[Fact]
	public void ATimedLevelCountsDownAfterReadySetGo()
	{
		Start();
		ToLevel(3);
		UISingleAnimatorMessage go = UIBoardMessageManager.Instance.readySetGoMessage;
		// By the time ToLevel returns, the ready-set-go animation has finished, and the countdown
		// has used at most 0.2 s.
		Assert.True(go.animator.GetCurrentAnimatorStateInfo(0).IsName("Done"));
		Assert.True(ScoreManager.Instance.HasTimeLimit);
		float left = ScoreManager.Instance.TimeLeft;
		Assert.InRange(left, 59.8f, 60f);
		Game.Wait(1f);
		// One second of waiting takes about a second off the clock, compared to one decimal place.
		Assert.Equal(left - 1f, ScoreManager.Instance.TimeLeft, 1);
	}

	[Fact]
	public void LevelPlayFirstMoveCostsALifeSwagBackAndSettingsKept()
	{
		Start();
		ToLevel(2);
		Assert.Equal(5, LifeManager.Instance.GetLives());
		// Only the first move of a level costs a life; the second leaves it at 4.
		Move();
		Assert.Equal(4, LifeManager.Instance.GetLives());
		Move();
		Assert.Equal(4, LifeManager.Instance.GetLives());

		Do("click Settings_Btn_Gear", "click Widget_Sound", "click Widget_Music");
		Assert.False(AudioManager.instance.GetSoundEnabled());
		Assert.False(AudioManager.instance.GetMusicEnabled());

		Do("click HUD_SwagButton");
		Assert.Equal(S.SWAG_MENU, State);
		Do("click SS_Done");
		Assert.Equal(S.LEVEL_PLAY, State);

		Do("key Escape");
		Assert.Equal(S.LEVEL_SELECT, State);

		// The sound and music choices survive a restart. With sound off, PlaySound makes no
		// MasterAudio call.
		Restart();
		Assert.False(AudioManager.instance.GetSoundEnabled());
		Assert.False(AudioManager.instance.GetMusicEnabled());
		MasterAudio.Calls.Clear();
		AudioManager.PlaySound("Pop");
		Assert.Empty(MasterAudio.Calls);
	}

	[Fact]
	public void LevelPassedRecordsCreditsGivesALifeAndOffersNextRetryClose()
	{
		Start();
		// Starting from 3 lives, the win below adds one, giving 4. The balance is the 3 credited
		// coins plus the coins earned, which begin at the seeded 7.
		Lives(3);
		ToLevel(1);
		CoinageManager.Instance.Credit(3);
		ScoreManager.Instance.coinsEarned = 7;
		Move(40);
		Assert.Equal(S.LEVEL_PASSED, State);
		Assert.True(Shown("LevelWinScreen"));
		ScoreManager score = ScoreManager.Instance;
		LevelAndScoreRecordsManager.LevelRecord record = LevelAndScoreRecordsManager.Instance.GetRecord(1);
		Assert.Equal(score.CurrentScore, record.HighestScore);
		Assert.Equal(score.CurrentScore, record.LastScore);
		Assert.Equal(score.GetStarCountAchived(), record.StarCount);
		Assert.True(record.StarCount >= 1);
		Assert.True(score.coinsEarned >= 7);
		Assert.Equal(score.coinsEarned, record.lastCoinsEarned);
		Assert.Equal(3 + score.coinsEarned, CoinageManager.Instance.GetBalance());
		Assert.Equal(4, LifeManager.Instance.GetLives());

		Do("click Win_Retry");
		Assert.Equal(1, BoardManager_SM.Instance.ThisLevelInfo.LevelNumber);
		Assert.Equal(S.LEVEL_PLAY, State);
		Move(40);
		// Next after a win opens level 2's intro, and the play screen's Play button starts it.
		Do("click Win_Next");
		Assert.Equal(2, BoardManager_SM.Instance.ThisLevelInfo.LevelNumber);
		Assert.Equal(S.LEVEL_INTRO, State);
		Do("click PlayScreen_Play");
		Assert.Equal(S.LEVEL_PLAY, State);
		Do("key Escape");

		// Escape went back to the map, so level 1 is chosen again, and Close after its win also
		// returns to the map.
		Do("click Level1", "click PlayScreen_Play");
		Move(40);
		Do("click Win_Close");
		Assert.Equal(S.LEVEL_SELECT, State);
	}

	[Fact]
	public void MoreMovesOfferBuysWatchesAVideoAndCloses()
	{
		Start();
		CoinageManager.Instance.Credit(100);
		ToLevel(2);
		ScoreManager.Instance.MovesLeft = 1;
		Move();
		Assert.Equal(S.LEVEL_MORE_MOVES_OFFER, State);
		Assert.True(Shown("OutOfMoves_Buy"));
		// Buying moves takes 100 coins down to 50 and sets 5 moves.
		Do("click OutOfMoves_Buy");
		Assert.Equal(S.LEVEL_PLAY, State);
		Assert.Equal(5, ScoreManager.Instance.MovesLeft);
		Assert.Equal(50, CoinageManager.Instance.GetBalance());

		ScoreManager.Instance.MovesLeft = 1;
		Move();
		// On the second offer the buy button shows as disabled, so the video is used for another 5
		// moves.
		Assert.False(Shown("OutOfMoves_Buy"));
		Assert.True(Shown("OutOfMoves_BuyDisabled"));
		Do("click OutOfMoves_WatchVideo");
		Assert.Equal(S.LEVEL_PLAY, State);
		Assert.Equal(5, ScoreManager.Instance.MovesLeft);

		ScoreManager.Instance.MovesLeft = 1;
		Move();
		// On the third offer the video is disabled too. Closing fails the level, and the balance
		// stays at 50.
		Assert.True(Shown("OutOfMoves_WatchVideoDisabled"));
		Do("click OutOfMoves_Close");
		Assert.Equal(S.LEVEL_FAILED, State);
		Assert.Equal(50, CoinageManager.Instance.GetBalance());
	}
}
