using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Type = BaseGummyCharecter.GummyTypeEnum;
using Special = BaseGummyCharecter.GummySpecialEnum;
using States = BoardManager_SM.StateIDs;

/// <summary>
/// The board, played through the Player on its level boards. Layouts are
/// written in the Player's board letters; Lay puts them on the board through BoardManager_SM's
/// own pools.
/// </summary>
public partial class BoardTests : Play
{
	static BoardManager_SM B { get { return BoardManager_SM.Instance; } }
	static ScoreManager Score { get { return ScoreManager.Instance; } }

	/// <summary>
	/// A new install from the main menu or level select into LEVEL_PLAY on level n, the boards
	/// seeded alike every run.
	/// </summary>
	static void Level(int n)
	{
		UnityEngine.Random.seed = 1;
		if (GameManager.Instance == null)
		{
			Start();
		}
		if (State == GameManager.StateIDs.MAIN_MENU)
		{
			Run("click Intro_Btn_Play");
		}
		Assets.Levels.Levels.Find(l => l.LevelNumber == n).DebugUnLocked = true;
		LevelAndScoreRecordsManager.Instance.GetRecord(n).MoviePlayed = true;
		Run("click Level" + n, "click PlayScreen_Play");
		Assert.Equal(GameManager.StateIDs.LEVEL_PLAY, State);
	}

	/// <summary>
	/// A 7x7 layout with no match and no possible move: the kind at column c, row r is (c + 2r) mod 5.
	/// </summary>
	static readonly string[] Base =
	{
		"D G C S U D G",
		"C S U D G C S",
		"U D G C S U D",
		"G C S U D G C",
		"S U D G C S U",
		"D G C S U D G",
		"C S U D G C S",
	};

	/// <summary>The node at a column (1..) and row (A..), as the Player names them.</summary>
	static BoardNode N(string at)
	{
		string name = Boards.NodeName(at[0] - '1', at[1] - 'A');
		return B.BoardNodes.First(n => n.name == name);
	}

	static BaseGummyCharecter G(string at)
	{
		return N(at).CurrentGummy;
	}

	/// <summary>
	/// Lays the base layout with the given cells changed ("3B D-": a horizontal striped doughnut at
	/// column 3 row B; "4C V": a virus item), each piece requested from the board's pools, then
	/// lets the board enter IDLE again so the new pieces take drags.
	/// </summary>
	static void Lay(params string[] cells)
	{
		string[][] rows = Base.Select(r => r.Split(' ')).ToArray();
		foreach (string cell in cells)
		{
			string[] parts = cell.Split(' ');
			rows[parts[0][1] - 'A'][parts[0][0] - '1'] = parts[1];
		}
		LayRows(rows.Select(r => string.Join(" ", r)).ToArray());
	}

	static void LayRows(string[] layout)
	{
		string[][] rows = layout.Select(r => r.Split(' ')).ToArray();
		for (int r = 0; r < rows.Length; r++)
		{
			for (int c = 0; c < rows[r].Length; c++)
			{
				Put("" + (char)('1' + c) + (char)('A' + r), rows[r][c]);
			}
		}
		B.ChangeState(States.IDLE);
		Game.Frames(2);
	}

	static void Put(string at, string piece)
	{
		BoardNode node = N(at);
		BaseGummyCharecter old = node.CurrentGummy;
		node.CurrentGummy = null;
		B.ReleaseGummyOrItem(old);
		BaseGummyCharecter g;
		if (piece == "V")
		{
			g = B.RequestItem(Type.ITEM_A);
		}
		else
		{
			Type type = piece[0] == 'A' ? Type.ALLMIGHTY : Boards.Colours["DGCSU".IndexOf(piece[0])];
			Special special = piece.Length == 1 ? Special.NONE : (Special)("?-|+*".IndexOf(piece[1]));
			g = B.RequestGummy(type, special);
		}
		g.transform.position = node.transform.position;
		node.CurrentGummy = g;
	}

