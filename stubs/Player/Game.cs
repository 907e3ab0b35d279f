// The start: the Unity player's frame loop at 60 frames a second and the typed commands that stand in for taps, drags and keys.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Game
{
	public const float FrameTime = 1f / 60f;

	/// <summary>The longest a command waits for the game to settle, in seconds.</summary>
	public static float SettleLimit = 20f;

	/// <summary>
	/// Paces the frames at 60 a second of wall time, as the player does; off, frames run as fast as
	/// they can.
	/// </summary>
	public static bool RealTime = false;

	static readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
	static double nextFrame;

	public const string Help =
		"commands:\n" +
		"  click NAME                 tap the named object (NAME or PARENT/NAME; see 'buttons')\n" +
		"  drag COL ROW DIR           swipe the gummy at COL ROW (e.g. 3 B) left|right|up|down\n" +
		"  drop SUPER COL ROW         drag a super gummy from the HUD onto a node (e.g. drop bomb 4 D)\n" +
		"  type NAME TEXT             type TEXT into the named input field\n" +
		"  slide NAME VALUE           set the named slider (0..1)\n" +
		"  key NAME                   press a key for one frame (e.g. key Escape)\n" +
		"  wait SECONDS               let the game run\n" +
		"  board                      the board as letters\n" +
		"  hint                       a swap that makes a match\n" +
		"  state                      game and board state, coins, lives, score, moves/time left, Facebook\n" +
		"  buttons                    the objects that can be tapped now\n" +
		"  press TEXT                 press the GUI button showing TEXT (e.g. press Test Refferal)\n" +
		"  show [NAME]                the texts on screen (under NAME)\n" +
		"  quit                       leave";

	/// <summary>
	/// Builds the assets and registers the scenes; prefs load from prefsPath (null keeps them in
	/// memory only) and APIManager will talk to apiBaseURL.
	/// </summary>
	public static void Setup(string prefsPath, string apiBaseURL)
	{
		if (prefsPath != null)
		{
			PlayerPrefs.FilePath = prefsPath;
		}
		Boot.ApiBaseURL = apiBaseURL ?? string.Empty;
		Boards.BuildPieces();
		Assets.Build();
		Boards.RegisterAll(Assets.Levels);
		Scenes.RegisterAll();
	}

	/// <summary>
	/// Loads the boot scene and runs until the game settles (the main menu).
	/// </summary>
	public static void Start()
	{
		Boot.Build();
		Settle(0.5f);
	}

	public static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
		{
			// A request under way holds the next frame until its reply is in.
			WWW.Finish(SettleLimit);
			if (RealTime)
			{
				double now = clock.Elapsed.TotalSeconds;
				nextFrame = Math.Max(nextFrame + FrameTime, now);
				if (nextFrame > now)
				{
					System.Threading.Thread.Sleep(TimeSpan.FromSeconds(nextFrame - now));
				}
			}
			Frame.Step(FrameTime);
		}
	}

	public static void Wait(float seconds)
	{
		Frames(Mathf.CeilToInt(seconds / FrameTime));
	}

	/// <summary>
	/// Runs at least minimum seconds, then on while a web reply is awaited, a scene is loading or the
	/// board is moving.
	/// </summary>
	public static void Settle(float minimum)
	{
		Wait(minimum);
		float waited = minimum;
		while (waited < SettleLimit)
		{
			if (!WWW.Pending && !Busy())
			{
				break;
			}
			Frames(6);
			waited += 6 * FrameTime;
		}
	}

	/// <summary>
	/// True while the game is between screens or the board is resolving a move.
	/// </summary>
	public static bool Busy()
	{
		GameManager game = GameManager.Instance;
		if (game == null)
		{
			return true;
		}
		// A requested state is entered on the machine's next update.
		if (game.FiniteStateMachine != null && !Equals(game.FiniteStateMachine.CurrentState, game.currentState))
		{
			return true;
		}
		switch (game.currentState)
		{
			case GameManager.StateIDs.INIT:
			case GameManager.StateIDs.MAIN_MENU_LOAD:
			case GameManager.StateIDs.LEVEL_SELECT_LOAD:
			case GameManager.StateIDs.MOVIE_LOAD:
			case GameManager.StateIDs.LEVEL_LOAD_BASE:
			case GameManager.StateIDs.LEVEL_LOAD_BOARD:
			case GameManager.StateIDs.LEVEL_INIT:
			case GameManager.StateIDs.SWAG_MENU_LOAD:
				return true;
			case GameManager.StateIDs.LEVEL_INTRO:
				// The intro plays on by itself unless it waits for Play on the play screen.
				UIBoardMessageManager messages = UIBoardMessageManager.Instance;
				return messages == null || messages.LevelPlayMessage == null || !messages.LevelPlayMessage.gameObject.activeInHierarchy;
			case GameManager.StateIDs.LEVEL_PASSED:
				// The level complete message plays before the win screen comes up.
				UIBoardMessageManager won = UIBoardMessageManager.Instance;
				return won != null && won.LevelWinMessage != null && !won.LevelWinMessage.gameObject.activeInHierarchy;
			case GameManager.StateIDs.LEVEL_PLAY:
				BoardManager_SM board = BoardManager_SM.Instance;
				return board != null && (board.currentState != BoardManager_SM.StateIDs.IDLE || !Equals(board.FiniteStateMachine.CurrentState, board.currentState));
		}
		return false;
	}

	/// <summary>
	/// Runs one typed command, lets the game advance, and returns (and prints) what the command
	/// reports. "quit" returns null.
	/// </summary>
	public static string Run(string line)
	{
		string[] words = (line ?? string.Empty).Trim().Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#"))
		{
			return string.Empty;
		}
		string result;
		try
		{
			result = Command(words[0].ToLowerInvariant(), words.Skip(1).ToArray());
		}
		catch (Exception e)
		{
			result = "error: " + e.Message;
		}
		if (result != null && result.Length > 0)
		{
			Console.WriteLine(result);
		}
		return result;
	}

	static string Command(string verb, string[] args)
	{
		switch (verb)
		{
			case "quit":
			case "exit":
				return null;
			case "help":
				return Help;
			case "wait":
				Wait(float.Parse(Arg(args, 0, "SECONDS"), CultureInfo.InvariantCulture));
				return string.Empty;
			case "board":
				return BoardText();
			case "hint":
				return Hint();
			case "state":
				return StateText();
			case "buttons":
				return ButtonsText();
			case "show":
				return Show(string.Join(" ", args));
			case "click":
				return Click(string.Join(" ", args));
			case "press":
				return Press(string.Join(" ", args));
			case "drag":
				return Drag(Arg(args, 0, "COL"), Arg(args, 1, "ROW"), Arg(args, 2, "DIR"));
			case "drop":
				return Drop(Arg(args, 0, "SUPER"), Arg(args, 1, "COL"), Arg(args, 2, "ROW"));
			case "type":
				return Type(Arg(args, 0, "NAME"), string.Join(" ", args.Skip(1)));
			case "slide":
				return Slide(Arg(args, 0, "NAME"), Arg(args, 1, "VALUE"));
			case "key":
				Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), Arg(args, 0, "NAME"), true));
				Settle(0.5f);
				return string.Empty;
		}
		return "unknown command '" + verb + "' (try help)";
	}

	static string Arg(string[] args, int index, string name)
	{
		if (index >= args.Length)
		{
			throw new ArgumentException("missing " + name);
		}
		return args[index];
	}

	// ------------------------------------------------------------------ taps

	/// <summary>
	/// Every active object in the scene that is on screen.
	/// </summary>
	static IEnumerable<GameObject> Active()
	{
		return UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).Where(OnScreen);
	}

	/// <summary>
	/// False under a panel whose fly-out has played (its out clip holds until it flies in again).
	/// </summary>
	static bool OnScreen(GameObject go)
	{
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			UIFlyInOut fly = t.GetComponent<UIFlyInOut>();
			if (fly != null && fly.UseAnimation && fly.target != null && fly.target.animation != null && fly.target.animation.IsPlaying(fly.AnimationOutName))
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// An active object by name ("(Clone)" may be left out), or PARENT/NAME where PARENT is an
	/// ancestor's name or the item id of a shop item, swag icon or level button above it.
	/// </summary>
	public static GameObject Find(string path)
	{
		string[] parts = path.Split('/');
		string name = parts[parts.Length - 1];
		foreach (GameObject go in Active())
		{
			if (!SameName(go.name, name))
			{
				continue;
			}
			Transform t = go.transform.parent;
			bool ok = true;
			for (int i = parts.Length - 2; i >= 0 && ok; i--)
			{
				while (t != null && !Names(t.gameObject).Any(n => SameName(n, parts[i])))
				{
					t = t.parent;
				}
				ok = t != null;
				if (ok)
				{
					t = t.parent;
				}
			}
			if (ok)
			{
				return go;
			}
		}
		return null;
	}

	static bool SameName(string actual, string wanted)
	{
		return string.Equals(actual, wanted, StringComparison.OrdinalIgnoreCase)
			|| string.Equals(actual, wanted + "(Clone)", StringComparison.OrdinalIgnoreCase);
	}

	static IEnumerable<string> Names(GameObject go)
	{
		yield return go.name;
		UIShopScreenItem item = go.GetComponent<UIShopScreenItem>();
		if (item != null)
		{
			yield return item.ItemID;
		}
	}

	/// <summary>
	/// A tap as NGUI delivers it: OnPress(true), OnPress(false), then OnClick.
	/// </summary>
	public static string Click(string path)
	{
		GameObject go = Find(path);
		if (go == null)
		{
			return "no active object named '" + path + "' (see 'buttons')";
		}
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		Settle(0.5f);
		return string.Empty;
	}

	/// <summary>
	/// A press of the GUI button drawn with this text: it returns true in the next OnGUI pass.
	/// </summary>
	public static string Press(string text)
	{
		if (!GUI.Buttons.Contains(text))
		{
			return "no active GUI button '" + text + "' (GUI buttons: " + string.Join(", ", GUI.Buttons) + ")";
		}
		GUI.Press(text);
		Settle(0.5f);
		return string.Empty;
	}

	static string Type(string path, string text)
	{
		GameObject go = Find(path);
		UIInput input = go != null ? go.GetComponent<UIInput>() : null;
		if (input == null)
		{
			return "no active input named '" + path + "'";
		}
		input.Insert(text);
		Frames(1);
		return path + ": " + input.value;
	}

	static string Slide(string path, string value)
	{
		GameObject go = Find(path);
		UISlider slider = go != null ? go.GetComponent<UISlider>() : null;
		if (slider == null)
		{
			return "no active slider named '" + path + "'";
		}
		slider.value = float.Parse(value, CultureInfo.InvariantCulture);
		Frames(1);
		return path + ": " + slider.value;
	}

	static string ButtonsText()
	{
		List<string> names = new List<string>();
		foreach (GameObject go in Active())
		{
			if (go.GetComponent<UIMeshButton>() != null || go.GetComponent<UIButton>() != null || go.GetComponent<UIToggle>() != null
				|| go.GetComponent<UILevelButton>() != null || go.GetComponent<UISwagIcon>() != null)
			{
				UIShopScreenItem item = go.transform.parent != null ? go.transform.parent.GetComponent<UIShopScreenItem>() : null;
				names.Add(item != null ? item.ItemID + "/" + go.name : go.name.Replace("(Clone)", string.Empty));
			}
			else if (go.GetComponent<UIInput>() != null)
			{
				names.Add(go.name + " (input)");
			}
			else if (go.GetComponent<UISlider>() != null)
			{
				names.Add(go.name + " (slider)");
			}
		}
		return names.Count == 0 ? "no buttons" : string.Join("  ", names.Distinct());
	}

	/// <summary>
	/// The renderer stand-in for text: every active label, text list and input under the named
	/// object (or in the whole scene).
	/// </summary>
	public static string Show(string path)
	{
		IEnumerable<GameObject> scope = Active();
		if (path.Length > 0)
		{
			GameObject root = Find(path);
			if (root == null)
			{
				return "no active object named '" + path + "'";
			}
			scope = root.GetComponentsInChildren<Transform>().Select(t => t.gameObject);
		}
		List<string> lines = new List<string>();
		foreach (GameObject go in scope)
		{
			UILabel label = go.GetComponent<UILabel>();
			if (label != null && label.text.Length > 0 && go.transform.parent != null && go.transform.parent.GetComponent<UIInput>() == null)
			{
				UILevelAchievment plaque = go.transform.parent.GetComponent<UILevelAchievment>();
				string lit = plaque != null ? (plaque.litRibon.activeSelf ? " (won)" : " (not won)") : string.Empty;
				lines.Add(go.name + ": " + label.text.Replace("\n", " / ") + lit);
			}
			UILevelButton button = go.GetComponent<UILevelButton>();
			if (button != null)
			{
				GameObject[] marks = { button.NoStars, button.OneStar, button.TwoStars, button.ThreeStars, button.NormalBeaker, button.CurrentLevelBeaker, button.DimBeaker };
				lines.Add(go.name + ": " + string.Join(" ", marks.Where(m => m.activeSelf).Select(m => m.name)));
			}
			UILevelPlayScreen play = go.GetComponent<UILevelPlayScreen>();
			UILevelWinScreen win = go.GetComponent<UILevelWinScreen>();
			List<GameObject> stars = play != null ? play.stars : win != null ? win.stars : null;
			if (stars != null)
			{
				lines.Add(go.name + ": " + stars.Count(x => x.activeSelf) + " of " + stars.Count + " stars");
			}
			UIHudScoreBarStar barStar = go.GetComponent<UIHudScoreBarStar>();
			if (barStar != null)
			{
				lines.Add(go.name + ": " + (barStar.Hud_Star_Lit.activeSelf ? "lit" : "dim"));
			}
			UITextList list = go.GetComponent<UITextList>();
			if (list != null)
			{
				lines.Add(go.name + ": " + string.Join(" / ", list.paragraphs.Select(p => p.Trim())));
			}
			UIInput input = go.GetComponent<UIInput>();
			if (input != null)
			{
				lines.Add(go.name + " (input): " + input.value);
			}
		}
		if (path.Length == 0)
		{
			lines.AddRange(GUI.Labels.Select(l => "GUI: " + l));
		}
		return lines.Count == 0 ? "no text" : string.Join("\n", lines);
	}

	// ------------------------------------------------------------------ the board

	static BoardNode Node(string col, string row)
	{
		BoardManager_SM board = BoardManager_SM.Instance;
		if (board == null)
		{
			throw new InvalidOperationException("no board");
		}
		int c = int.Parse(col) - 1;
		int r = char.IsDigit(row[0]) ? int.Parse(row) - 1 : char.ToUpperInvariant(row[0]) - 'A';
		string name = Boards.NodeName(c, r);
		BoardNode node = board.BoardNodes.FirstOrDefault(n => n.name == name);
		if (node == null)
		{
			throw new ArgumentException("no node " + col + " " + row);
		}
		return node;
	}

	/// <summary>
	/// A swipe on the gummy at a node, as NGUI delivers it: OnPress(true), OnDrag(delta),
	/// OnPress(false); then the board resolves the move.
	/// </summary>
	public static string Drag(string col, string row, string dir)
	{
		BoardNode node = Node(col, row);
		if (node.CurrentGummy == null)
		{
			return "no gummy at " + col + " " + row;
		}
		Vector2 delta;
		switch (dir.ToLowerInvariant())
		{
			case "left": delta = new Vector2(-10f, 0f); break;
			case "right": delta = new Vector2(10f, 0f); break;
			case "up": delta = new Vector2(0f, 10f); break;
			case "down": delta = new Vector2(0f, -10f); break;
			default: throw new ArgumentException("direction is left, right, up or down");
		}
		GameObject go = node.CurrentGummy.gameObject;
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		Settle(0.5f);
		return string.Empty;
	}

	/// <summary>
	/// Drags a super gummy (its id, or a word of it such as "bomb") from the HUD onto a node.
	/// </summary>
	public static string Drop(string super, string col, string row)
	{
		UISuperGummyManager hud = UISuperGummyManager.instance;
		if (hud == null)
		{
			return "no super gummy HUD";
		}
		UISuperGummyMenuItem item = hud.menuItems.FirstOrDefault(i => i.SuperGummyItemID == super)
			?? hud.menuItems.FirstOrDefault(i => i.SuperGummyItemID.Split('.').Contains(super));
		if (item == null)
		{
			return "no super gummy '" + super + "' on the HUD (" + string.Join(", ", hud.menuItems.Select(i => i.SuperGummyItemID)) + ")";
		}
		BoardNode node = Node(col, row);
		// The last super gummy may still be finishing its effect.
		for (int i = 0; i < 300 && hud.selectedSuperGummy != null; i++)
		{
			Frames(1);
		}
		if (!hud.DragEnabled)
		{
			return "the HUD takes no super gummy now (board: " + BoardManager_SM.Instance.currentState + ")";
		}
		// Touches as NGUI sends them: a press on the HUD item, a drag to the node, the release there.
		item.gameObject.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		Frames(1);
		item.gameObject.SendMessage("OnDrag", (Vector2)(node.transform.position - item.transform.position), SendMessageOptions.DontRequireReceiver);
		item.gameObject.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		Settle(0.5f);
		return string.Empty;
	}

	static readonly string[] Directions = { "right", "down", "left", "up" };

	/// <summary>
	/// The first swap (top row first) after which the board's own combo checker finds a match.
	/// </summary>
	public static string Hint()
	{
		BoardManager_SM board = BoardManager_SM.Instance;
		if (board == null)
		{
			return "no board";
		}
		// A tutorial stage allows only its scripted drag.
		IdleTutorialBoardState tutorial = board.GetComponent<IdleTutorialBoardState>();
		bool scripted = board.GetComponent<IdleBoardState>() == null && tutorial != null && tutorial.TurotialStage < tutorial.BoardStage.Count;
		BaseComboChecker checker = board.GetComponent<BaseComboChecker>();
		foreach (BoardNode node in board.BoardNodes)
		{
			if (scripted && !tutorial.BoardStage[tutorial.TurotialStage].TrackGummyDrag.Contains(node.NodeIndex))
			{
				continue;
			}
			foreach (string dir in Directions)
			{
				BoardNode other = dir == "right" ? node.RightLink : dir == "down" ? node.BottomLink : dir == "left" ? node.LeftLink : node.TopLink;
				if (scripted && other != board.BoardNodes[tutorial.BoardStage[tutorial.TurotialStage].TrackGummyDragToNode])
				{
					continue;
				}
				if (node.CurrentGummy == null || other == null || other.CurrentGummy == null || other.Blocking || node.CurrentGummy.IsItem() || other.CurrentGummy.IsItem())
				{
					continue;
				}
				BaseGummyCharecter g = node.CurrentGummy;
				node.CurrentGummy = other.CurrentGummy;
				other.CurrentGummy = g;
				int combos = checker.GetCombos(board.BoardNodes).Count;
				other.CurrentGummy = node.CurrentGummy;
				node.CurrentGummy = g;
				if (combos > 0)
				{
					return "drag " + ("1234567890".IndexOf(node.name[9]) + 1) + " " + node.name[10] + " " + dir;
				}
			}
		}
		return "no swap makes a match";
	}

	static string Letter(BaseGummyCharecter g)
	{
		if (g == null)
		{
			return ". ";
		}
		string type;
		switch (g.GummyType)
		{
			case BaseGummyCharecter.GummyTypeEnum.DOUGHNUT: type = "D"; break;
			case BaseGummyCharecter.GummyTypeEnum.GUMDROP: type = "G"; break;
			case BaseGummyCharecter.GummyTypeEnum.CONE: type = "C"; break;
			case BaseGummyCharecter.GummyTypeEnum.SPRING: type = "S"; break;
			case BaseGummyCharecter.GummyTypeEnum.CUBE: type = "U"; break;
			case BaseGummyCharecter.GummyTypeEnum.STAR: type = "T"; break;
			case BaseGummyCharecter.GummyTypeEnum.ALLMIGHTY: type = "A"; break;
			default: type = g.IsItem() ? "V" : "?"; break;
		}
		string special = " ";
		switch (g.GummySpecial)
		{
			case BaseGummyCharecter.GummySpecialEnum.HORIZONTAL_CLEAR: special = "-"; break;
			case BaseGummyCharecter.GummySpecialEnum.VERTICAL_CLEAR: special = "|"; break;
			case BaseGummyCharecter.GummySpecialEnum.BLOCK_CLEAR: special = "+"; break;
			case BaseGummyCharecter.GummySpecialEnum.SUPER_CLEAR: special = "*"; break;
		}
		if (g is SuperGummyCharecter)
		{
			special = "$";
		}
		// The hint plays the Lit animation on a possible move's gummies.
		if (g.animation != null && g.animation.IsPlaying(g.AnimationPrefix + "Lit"))
		{
			type = type.ToLowerInvariant();
		}
		return type + special;
	}

	/// <summary>
	/// The renderer stand-in: columns 1.., rows A.. from the top; D G C S U the gummy kinds,
	/// - | + * striped, block and super clear, V a virus item, $ a super gummy, ## a blocked node;
	/// lower case a gummy the hint lights.
	/// </summary>
	public static string BoardText()
	{
		BoardManager_SM board = BoardManager_SM.Instance;
		if (board == null)
		{
			return "no board";
		}
		int cols = 0;
		int rows = 0;
		foreach (BoardNode n in board.BoardNodes)
		{
			cols = Math.Max(cols, "1234567890".IndexOf(n.name[9]) + 1);
			rows = Math.Max(rows, n.name[10] - 'A' + 1);
		}
		StringBuilder text = new StringBuilder("   ");
		for (int c = 0; c < cols; c++)
		{
			text.Append(" " + (c + 1) + " ");
		}
		for (int r = 0; r < rows; r++)
		{
			text.Append("\n" + (char)('A' + r) + "  ");
			for (int c = 0; c < cols; c++)
			{
				string name = Boards.NodeName(c, r);
				BoardNode node = board.BoardNodes.FirstOrDefault(n => n.name == name);
				text.Append(" " + (node == null || node.Blocking ? "##" : Letter(node.CurrentGummy)));
			}
		}
		return text.ToString();
	}

	public static string StateText()
	{
		GameManager game = GameManager.Instance;
		if (game == null)
		{
			return "no game";
		}
		StringBuilder text = new StringBuilder("game: " + game.currentState);
		BoardManager_SM board = BoardManager_SM.Instance;
		if (board != null)
		{
			text.Append("  board: " + board.currentState);
		}
		if (game.selectedLevelInfo != null)
		{
			text.Append("  level: " + game.selectedLevelInfo.LevelNumber);
		}
		text.Append("\ncoins: " + CoinageManager.Instance.GetBalance() + "  lives: " + LifeManager.Instance.GetLives());
		ScoreManager score = ScoreManager.Instance;
		if (score != null && board != null)
		{
			text.Append("  score: " + score.CurrentScore);
			text.Append("  moves left: " + (score.HasMoveLimit ? score.MovesLeft.ToString() : "-"));
			text.Append("  time left: " + (score.HasTimeLimit ? score.TimeLeft.ToString("0.0", CultureInfo.InvariantCulture) : "-"));
			if (score.HasItemLimit)
			{
				text.Append("  items: " + score.ItemsRemoved + "/" + score.ItemsGoal);
			}
		}
		FacebookManager facebook = FacebookManager.instance;
		if (facebook != null && facebook.IsLoggedIn())
		{
			text.Append("\nfacebook: " + facebook.friendsData.Count + " friends, " + facebook.friendsImages.Count + " pictures in");
		}
		text.Append("\nsuper gummies:");
		foreach (UISuperGummyMenuItem item in SuperGummyManager.Instance.superGummyList.SuperGummyAssets)
		{
			text.Append(" " + item.SuperGummyItemID + "=" + SuperGummyManager.Instance.getCount(item.SuperGummyItemID));
		}
		return text.ToString();
	}
}
