// Helpers of the game flow tests: typed commands that fail on a logged exception, a restart, waits for web replies, the way into a level.
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using S = GameManager.StateIDs;

public abstract class FlowPlay : Play
{
	protected FlowPlay()
	{
		UnityEngine.Random.seed = 1;
	}

	/// <summary>
	/// Runs Player commands; an exception the game logged meanwhile fails the test.
	/// </summary>
	protected static void Do(params string[] lines)
	{
		Run(lines);
		Assert.DoesNotContain("Exception:", Log);
	}

	protected static int Count(string id) { return SuperGummyManager.Instance.getCount(id); }

	protected static void Lives(int n)
	{
		while (LifeManager.Instance.GetLives() > n)
		{
			LifeManager.Instance.DeductOnelife();
		}
	}

	/// <summary>
	/// Quits and starts again on the same prefs, as a player does.
	/// </summary>
	protected void Restart()
	{
		Frame.Reset();
		PlayerPrefs.FilePath = Path.Combine(Folder, "prefs.txt");
		Start();
	}

	/// <summary>
	/// Runs frames until the condition holds, for up to 5 s of wall time (web replies come in
	/// real time).
	/// </summary>
	protected static void Until(System.Func<bool> condition)
	{
		Stopwatch clock = Stopwatch.StartNew();
		while (!condition())
		{
			Assert.True(clock.Elapsed.TotalSeconds < 5, "timed out");
			Game.Frames(1);
			System.Threading.Thread.Sleep(1);
		}
	}

	/// <summary>
	/// From the main menu into level n's play, the levels before it won and its movie seen.
	/// </summary>
	protected static void ToLevel(int n)
	{
		WinLevels(Enumerable.Range(1, n - 1).ToArray());
		LevelAndScoreRecordsManager.Instance.GetRecord(n).MoviePlayed = true;
		Do("click Intro_Btn_Play", "click Level" + n, "click PlayScreen_Play");
		Assert.Equal(S.LEVEL_PLAY, State);
	}

	/// <summary>
	/// Makes the hinted swap while the level is in play, at most the given number of moves.
	/// </summary>
	protected static void Move(int moves = 1)
	{
		for (int i = 0; i < moves && State == S.LEVEL_PLAY; i++)
		{
			string hint = Game.Run("hint");
			Do(hint);
		}
	}

	/// <summary>
	/// The web service's cloud save record for this install's social id: the sample one, or json.
	/// </summary>
	protected void PutRecord(string json = null)
	{
		string record = Path.Combine(Records, "0000.json");
		if (json == null)
		{
			File.Copy(Path.Combine(ApiServer.SampleRecordsFolder, "0000.json"), record);
		}
		else
		{
			File.WriteAllText(record, json);
		}
	}
}