	/// <summary>A board row as the Player shows it, one token per node ("D", "D-", "." for none).</summary>
	static string Row(char row)
	{
		string line = Game.BoardText().Split('\n').First(l => l.StartsWith(row + " "));
		return string.Join(" ", line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Skip(1));
	}

	/// <summary>
	/// A swipe on the gummy at a node as NGUI delivers it (the Player's drag without its settle),
	/// then frames until the board reaches the given state.
	/// </summary>
	static void Swipe(string at, string dir, States until)
	{
		Vector2 delta = dir == "left" ? new Vector2(-10f, 0f) : dir == "right" ? new Vector2(10f, 0f) : dir == "up" ? new Vector2(0f, 10f) : new Vector2(0f, -10f);
		GameObject go = G(at).gameObject;
		go.SendMessage("OnPress", true);
		go.SendMessage("OnDrag", delta);
		go.SendMessage("OnPress", false);
		Until(until);
	}

	static void Until(States state)
	{
		for (int i = 0; i < 1200 && B.currentState != state; i++)
		{
			Game.Frames(1);
		}
		Assert.Equal(state, B.currentState);
		// currentState names a requested state at once; an idle board takes drags once its machine
		// has entered it, on its next update.
		for (int i = 0; i < 10 && state == States.IDLE && !state.Equals(B.FiniteStateMachine.CurrentState); i++)
		{
			Game.Frames(1);
		}
	}

	/// <summary>
	/// Swipes and returns the nodes the move emptied (e.g. "1G 2G"), as they stand when the last
	/// removal is done and the falls have not yet begun.
	/// </summary>
	static string Cleared(string at, string dir)
	{
		Swipe(at, dir, States.DO_REMOVES);
		return Cleared();
	}

	/// <summary>
	/// Drags a super gummy from the HUD onto a node with touches, as the Player's drop does, and
	/// returns the nodes it emptied as Cleared does.
	/// </summary>
	static string Dropped(string super, string at)
	{
		Carry(super, N(at).transform.position);
		Until(States.DO_REMOVES);
		return Cleared();
	}

	/// <summary>
	/// Presses a super gummy's HUD item, drags it to a point and releases it there.
	/// </summary>
	static void Carry(string super, Vector3 to)
	{
		GameObject item = UISuperGummyManager.instance.menuItems.First(i => i.SuperGummyItemID == super).gameObject;
		item.SendMessage("OnPress", true);
		Game.Frames(1);
		item.SendMessage("OnDrag", (Vector2)(to - item.transform.position));
		item.SendMessage("OnPress", false);
	}

	static string Cleared()
	{
		string empty = Empty();
		while (B.currentState == States.DO_REMOVES)
		{
			empty = Empty();
			Game.Frames(1);
		}
		return empty;
	}

	static string Empty()
	{
		return string.Join(" ", B.BoardNodes.Where(n => n.CurrentGummy == null).Select(n => "" + (char)('1' + n.NodeIndex % 7) + (char)('A' + n.NodeIndex / 7)));
	}

	static int Count(Special special)
	{
		return B.BoardNodes.Count(n => n.CurrentGummy != null && n.CurrentGummy.GummySpecial == special);
	}

	static int Combos()
	{
		return B.GetComponent<BaseComboChecker>().GetCombos(B.BoardNodes).Count;
	}

	// ------------------------------------------------------------------ init and populate

