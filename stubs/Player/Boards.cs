// The start: the board prefabs "L<n>", the gummy, item and super gummy prefabs and the effect prefabs the game loads, with blank art.
using System.Collections.Generic;
using UnityEngine;
using Type = BaseGummyCharecter.GummyTypeEnum;
using Special = BaseGummyCharecter.GummySpecialEnum;

public static class Boards
{
	public enum Kind { Tutorial, Plain, Timed, Items, Paths, PathItems }

	/// <summary>The plain gummies every board uses, in the board's letters.</summary>
	public static readonly Type[] Colours = { Type.DOUGHNUT, Type.GUMDROP, Type.CONE, Type.SPRING, Type.CUBE };

	public static BaseGummyCharecter[] GummyPrefabs;
	public static BaseGummyCharecter ItemPrefab;
	public static Dictionary<string, GameObject> SuperPrefabs = new Dictionary<string, GameObject>();

	/// <summary>
	/// Builds the gummy, item and super gummy prefabs (the data assets name the supers).
	/// </summary>
	public static void BuildPieces()
	{
		List<BaseGummyCharecter> gummies = new List<BaseGummyCharecter>();
		foreach (Type type in Colours)
		{
			gummies.Add(Gummy(type, Special.NONE));
			gummies.Add(Gummy(type, Special.HORIZONTAL_CLEAR));
			gummies.Add(Gummy(type, Special.VERTICAL_CLEAR));
			gummies.Add(Gummy(type, Special.BLOCK_CLEAR));
		}
		gummies.Add(Almighty());
		GummyPrefabs = gummies.ToArray();
		ItemPrefab = Gummy(Type.ITEM_A, Special.NONE);
		Supers.Build(SuperPrefabs);
	}

	/// <summary>
	/// Builds the boards of the level list and the effects, registered under the Resources paths
	/// the game loads.
	/// </summary>
	public static void RegisterAll(GummyLabLevelList levels)
	{
		Resources.Register("CoinFlipEffect", Effect<CoinEffect>("CoinFlipEffect", 0.5f));
		Resources.Register("BlockHClearEffect", Effect<ParticleSystemsEffect>("BlockHClearEffect", 0.5f));
		Resources.Register("BlockVClearEffect", Effect<ParticleSystemsEffect>("BlockVClearEffect", 0.5f));
		Resources.Register("TwoRadioactive_25Clear", Effect<ParticleSystemsEffect>("TwoRadioactive_25Clear", 0.5f));

		foreach (GummyLabLevelInfo info in levels.Levels)
		{
			// Level 1 is the tutorial, then a move limit, a time limit, items, falls on paths, and
			// items on paths.
			Kind kind = (Kind)((info.LevelNumber - 1) % 6);
			int size = kind == Kind.Tutorial ? 5 : 7;
			Resources.Register("L" + info.LevelNumber, Board(info, kind, size, size));
		}
	}

	/// <summary>
	/// An effect prefab that plays for the given length.
	/// </summary>
	public static T Effect<T>(string name, float length) where T : BaseSpecialsEffect
	{
		return Effect<T>(Kit.Prefab(name), length);
	}

	public static T Effect<T>(GameObject go, float length) where T : BaseSpecialsEffect
	{
		T effect = go.AddComponent<T>();
		effect.duration = length;
		return effect;
	}

	static string Prefix(Type type)
	{
		switch (type)
		{
			case Type.DOUGHNUT: return "Doughnut_";
			case Type.CONE: return "Cone_";
			case Type.SPRING: return "Spring_";
			case Type.CUBE: return "Cube_";
			case Type.STAR: return "Star_";
			case Type.ALLMIGHTY: return "Almighty_";
			case Type.ITEM_A: return "Virus_";
		}
		return "Gumdrop_";
	}

