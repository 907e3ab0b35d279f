// Shared start of the game tests: a clean engine and stand-ins, prefs in a temp file, the web service stand-in on a free port, the game's log kept.
using System;
using System.IO;
using DarkTonic.MasterAudio;
using UnityEngine;

/// <summary>
/// Base of every test that runs the game: xunit makes one per test, so each starts clean and
/// Dispose tears it down. Start() boots to the main menu; Run(...) types Player commands.
/// </summary>
public abstract class Play : IDisposable
{
	protected readonly string Folder;
	protected readonly string Records;
	protected readonly ApiServer Api;
	readonly TextWriter console = Console.Out;
	static StringWriter log = new StringWriter();

	protected Play()
	{
		Frame.Reset();
		log = new StringWriter();
		Console.SetOut(log);
		Folder = Directory.CreateTempSubdirectory("game-test-").FullName;
		Records = Path.Combine(Folder, "records");
		FB.Graph = new FBGraph();
		Unibiller.TestPaid = false;
		Application.platform = RuntimePlatform.WindowsEditor;
		MasterAudio.Calls.Clear();
		Api = new ApiServer(0, Records, ApiServer.DefaultCodesFile).Start();
		Game.Setup(Path.Combine(Folder, "prefs.txt"), Api.BaseAddress);
	}

	public void Dispose()
	{
		Frame.Reset();
		Unibiller.TestPaid = false;
		Application.platform = RuntimePlatform.WindowsEditor;
		Api.Stop();
		PlayerPrefs.FilePath = null;
		Directory.Delete(Folder, true);
		Console.SetOut(console);
	}

	/// <summary>
	/// What the game and the Player printed since the test began.
	/// </summary>
	protected static string Log
	{
		get { return log.ToString(); }
	}

	protected static void Start()
	{
		Game.Start();
	}

	/// <summary>
	/// Runs Player commands in order; fails on one the Player cannot carry out.
	/// </summary>
	protected static void Run(params string[] lines)
	{
		foreach (string line in lines)
		{
			string result = Game.Run(line);
			if (result != null && (result.StartsWith("no active") || result.StartsWith("error") || result.StartsWith("unknown")))
			{
				throw new InvalidOperationException(line + ": " + result);
			}
		}
	}

	/// <summary>
	/// Runs frames until done() holds (replies from the web service take wall time); fails after
	/// ten seconds.
	/// </summary>
	protected static void Until(Func<bool> done)
	{
		System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
		while (!done())
		{
			if (clock.Elapsed.TotalSeconds > 10)
			{
				throw new TimeoutException("the game did not get there");
			}
			Game.Frames(1);
		}
	}

	protected static GameManager.StateIDs State
	{
		get { return GameManager.Instance.currentState; }
	}

	protected static string Text(string name)
	{
		return Game.Find(name).GetComponent<UILabel>().text;
	}

	protected static bool Shown(string name)
	{
		return Game.Find(name) != null;
	}

	/// <summary>
	/// Records the given levels as won with one star, so the map opens the next one.
	/// </summary>
	protected static void WinLevels(params int[] levels)
	{
		LevelAndScoreRecordsManager records = LevelAndScoreRecordsManager.Instance;
		foreach (int level in levels)
		{
			LevelAndScoreRecordsManager.LevelRecord record = records.GetRecord(level);
			record.HighestScore = record.LastScore = 1000;
			record.StarCount = 1;
			records.RecordLevelWon(record);
		}
	}
}