	[Fact]
	public void EveryPopulateVariantLeavesABoardWithNoMatchAndAMoveThenIdles()
	{
		// 1: a specific list, 2: plain, 4: with items, 5: on paths, 6: on paths with items.
		foreach (int level in new[] { 1, 2, 4, 5, 6 })
		{
			Level(level);
			Assert.Equal(States.IDLE, B.currentState);
			Assert.All(B.BoardNodes, n => Assert.NotNull(n.CurrentGummy));
			Assert.Equal(0, Combos());
			Assert.NotEmpty(B.GetComponent<BasePreComboChecker>().GetPreCombo(B.BoardNodes));
			Assert.Equal(level >= 4 && level != 5, B.BoardNodes.Any(n => n.CurrentGummy.IsItem()));
			if (level >= 5)
			{
				// With no paths nothing falls in: each gummy, a new one at 1A too, is set on its node.
				B.StartPathNodes = new BoardNode[0];
				B.ReleaseGummyOrItem(G("1A"));
				N("1A").CurrentGummy = null;
				B.ChangeState(States.POPULATE);
				Until(States.IDLE);
				Assert.All(B.BoardNodes, n => Assert.Equal(n.transform.position, n.CurrentGummy.transform.position));
			}
			Run("key Escape");
			Assert.Equal(GameManager.StateIDs.LEVEL_SELECT, GameManager.Instance.currentState);
		}
		// The tutorial's list is laid in order.
		Run("click Level1", "click PlayScreen_Play");
		Assert.Equal("D C S U D", Row('A'));
		Assert.Equal("G G D C C", Row('B'));
	}

	// ------------------------------------------------------------------ swap and undo

	/// <summary>Three gumdrops lined up on row G by dragging 3F down; 5A 6A 7B a spare move.</summary>
	static readonly string[] ThreeOnG = { "1G G", "2G G", "3F G", "5A C", "6A C", "7B C" };

	[Fact]
	public void ASwapWithNoMatchSlidesBackAndAMatchingSwapResolvesAndCostsAMove()
	{
		Level(2);
		Lay(ThreeOnG);
		Assert.Equal(15, Score.MovesLeft);

		Run("drag 1 A right");
		Assert.Contains("Changing to state: UNDO_MOVE", Log);
		Assert.Equal("D G C S C C G", Row('A'));
		Assert.Equal(15, Score.MovesLeft);
		Assert.Equal(States.IDLE, B.currentState);

		Run("drag 3 F down");
		Assert.Equal(14, Score.MovesLeft);
		Assert.Equal(30, Score.CurrentScore);
		// The gumdrops went; what stood above them fell one row.
		Assert.Equal("D G U D G C S", Row('G'));
		Assert.Equal(States.IDLE, B.currentState);
	}

	// ------------------------------------------------------------------ matches

	[Fact]
	public void FourFiveAndCrossingMatchesMakeTheirPowerGummiesAndLongMatchesScoreMore()
	{
		Level(2);
		// Five cones down column 1 when 2E moves left: a super clear, 4 x 10 + 20.
		Lay("1D U", "1F U", "1G U");
		Run("drag 2 E left");
		Assert.Equal(1, Count(Special.SUPER_CLEAR));
		Assert.Equal(60, Score.CurrentScore);
		Assert.All(B.BoardNodes, n => Assert.NotNull(n.CurrentGummy));

		// Four springs down column 3: a horizontal striped gummy.
		Lay("3E S", "3G S");
		Run("drag 4 F left");
		Assert.Equal(1, Count(Special.HORIZONTAL_CLEAR));

		// Four doughnuts along row A: a vertical striped one.
		Lay("2A D", "4A D", "3B D");
		Run("drag 3 B up");
		Assert.Equal(1, Count(Special.VERTICAL_CLEAR));

		// Cubes along row C and down column 7 meeting at 7C: a block clear.
		Lay("7A U", "7B U", "7D U", "5C U");
		Run("drag 7 D up");
		Assert.Equal(1, Count(Special.BLOCK_CLEAR));
		Assert.Equal(11, Score.MovesLeft);
	}

	// ------------------------------------------------------------------ specials

	[Fact]
	public void AStripedGummyClearsItsRowABlockClearsItsSquareAndASpecialCaughtInAClearGoesOff()
	{
		Level(2);
		// A horizontal striped gumdrop in the match clears row G; the vertical striped cone
		// it catches at 5G clears column 5.
		Lay("1G G-", "2G G", "3F G", "5G C|");
		Assert.Equal("5A 5B 5C 5D 5E 5F 1G 2G 3G 4G 5G 6G 7G", Cleared("3F", "down"));
		Until(States.IDLE);

		// A block clear spring in the match on row D clears the square around 2D.
		Lay("2D S+", "4E S");
		Assert.Equal("1C 2C 3C 1D 2D 3D 4D 1E 2E 3E", Cleared("4E", "up"));
	}