	/// <summary>
	/// A plain gummy: RegularGummyCharecter with the clips it plays, a mesh to light, the swag
	/// dummies, and for a power gummy its special effect.
	/// </summary>
	public static RegularGummyCharecter Gummy(Type type, Special special)
	{
		GameObject go = Kit.Prefab(special == Special.NONE ? type.ToString() : type + "_" + special);
		RegularGummyCharecter g = go.AddComponent<RegularGummyCharecter>();
		g.GummyType = type;
		g.GummySpecial = special;
		g.GummyID = go.name;
		g.AnimationPrefix = Prefix(type);
		GummyClips(go, g.AnimationPrefix);
		g.MeshObject = Kit.Go("Mesh", go);
		g.MeshObject.AddComponent<MeshRenderer>();
		Kit.Go(Swag.HatDummy, go);
		Kit.Go(Swag.GlassesDummy, go);
		if (special != Special.NONE)
		{
			g.SpecialEffect = Effect<ParticleSystemsEffect>(Kit.Go("SpecialEffect", go), 0.3f);
		}
		g.SplatEffect = Effect<ParticleSystemsEffect>(Kit.Go("SplatEffect", go), 0.2f);
		return g;
	}

	public static void GummyClips(GameObject go, string prefix)
	{
		Kit.Clips(go, 1f, prefix + "Idle");
		Kit.Clips(go, 0.15f, prefix + "Blink", prefix + "StartFall", prefix + "EndFall");
		Kit.Clips(go, 0.2f, prefix + "In", prefix + "Out", prefix + "Fall");
		Kit.Clips(go, 0.5f, prefix + "Lit");
		Kit.Clips(go, 0.233f, prefix + "SlideRight", prefix + "SlideLeft", prefix + "SlideUp", prefix + "SlideDown");
		Kit.Clips(go, 0.1f, prefix + "PathEndRight", prefix + "PathEndLeft", prefix + "PathEndUp", prefix + "PathEndDown");
	}

	/// <summary>
	/// The super clear gummy (five in a row) with its AlmightyHelper effects.
	/// </summary>
	static RegularGummyCharecter Almighty()
	{
		RegularGummyCharecter g = Gummy(Type.ALLMIGHTY, Special.SUPER_CLEAR);
		AlmightyHelper helper = g.gameObject.AddComponent<AlmightyHelper>();
		helper.allmightyEffect = Effect<ParticleSystemsEffect>(Kit.Go("AllmightyEffect", g.gameObject), 0.5f);
		helper.allmightyBackgroundEffect = Effect<ParticleSystemsEffect>(Kit.Go("AllmightyBackgroundEffect", g.gameObject), 0.5f);
		GameObject target = Kit.Prefab("AllMightyTarget");
		target.AddComponent<LineRenderer>();
		helper.allMightyTargetPrefab = target.AddComponent<AllMightyTarget>();
		return g;
	}

	/// <summary>
	/// Node names as DoTwoComboBoardState reads them: column '1'..'9','0', row 'A'..'J'.
	/// </summary>
	public static string NodeName(int col, int row)
	{
		return "BoardNode" + "1234567890"[col] + "ABCDEFGHIJ"[row];
	}

