using System.Linq;
using UnityEngine;
using Xunit;
using Type = BaseGummyCharecter.GummyTypeEnum;
using Special = BaseGummyCharecter.GummySpecialEnum;
using States = BoardManager_SM.StateIDs;

/// <summary>
/// The rules the board rests on: match detection, move finding, special clears, falls, game
/// end evaluation and the level achievements' keys.
/// </summary>
public partial class BoardTests
{
	static string Lengths(System.Collections.Generic.IEnumerable<System.Collections.Generic.List<BaseGummyCharecter>> lines)
	{
		return string.Join(" ", lines.Select(l => l.Count));
	}

	[Fact]
	public void LinesAreFoundOnceAtTheirFullLengthCrossingLinesPairAndItemsNeverMatch()
	{
		Level(4);
		// Four doughnuts along row A, five cubes down column 7, springs along row E and down
		// column 1 meeting at 1E, three viruses on row B.
		Lay("2A D", "3A D", "4A D", "7C U", "7D U", "7F U", "7G U", "2E S", "3E S", "1C S", "1D S", "2B V", "3B V", "4B V");
		BaseComboChecker.ComboList combos = B.GetComponent<BaseComboChecker>().GetCombos(B.BoardNodes);
		Assert.Equal("4", Lengths(combos.HorizontalMatches));
		Assert.Equal("5", Lengths(combos.VerticalMatches));
		Assert.Single(combos.CrossMatches);
		Assert.Equal("3 3", Lengths(new[] { combos.CrossMatches[0].HorizontalMatch, combos.CrossMatches[0].VerticalMatch }));

		// Resolved, they leave a vertical striped doughnut, a super clear and a block clear
		// spring at the crossing.
		B.ChangeState(States.CHECK_FOR_COMBO);
		Until(States.DO_REMOVES);
		Assert.Equal(Special.BLOCK_CLEAR, G("1E").GummySpecial);
		Assert.Equal(1, Count(Special.VERTICAL_CLEAR));
		Assert.Equal(1, Count(Special.SUPER_CLEAR));
		Until(States.IDLE);

		// A crossing where one line is five long makes a super clear, not a block clear.
		Lay("2E S", "3E S", "4E S", "5E S", "6E U", "1C S", "1D S");
		B.ChangeState(States.CHECK_FOR_COMBO);
		Until(States.DO_REMOVES);
		Assert.Equal(Special.SUPER_CLEAR, G("1E").GummySpecial);
		Assert.Equal(0, Count(Special.BLOCK_CLEAR));
	}

	[Fact]
	public void AMoveIsThreeAlikeOneSwapFromALineAndNotIntoABlockedNode()
	{
		Level(2);
		BasePreComboChecker checker = B.GetComponent<BasePreComboChecker>();
		LayRows(NoMoves);
		Assert.Empty(checker.GetPreCombo(B.BoardNodes));

		// With a doughnut at 1G, 4G moving left lines up 1G 2G 3G.
		string[] one = NoMoves.ToArray();
		one[6] = "D D U D G D S";
		LayRows(one);
		for (int i = 0; i < 10; i++)
		{
			Assert.Equal(new[] { G("1G"), G("2G"), G("4G") }.OrderBy(g => g.name), checker.GetPreCombo(B.BoardNodes).OrderBy(g => g.name));
		}
		N("3G").Blocking = true;
		Assert.Empty(checker.GetPreCombo(B.BoardNodes));
	}

	[Fact]
	public void SpecialClearsStopAtTheEdgesAStripeWithABlockClearsThreeColumnsAndASweepSetsOffWhatItCatches()
	{
		Level(2);
		// A block clear doughnut in the corner: the four nodes of its square on the board.
		Lay("1A D+", "2A D", "3B D");
		Assert.Equal("1A 2A 3A 1B 2B", Cleared("3B", "up"));
		Until(States.IDLE);

		// A vertical stripe swapped with a block clear: the three columns through 4D.
		Lay("3D D|", "4D G+");
		Assert.Equal(string.Join(" ", "ABCDEFG".SelectMany(r => "345".Select(c => "" + c + r))), Cleared("3D", "right"));
		Until(States.IDLE);

		// Two stripes clear row D and column 4, and the block clear cube they catch at 6D its square.
		Lay("3D D-", "4D G|", "6D U+");
		Assert.Equal("4A 4B 4C 5C 6C 7C 1D 2D 3D 4D 5D 6D 7D 4E 5E 6E 7E 4F 4G", Cleared("3D", "right"));
	}