	// ------------------------------------------------------------------ two specials

	[Fact]
	public void TwoSpecialsSwappedTogetherClearACrossThreeLinesOrAFiveSquare()
	{
		Level(2);
		// Stripe and stripe: the row and the column through 4D.
		Lay("3D D-", "4D G|");
		Assert.Equal("4A 4B 4C 1D 2D 3D 4D 5D 6D 7D 4E 4F 4G", Cleared("3D", "right"));
		Until(States.IDLE);

		// Stripe and block: the three rows through 4D.
		Lay("3D D-", "4D G+");
		Assert.Equal(string.Join(" ", "CDE".SelectMany(r => "1234567".Select(c => "" + c + r))), Cleared("3D", "right"));
		Until(States.IDLE);

		// Block and block: the five by five square around 4D.
		Lay("3D D+", "4D G+");
		Assert.Equal(string.Join(" ", "BCDEF".SelectMany(r => "23456".Select(c => "" + c + r))), Cleared("3D", "right"));
		Until(States.IDLE);
		Assert.Equal(12, Score.MovesLeft);
	}

	// ------------------------------------------------------------------ super clear

	[Fact]
	public void ASuperClearTakesEveryGummyOfAColourPowersUpASpecialsColourAndWithAnotherClearsTheBoard()
	{
		Level(2);
		// With the cube at 4D: every cube goes, and the super clear itself (now at 4D).
		Lay("3D A*");
		string cubes = string.Join(" ", B.BoardNodes.Where(n => n.CurrentGummy.GummyType == Type.CUBE || n.name.EndsWith("3D")).Select(n => n.name.Substring(9)));
		Assert.Equal(cubes, Cleared("3D", "right"));
		Until(States.IDLE);

		// With a striped cube: every cube becomes a power gummy before they go off. With seed 22
		// the last two bolts land a frame apart, and the specials still start once.
		Lay("3D A*", "4D U-");
		UnityEngine.Random.seed = 22;
		int from = Log.Length;
		Swipe("3D", "right", States.DO_SPECIALS);
		Assert.All(B.BoardNodes.Where(n => n.CurrentGummy.GummyType == Type.CUBE), n => Assert.NotEqual(Special.NONE, n.CurrentGummy.GummySpecial));
		Until(States.DO_REMOVES);
		Assert.Single(Log.Substring(from).Split('\n'), l => l.EndsWith("state: DO_SPECIALS"));
		Until(States.IDLE);

		// With every cube striped no plain one is left to power up: the stripes go off at once.
		Lay(cubes.Split(' ').Select(at => at + (at == "3D" ? " A*" : " U-")).ToArray());
		Swipe("3D", "right", States.DO_SPECIALS);
		Until(States.IDLE);

		// With another super clear: the whole board.
		Lay("3D A*", "4D A*");
		Assert.Equal(49, Cleared("3D", "right").Split(' ').Length);
		Until(States.IDLE);
	}

	// ------------------------------------------------------------------ super gummies

