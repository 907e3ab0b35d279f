// The start: stands in for the Unity player - starts the web service stand-in, loads the boot scene and reads typed commands.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		string folder = PlayerFolder();
		string prefs = Path.Combine(folder, "PlayerPrefs.txt");
		string records = ApiServer.SampleRecordsFolder;
		int port = 0;
		Game.RealTime = true;
		for (int i = 0; i < args.Length; i++)
		{
			string value = i + 1 < args.Length ? args[i + 1] : null;
			switch (args[i])
			{
				case "--prefs": prefs = value; i++; break;
				case "--records": records = value; i++; break;
				case "--port": port = int.Parse(value); i++; break;
				case "--seed": UnityEngine.Random.seed = int.Parse(value); i++; break;
				case "--fast": Game.RealTime = false; break;
				// Unity's Application.platform is read-only and comes from the build target,
				// whereas this player lets a command-line option assign it.
				case "--platform": Application.platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), value, true); i++; break;
				default:
					Console.Error.WriteLine("usage: Player [--prefs FILE] [--records FOLDER] [--port N] [--seed N] [--fast] [--platform Android]");
					return 2;
			}
		}

		ApiServer server = new ApiServer(port, records, ApiServer.DefaultCodesFile).Start();
		Console.WriteLine("Player: prefs " + prefs + ", web service " + server.BaseAddress + ", records " + records);
		Console.WriteLine("Type 'help' for the commands.");
		Game.Setup(prefs, server.BaseAddress);
		Game.Start();

		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (Console.IsInputRedirected && line.Trim().Length > 0)
			{
				Console.WriteLine("> " + line.Trim());
			}
			if (Game.Run(line) == null)
			{
				break;
			}
			if (Application.QuitRequested)
			{
				Console.WriteLine("The game asked to quit.");
				break;
			}
		}
		PlayerPrefs.Save();
		server.Stop();
		return 0;
	}

	/// <summary>
	/// The Player's project folder (beside its build output), else the working folder.
	/// </summary>
	static string PlayerFolder()
	{
		for (DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
		{
			if (File.Exists(Path.Combine(dir.FullName, "Player.csproj")))
			{
				return dir.FullName;
			}
		}
		return Directory.GetCurrentDirectory();
	}
}
