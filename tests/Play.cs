// Shared start for the tests: a clean engine, PlayerPrefs in a temp file, a fresh Facebook graph, unpaid billing and, when asked, an own web service; the game's log is kept in Log.
using System;
using System.Diagnostics;
using System.IO;
using UnityEngine;
using Xunit;

public sealed class Play : IDisposable
{
	static bool built;

	public readonly string Prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");
	public readonly string Records;
	public readonly ApiServer Server;
	static StringWriter log = new StringWriter();
	static int checkedTo;
	readonly TextWriter console = Console.Out;

	/// <summary>
	/// A new install; with server, APIManager talks to a web service of its own whose records
	/// folder (Records) starts empty. The assets are built once and shared by every test.
	/// </summary>
	public Play(bool server = false)
	{
		Frame.Reset();
		log = new StringWriter();
		checkedTo = 0;
		Console.SetOut(log);
		UnityEngine.Random.seed = 1;
		FB.Graph = new FBGraph();
		Unibiller.TestPaid = false;
		DarkTonic.MasterAudio.MasterAudio.Calls.Clear();
		if (server)
		{
			Records = Directory.CreateTempSubdirectory("records-").FullName;
			Server = new ApiServer(0, Records, ApiServer.DefaultCodesFile).Start();
		}
		string url = Server != null ? Server.BaseAddress : null;
		if (!built)
		{
			Game.Setup(Prefs, url);
			built = true;
		}
		PlayerPrefs.FilePath = Prefs;
		Boot.ApiBaseURL = url ?? string.Empty;
	}

	public static string Log { get { return log.ToString(); } }

	public static GameManager.StateIDs State { get { return GameManager.Instance.currentState; } }

	/// <summary>
	/// Boots the game to the main menu.
	/// </summary>
	public Play Start()
	{
		Game.Start();
		return this;
	}

	/// <summary>
	/// Quits and starts again on the same prefs file, as a player does.
	/// </summary>
	public void Restart()
	{
		Frame.Reset();
		PlayerPrefs.FilePath = Prefs;
		Game.Start();
	}

	/// <summary>
	/// Runs typed commands; a command the Player cannot carry out, or an exception the game logs
	/// meanwhile, fails the test.
	/// </summary>
	public static string Do(params string[] commands)
	{
		string result = string.Empty;
		foreach (string command in commands)
		{
			result = Game.Run(command);
			Assert.False(result.StartsWith("error") || result.StartsWith("no ") || result.StartsWith("unknown"), command + ": " + result);
			string logged = Log.Substring(checkedTo);
			checkedTo += logged.Length;
			Assert.False(logged.Contains("Exception:"), command + ": " + logged);
		}
		return result;
	}

	/// <summary>
	/// Runs frames until the condition holds, for up to the given wall time (web replies arrive
	/// in real time).
	/// </summary>
	public static void Until(Func<bool> condition, float seconds = 5f)
	{
		Stopwatch clock = Stopwatch.StartNew();
		while (!condition())
		{
			Assert.True(clock.Elapsed.TotalSeconds < seconds, "timed out");
			Game.Frames(1);
			System.Threading.Thread.Sleep(1);
		}
	}

	/// <summary>
	/// Records the levels below n as won, so level n is open on the map.
	/// </summary>
	public static void Unlock(int n)
	{
		for (int i = 1; i < n; i++)
		{
			LevelAndScoreRecordsManager.LevelRecord record = LevelAndScoreRecordsManager.Instance.GetRecord(i);
			record.HighestScore = record.LevelInfo.TargetMinScore;
			LevelAndScoreRecordsManager.Instance.RecordLevelWon(record);
		}
	}

	/// <summary>
	/// From the main menu into level n's play (its movie marked as seen).
	/// </summary>
	public static void ToLevel(int n)
	{
		Unlock(n);
		LevelAndScoreRecordsManager.Instance.GetRecord(n).MoviePlayed = true;
		Do("click Intro_Btn_Play", "click Level" + n, "click PlayScreen_Play");
		Assert.Equal(GameManager.StateIDs.LEVEL_PLAY, State);
	}

	/// <summary>
	/// Makes the hinted swap until the level is no longer in play (at most the given moves).
	/// </summary>
	public static void PlayOut(int moves = 40)
	{
		for (int i = 0; i < moves && State == GameManager.StateIDs.LEVEL_PLAY; i++)
		{
			Do(Do("hint"));
		}
	}

	public void Dispose()
	{
		Frame.Reset();
		Console.SetOut(console);
		if (Server != null)
		{
			Server.Stop();
			Directory.Delete(Records, true);
		}
		File.Delete(Prefs);
	}
}