	[Fact]
	public void EachSuperGummyDroppedFromTheHudDoesItsEffectAndUsesAUnitAndAnUnownedOneOpensTheShop()
	{
		Level(2);
		Lay();
		Assert.Equal("3C 4C 5C 3D 4D 5D 3E 4E 5E", Dropped(Supers.Bomb, "4D"));
		Until(States.IDLE);
		Lay();
		Assert.Equal("1D 2D 3D 4D 5D 6D 7D", Dropped(Supers.Cyborg, "4D"));
		Until(States.IDLE);
		Lay();
		Assert.Equal("4A 4B 4C 4D 4E 4F 4G", Dropped(Supers.Ninja, "4D"));
		Until(States.IDLE);
		// The rainbow takes every gummy of the colour it lands on.
		Lay();
		Assert.Equal("5A 3B 1C 6C 4D 2E 7E 5F 3G", Dropped(Supers.Rainbow, "4D"));
		Until(States.IDLE);
		// The sheriff takes the place of the gummy and matches as a gumdrop.
		Lay("3D G");
		Assert.Equal("1D 2D 3D", Dropped(Supers.Sheriff, "2D"));
		Until(States.IDLE);
		// The magnet pulls the rest of its row in from the right.
		Lay(ThreeOnG);
		Run("drop " + Supers.Magnet + " 2 B");
		Assert.Equal("C U D G C C G", Row('B'));

		Assert.All(Assets.SuperGummies.SuperGummyAssets, s => Assert.Equal(0, SuperGummyManager.Instance.getCount(s.SuperGummyItemID)));
		Assert.Null(UISuperGummyManager.instance.selectedSuperGummy);
		Assert.Equal(15, Score.MovesLeft);

		Run("drop bomb 4 D");
		Assert.Equal(GameManager.StateIDs.LEVEL_SINGLE_ITEM_SHOP, GameManager.Instance.currentState);
	}

	[Fact]
	public void ASuperGummyReleasedOffTheBoardIsCancelledAndKept()
	{
		Level(2);
		Carry(Supers.Bomb, N("1D").transform.position + Vector3.left);
		Assert.Null(UISuperGummyManager.instance.selectedSuperGummy);
		Assert.Equal(1, SuperGummyManager.Instance.getCount(Supers.Bomb));
		Assert.Equal(States.IDLE, B.currentState);
	}

	[Fact]
	public void ARainbowOnAPowerGummyWithNoPlainGummyOfItsColourLeftStillEnds()
	{
		Level(2);
		Lay();
		string[] cubes = B.BoardNodes.Where(n => n.CurrentGummy.GummyType == Type.CUBE).Select(n => n.name.Substring(9)).ToArray();
		SuperGummyManager.Instance.AddSuperGummy(Supers.Rainbow, 1);
		// Every cube striped, then every cube a block clear; the rainbow lands on the one at 4D.
		foreach (string power in new[] { " U-", " U+" })
		{
			Lay(cubes.Select(at => at + power).ToArray());
			Carry(Supers.Rainbow, N("4D").transform.position);
			Until(States.DO_SPECIALS);
			Until(States.IDLE);
		}
	}

	// ------------------------------------------------------------------ hints

	[Fact]
	public void AfterTheIdleIntervalAPossibleMoveBlinks()
	{
		Level(2);
		Lay(ThreeOnG);
		Func<BaseGummyCharecter[]> lit = () => B.BoardNodes.Select(n => n.CurrentGummy).Where(g => g.animation.IsPlaying(g.AnimationPrefix + "Lit")).ToArray();
		Game.Wait(2.5f);
		Assert.Empty(lit());
		Game.Wait(0.7f);
		BaseGummyCharecter[] blinking = lit();
		Assert.Equal(3, blinking.Length);
		Assert.Equal(B.GetComponent<IdleBoardState>().ComboHint.OrderBy(g => g.name), blinking.OrderBy(g => g.name));
		Assert.Single(blinking.Select(g => g.GummyType).Distinct());
	}

	// ------------------------------------------------------------------ no moves left

	/// <summary>No match and no possible move, yet two of every move pattern's three alike somewhere.</summary>
	static readonly string[] NoMoves =
	{
		"S C G S U C U",
		"C U U D G C G",
		"D D G C S D S",
		"G C S U U G C",
		"S D D G C S U",
		"S G C S U D G",
		"G D U D G D S",
	};