	/// <summary>
	/// A board prefab: BoardManager_SM with the state components of its kind, the combo checkers
	/// and a cols x rows grid of linked nodes, top row first, NodeIndex set to the array index.
	/// </summary>
	public static GameObject Board(GummyLabLevelInfo info, Kind kind, int cols, int rows)
	{
		GameObject go = Kit.Prefab("L" + info.LevelNumber);
		BoardManager_SM board = go.AddComponent<BoardManager_SM>();
		board.ThisLevelInfo = info;
		board.InitialState = BoardManager_SM.StateIDs.INIT;
		board.GummyPrefabs = GummyPrefabs;
		go.AddComponent<InitBoardState>();
		go.AddComponent<ValidateMoveBoardState>();
		go.AddComponent<UndoMoveBoardState>();
		go.AddComponent<DoComboBoardState>();
		go.AddComponent<DoTwoComboBoardState>();
		go.AddComponent<DoSuperComboBoardState>();
		go.AddComponent<DoSpecialsBoardState>();
		go.AddComponent<DoSuperGummyDragDropBoardState>();
		go.AddComponent<DoRemovesBoardState>();
		go.AddComponent<CheckForComboBoardState>();
		go.AddComponent<EvaluateGameEndBoardState>();
		go.AddComponent<CriticalMassState>();
		go.AddComponent<NormalItemRemoveBoardState>();
		go.AddComponent<ComboCheckerRegular>();
		go.AddComponent<PreComboCheckerReg>();
		Kit.Fly(go);

		BoardNode[] nodes = Grid(go, cols, rows);
		board.BoardNodes = nodes;
		board.TopRowNodes = Row(nodes, cols, 0);
		board.BottomRowNodes = Row(nodes, cols, rows - 1);

		if (kind == Kind.Tutorial)
		{
			Tutorial(go, nodes);
			return go;
		}
		if (kind == Kind.Plain)
		{
			// A board with no move left is reshuffled here; the others plant a move instead.
			go.AddComponent<CheckForPreComboAndSwapBoardState>();
		}
		else
		{
			go.AddComponent<CheckForPreComboBoardState>();
		}
		go.AddComponent<IdleBoardState>();
		if (kind == Kind.Items || kind == Kind.PathItems)
		{
			ItemNormalSpawnManager spawn = go.AddComponent<ItemNormalSpawnManager>();
			spawn.ItemPrefabs = new BaseGummyCharecter[] { ItemPrefab };
			spawn.NumberOfItemsOnScreen = 1;
			spawn.NumberOfItemsMax = 3;
			spawn.ChanceToSpawnItem = 0.3;
			BoardNode startNode = nodes[(rows - 2) * cols + cols / 2];
			if (kind == Kind.Items)
			{
				PopulateBoardWithItemsState.NodeItemSpawn start = new PopulateBoardWithItemsState.NodeItemSpawn();
				start.boardNode = startNode;
				start.itemPrefabs = ItemPrefab;
				go.AddComponent<PopulateBoardWithItemsState>().itemStartPositions = new PopulateBoardWithItemsState.NodeItemSpawn[] { start };
			}
			else
			{
				PopulateOnPathsWithItemsState.NodeItemSpawn start = new PopulateOnPathsWithItemsState.NodeItemSpawn();
				start.boardNode = startNode;
				start.itemPrefabs = ItemPrefab;
				go.AddComponent<PopulateOnPathsWithItemsState>().itemStartPositions = new PopulateOnPathsWithItemsState.NodeItemSpawn[] { start };
			}
			// The bottom row clears an item that reaches it.
			foreach (BoardNode node in board.BottomRowNodes)
			{
				NodeItemTarget target = node.gameObject.AddComponent<NodeItemTarget>();
				target.targetAnimationEffect = Effect<ParticleSystemsEffect>("ItemTargetEffect", 0.3f);
			}
		}
		if (kind == Kind.Paths || kind == Kind.PathItems)
		{
			// Each column is a path from its top node down; new gummies enter above it.
			board.StartPathNodes = board.TopRowNodes;
			board.EndPathNodes = board.BottomRowNodes;
			foreach (BoardNode node in nodes)
			{
				node.PathToLink = node.BottomLink;
				node.PathFromLink = node.TopLink;
			}
			foreach (BoardNode node in board.StartPathNodes)
			{
				node.EnterPosition = Kit.Child(node.gameObject, "Enter", new Vector3(0f, 1f, 0f)).transform;
			}
			if (kind == Kind.Paths)
			{
				go.AddComponent<PopulateOnPathsBoardState>().DoFallAnimation = true;
			}
			else
			{
				go.GetComponent<PopulateOnPathsWithItemsState>().DoFallAnimation = true;
			}
			go.AddComponent<DoFallsOnPathsBoardState>();
		}
		else if (kind != Kind.Items)
		{
			go.AddComponent<PopulateBoardState>();
		}
		if (kind != Kind.Paths && kind != Kind.PathItems)
		{
			go.AddComponent<DoFallsBoardState>();
		}
		return go;
	}

