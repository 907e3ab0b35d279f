// Test fixture: each test starts the game clean (engine reset, its own prefs file, a fresh Facebook graph, unpaid billing) and drives it through the Player.
using System;
using System.IO;
using UnityEngine;

public sealed class Play : IDisposable
{
	public readonly string PrefsPath = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");

	/// <summary>
	/// A new install at the main menu; apiBaseURL null leaves APIManager with nowhere to call.
	/// </summary>
	public Play(string apiBaseURL = null, int seed = 1)
	{
		Frame.Reset();
		UnityEngine.Random.seed = seed;
		FB.Graph = new FBGraph();
		Unibiller.TestPaid = false;
		DarkTonic.MasterAudio.MasterAudio.Calls.Clear();
		Game.Setup(PrefsPath, apiBaseURL);
		Game.Start();
	}

	/// <summary>
	/// From the main menu or level select and the play screen into LEVEL_PLAY on level n.
	/// </summary>
	public Play Level(int n)
	{
		Assets.Levels.Levels.Find(l => l.LevelNumber == n).DebugUnLocked = true;
		if (GameManager.Instance.currentState == GameManager.StateIDs.MAIN_MENU)
		{
			Do("click Intro_Btn_Play");
		}
		Do("click Level" + n, "click PlayScreen_Play");
		return this;
	}

	/// <summary>
	/// Runs Player commands in order; a command the Player cannot carry out fails the test.
	/// </summary>
	public static void Do(params string[] commands)
	{
		foreach (string c in commands)
		{
			string result = Game.Run(c);
			if (result != null && (result.StartsWith("no ") || result.StartsWith("error") || result.StartsWith("unknown")))
			{
				throw new InvalidOperationException(c + ": " + result);
			}
		}
	}

	public void Dispose()
	{
		Frame.Reset();
		File.Delete(PrefsPath);
	}
}