	[Fact]
	public void WithNoMoveLeftThePlainBoardIsReshuffledAndThePathBoardGetsAMovePlanted()
	{
		Level(2);
		LayRows(NoMoves);
		Assert.Empty(B.GetComponent<BasePreComboChecker>().GetPreCombo(B.BoardNodes));
		B.ChangeState(States.CHECK_FOR_PRE_COMBO);
		Until(States.IDLE);
		string[] shuffled = "ABCDEFG".Select(r => Row(r)).ToArray();
		Assert.NotEqual(NoMoves, shuffled);
		Assert.Equal(string.Concat(NoMoves).OrderBy(c => c), string.Concat(shuffled).OrderBy(c => c));
		Assert.NotEmpty(B.GetComponent<BasePreComboChecker>().GetPreCombo(B.BoardNodes));
		Assert.Equal(0, Combos());
		Assert.True(UIBoardMessageManager.Instance.ShuffelingMessage.gameObject.activeInHierarchy);

		Run("key Escape");
		Level(5);
		LayRows(NoMoves);
		B.ChangeState(States.CHECK_FOR_PRE_COMBO);
		Until(States.IDLE);
		string planted = string.Concat("ABCDEFG".Select(r => Row(r)));
		Assert.Equal(1, planted.Zip(string.Concat(NoMoves), (a, b) => a != b).Count(d => d));
		Assert.NotEmpty(B.GetComponent<BasePreComboChecker>().GetPreCombo(B.BoardNodes));

		// With seed 6 the five tries pick patterns with no two alike anywhere on the base layout:
		// nothing is planted and the board idles as it is.
		Lay();
		UnityEngine.Random.seed = 6;
		B.ChangeState(States.CHECK_FOR_PRE_COMBO);
		Until(States.IDLE);
		Assert.Equal(Base, "ABCDEFG".Select(r => Row(r)).ToArray());
	}

	// ------------------------------------------------------------------ items

	[Fact]
	public void AnItemBroughtDownToATargetNodeIsRemovedScoredAndCountedAndTheSpawnerDropsANewOne()
	{
		Level(4);
		ItemNormalSpawnManager spawner = B.GetComponent<ItemNormalSpawnManager>();
		spawner.ChanceToSpawnItem = 1;
		// Gumdrops 4G 5G 6G when 3G moves right; the virus at 4F falls onto the bottom row.
		Lay("4F V", "3G G", "6G G");
		int score = Score.CurrentScore;
		Run("drag 3 G right");
		Assert.Equal(1, Score.ItemsRemoved);
		Assert.Equal(score + 3 * 10 + 100, Score.CurrentScore);
		Assert.Equal(1, AchievementManager.instance.GetTrackerByKey("removeditems;2").GetCount());
		// The one on screen gone, the spawner dropped the next in at the top of column 4.
		Assert.Equal(1, spawner.numberOfItemsCreated);
		Assert.True(G("4A").IsItem());
	}

	// ------------------------------------------------------------------ game end

	[Fact]
	public void AWinWithMovesLeftGoesCriticalThenPassesAndTimeRunningOutBelowTheMinimumFails()
	{
		Level(4);
		// The last virus comes down (as in the items test) with the score made and 3 moves left.
		Lay("4F V", "3G G", "6G G");
		Score.ItemsRemoved = Score.ItemsGoal - 1;
		Score.CurrentScore = 1000;
		Score.MovesLeft = 3;
		Swipe("3G", "right", States.DO_CRITICAL_MASS);
		// The 2 moves left become power gummies, which all go off.
		Until(States.DO_SPECIALS);
		Assert.Equal(0, Score.MovesLeft);
		Assert.InRange(B.BoardNodes.Count(n => n.CurrentGummy != null && n.CurrentGummy.GummySpecial != Special.NONE), 2, 49);
		Until(() => State == GameManager.StateIDs.LEVEL_PASSED);
		Assert.Equal(BoardManager_SM.EndResultEnum.WON, B.EndResult);
		Assert.True(Score.CurrentScore > 1000 + 3 * 10 + 100);

		Game.Settle(0.5f);
		Run("click Win_Close");
		Level(3);
		Score.TimeLeft = 0.5f;
		Until(() => State == GameManager.StateIDs.LEVEL_MORE_MOVES_OFFER);
		Assert.Equal(BoardManager_SM.EndResultEnum.DID_NOT_REACHE_MINIMUM_SCORE, B.EndResult);
	}

	// ------------------------------------------------------------------ scoring