	static BoardNode[] Grid(GameObject board, int cols, int rows)
	{
		BoardNode[] nodes = new BoardNode[cols * rows];
		for (int r = 0; r < rows; r++)
		{
			for (int c = 0; c < cols; c++)
			{
				BoardNode node = Kit.Child(board, NodeName(c, r), new Vector3(c, -r, 0f)).AddComponent<BoardNode>();
				node.NodeIndex = r * cols + c;
				nodes[node.NodeIndex] = node;
			}
		}
		for (int r = 0; r < rows; r++)
		{
			for (int c = 0; c < cols; c++)
			{
				BoardNode node = nodes[r * cols + c];
				node.LeftLink = At(nodes, cols, rows, c - 1, r);
				node.RightLink = At(nodes, cols, rows, c + 1, r);
				node.TopLink = At(nodes, cols, rows, c, r - 1);
				node.BottomLink = At(nodes, cols, rows, c, r + 1);
				node.TopLeftLink = At(nodes, cols, rows, c - 1, r - 1);
				node.TopRightLink = At(nodes, cols, rows, c + 1, r - 1);
				node.BottomLeftLink = At(nodes, cols, rows, c - 1, r + 1);
				node.BottomRightLink = At(nodes, cols, rows, c + 1, r + 1);
			}
		}
		return nodes;
	}

	static BoardNode At(BoardNode[] nodes, int cols, int rows, int c, int r)
	{
		if (c < 0 || r < 0 || c >= cols || r >= rows)
		{
			return null;
		}
		return nodes[r * cols + c];
	}

	static BoardNode[] Row(BoardNode[] nodes, int cols, int r)
	{
		BoardNode[] row = new BoardNode[cols];
		System.Array.Copy(nodes, r * cols, row, 0, cols);
		return row;
	}

	static SpecificGummy G(Type type)
	{
		SpecificGummy s = new SpecificGummy();
		s.GummyType = type;
		s.GummySpecial = Special.NONE;
		return s;
	}

	/// <summary>
	/// The tutorial board (5x5): a fixed layout where the first stage allows only dragging the
	/// gumdrop at 3C up onto 3B, which lines up three gumdrops on row B (the move the stage allows); then free play.
	/// </summary>
	static void Tutorial(GameObject go, BoardNode[] nodes)
	{
		const Type D = Type.DOUGHNUT, G_ = Type.GUMDROP, C = Type.CONE, S = Type.SPRING, U = Type.CUBE;
		Type[] layout =
		{
			D, C, S, U, D,
			G_, G_, D, C, C,
			S, U, G_, C, S,
			C, D, U, S, U,
			U, S, C, D, G_,
		};
		PopulateSpecificBoardState populate = go.AddComponent<PopulateSpecificBoardState>();
		foreach (Type t in layout)
		{
			populate.GummiesList.Add(G(t));
		}
		go.AddComponent<DoFallsSpecificBoardState>();
		go.AddComponent<CheckForPreComboBoardState>();
		IdleTutorialBoardState idle = go.AddComponent<IdleTutorialBoardState>();
		idle.AnimationManager = Kit.Go("TutorialAnimations", go).AddComponent<TurotialAnimationManager>();
		IdleTutorialBoardState.SpecificTurotialStep step = new IdleTutorialBoardState.SpecificTurotialStep();
		step.TrackGummyDrag.Add(12);
		step.TrackGummyDragToNode = 7;
		step.HintGummies.Add(5);
		step.HintGummies.Add(6);
		step.HintGummies.Add(12);
		step.StepCompleteAnimationeStepName = "Step1";
		step.NewGummiesDropIn.Add(G(C));
		step.NewGummiesDropIn.Add(G(S));
		step.NewGummiesDropIn.Add(G(U));
		step.note = "Drag the gumdrop up to make three in a row.";
		idle.BoardStage.Add(step);
	}
}