	[Fact]
	public void GummiesFallIntoTheGapsNewOnesEnterAtTheTopAndAGapUnderABlockedNodeFillsSideways()
	{
		Level(2);
		// Three cones down column 1 (rows E F G) when 2E moves left; 5A 6A 7B a spare move.
		Lay("1F C", "2E C", "5A C", "6A C", "7B C");
		BaseGummyCharecter[] above = { G("1A"), G("1B"), G("1C"), G("1D") };
		Run("drag 2 E left");
		Assert.Equal(above, new[] { G("1D"), G("1E"), G("1F"), G("1G") });
		Assert.All(B.BoardNodes, n => Assert.NotNull(n.CurrentGummy));

		// 4C blocked: gumdrops 3E 4E 5E go when 4F moves up; 4D drops into 4E, and once column 5
		// has refilled, the gummy then at 5C (from 5B) slides down into 4D. 1A 2A 3B a spare move.
		Lay("3E G", "4E C", "5E G", "4F G", "1A S", "2A S", "3B S");
		BoardNode blocked = N("4C");
		B.ReleaseGummyOrItem(blocked.CurrentGummy);
		blocked.CurrentGummy = null;
		blocked.Blocking = true;
		BaseGummyCharecter fourD = G("4D"), fiveB = G("5B");
		Run("drag 4 F up");
		Assert.Null(blocked.CurrentGummy);
		Assert.Same(fourD, G("4E"));
		Assert.Same(fiveB, G("4D"));
		Assert.All(B.BoardNodes.Where(n => n != blocked), n => Assert.NotNull(n.CurrentGummy));

		// On paths (each column a path from its top node down): the gumdrops 4G 5G 6G go, column 5
		// moves one node along its path, and the virus rides down onto its target and goes too.
		Run("key Escape");
		Level(6);
		Lay("4F V", "3G G", "6G G");
		BaseGummyCharecter[] five = "ABCDEF".Select(r => G("5" + r)).ToArray();
		Run("drag 3 G right");
		Assert.Equal(five, "BCDEFG".Select(r => G("5" + r)).ToArray());
		Assert.Equal(1, Score.ItemsRemoved);
		Assert.All(B.BoardNodes, n => Assert.NotNull(n.CurrentGummy));
	}

	[Fact]
	public void AGameEndReportsItemsNotClearedAndATimedLevelWonWhenTheTimeRunsOutPassesWithNoCriticalMass()
	{
		Level(4);
		Score.CurrentScore = 2000;
		Score.MovesLeft = 1;
		Lay(ThreeOnG);
		Run("drag 3 F down");
		Assert.Equal(GameManager.StateIDs.LEVEL_MORE_MOVES_OFFER, State);
		Assert.Equal(BoardManager_SM.EndResultEnum.DID_NOT_CLEAR_ITEMS, B.EndResult);

		Run("click OutOfMoves_Close", "click Fail_Close");
		Level(3);
		Score.CurrentScore = 900;
		Score.TimeLeft = 0.5f;
		Until(() => State == GameManager.StateIDs.LEVEL_PASSED);
		Assert.Equal(BoardManager_SM.EndResultEnum.WON, B.EndResult);
		Assert.DoesNotContain("DO_CRITICAL_MASS", Log);
	}

	[Fact]
	public void AchievementKeysSetTheirGoalsUnknownOnesAreSkippedAndOnlyNewAwardsCountAsThisGames()
	{
		Start();
		Assets.Levels.Levels.Find(l => l.LevelNumber == 2).levelAchivmentKeys = new[] { "chainreactions;2", "nosuchthing;4", "supercombos", "completeinlessmoves;1" };
		LevelAndScoreRecordsManager.LevelRecord record = LevelAndScoreRecordsManager.Instance.GetRecord(2);
		record.achievmentsAccomplished["supercombos"] = true;
		LevelAndScoreRecordsManager.Instance.RecordLevelWon(record);
		Level(2);

		AchievementManager achievements = AchievementManager.instance;
		Assert.Null(achievements.GetTrackerByKey("nosuchthing;4"));
		Assert.Equal("Chain Reactions 2+", achievements.GetTrackerByKey("chainreactions;2").GetDescription());
		// No number: the goal is 0, met from the start.
		Assert.True(achievements.GetTrackerByKey("supercombos").IsAwarded());
		Assert.Equal("supercombos=True completeinlessmoves;1=True", Awards(Score.GetAllAchievmentsAccomplished(), true));

		// One move: one chain so far, and still within one move.
		Lay(ThreeOnG);
		Run("drag 3 F down");
		Assert.Equal("chainreactions;2=False supercombos=True completeinlessmoves;1=True", Awards(Score.GetAllAchievmentsAccomplished(), false));
		// The second: two chains, one move too many; supercombos was won before.
		Lay(ThreeOnG);
		Run("drag 3 F down");
		Assert.Equal("chainreactions;2=True", Awards(Score.GetThisGameAchievmentsAccomplished(), false));
		Assert.False(achievements.GetTrackerByKey("completeinlessmoves;1").IsAwarded());
	}

	static string Awards(System.Collections.Generic.Dictionary<string, bool> awards, bool wonOnly)
	{
		return string.Join(" ", awards.Where(a => a.Value || !wonOnly).Select(a => a.Key + "=" + a.Value));
	}
}