	[Fact]
	public void AMoveScoresEarnsACoinForItsPowerGummyMovesTheHudBarLightsAStarAndTheTimerCountsDown()
	{
		Level(2);
		UIHudScoreSubWindow hud = Game.Find("HUD_Score/Hud_Moves").GetComponent<UIHudScoreSubWindow>();
		// Four springs down column 3 when 4F moves left, from 480: over the one star target of 500.
		Lay("3E S", "3G S");
		Score.CurrentScore = 480;
		Run("drag 4 F left");
		Assert.Equal(520, Score.CurrentScore);
		Assert.Equal(1, Score.coinsEarned);
		Assert.Equal(1, Score.GetStarCountAchived());
		Assert.Equal("520", hud.ScoreLabel.text);
		Assert.Equal("14", hud.MovesLabel.text);
		Assert.True(hud.minStar.Hud_Star_Lit.activeSelf);
		Assert.False(hud.twoStar.Hud_Star_Lit.activeSelf);
		// The bar stands at 520 of the 2000 its end stands for (three stars and one step more).
		Assert.Equal(Vector3.Lerp(hud.BarStartPositoin.position, hud.BarEndPositoin.position, 520f / 2000f).x, hud.ScoreBar.position.x, 3);

		Run("key Escape");
		Level(3);
		Run("wait 2");
		Assert.InRange(Score.TimeLeft, 57.5f, 58.5f);
		Assert.Equal("0:58", Game.Find("HUD_Score/Hud_Time/TimeLabel").GetComponent<UILabel>().text);
	}

	// ------------------------------------------------------------------ level achievements

	[Fact]
	public void TheLevelsAchievementsAreTrackedInPlayAndTheAccomplishedOnesStoredInTheRecord()
	{
		Level(2);
		AchievementManager achievements = AchievementManager.instance;
		// A bomb on a striped gummy: a super combo, and a super gummy used.
		Lay("4D G-");
		Run("drop bomb 4 D");
		Assert.Equal(1, achievements.GetTrackerByKey("supercombos;1").GetCount());
		Assert.False(achievements.GetTrackerByKey("nosupergummyused").IsAwarded());
		for (int move = 1; move <= 3; move++)
		{
			if (move == 3)
			{
				Score.MovesLeft = 1;
				Score.CurrentScore = 500;
			}
			Lay(ThreeOnG);
			Run("drag 3 F down");
		}
		Assert.Equal(3, achievements.GetTrackerByKey("completeinlessmoves;12").GetCount());
		Assert.Equal(GameManager.StateIDs.LEVEL_PASSED, State);

		LevelAndScoreRecordsManager.Instance.LoadFromDisk();
		LevelAndScoreRecordsManager.LevelRecord record = LevelAndScoreRecordsManager.Instance.GetRecord(2);
		Assert.Equal("chainreactions;3=True completeinlessmoves;12=True nosupergummyused=False supercombos;1=True",
			string.Join(" ", record.achievmentsAccomplished.Select(a => a.Key + "=" + a.Value)));
	}

	// ------------------------------------------------------------------ tutorial

	[Fact]
	public void TheTutorialAllowsOnlyItsScriptedMoveDropsInItsListedGummiesThenPlaysFree()
	{
		Level(1);
		string[] start = "ABCDE".Select(r => Row(r)).ToArray();
		// Another gummy, or the right one the wrong way, does not move.
		Run("drag 2 B right", "drag 3 C down");
		Assert.Equal(start, "ABCDE".Select(r => Row(r)).ToArray());
		Assert.DoesNotContain("Changing to state: VALIDATE_MOVE", Log);
		Assert.Equal(10, Score.MovesLeft);

		// The gumdrop up to 3B lines up row B; cone, spring and cube drop in as scripted.
		Run("drag 3 C up");
		Assert.Equal("C S U U D", Row('A'));
		Assert.Equal("D C S C C", Row('B'));
		Assert.Equal(9, Score.MovesLeft);

		// Then any move that makes a match is played.
		Assert.Equal("drag 2 B right", Game.Run("hint"));
		Run("drag 2 B right");
		Assert.Equal(8, Score.MovesLeft);
	}
}
