using UnityEngine;

/// <summary>
/// Holds the LevelNumber and the all the level info for that level.
/// </summary>
public class GummyLabLevelInfo : ScriptableObject 
{
	public int LevelNumber;  
	public int ZoneNumber;  // Not #'ing because want to prefill in the editor

	public bool DebugUnLocked = false;

	[Tooltip("Target minimum score  to win.")]
	public int TargetMinScore;

	[Tooltip("Target 2 star score.")]
	public int Target2StarScore;

	[Tooltip("Target 3 star score.")]
	public int Target3StarScore;

	[Tooltip("Target Time limit.")]
	public int TargetTimeLimit;

	[Tooltip("Target number of moves limit.")]
	public int TargetMovesLimit;

	[Tooltip("Target number of Items that need to be cleared.")]
	public int TargetItems;
 
	public string BaseUnityLevelName = string.Empty; // Base level we are loading.	
	public string BoardUnityLevelName = string.Empty; // Board level we are loading.	
	public string MovieUnityLevelName = string.Empty; // Movie level we are loading.	

	public string LevelTitle = "Level Title";
	public string DebugText = "Debug info";
	public string MusicClipToPlay = "GL_Level_Theme_01_mus";

	[Multiline]
	public string LevelDescription = "Describe this level.";

	/// <summary>
	/// This asset substitutes none of the % placeholders; they stay literal text until something
	/// reads them.
	/// </summary>
	[Multiline]
	[Tooltip("%s score, %t time, %m moves, %i target items")]
	public string ScientistSaying = "Score %s in %m moves!";  // optional

	public bool LightsStartOn = true;
	
	public bool PlayScientistAnimA = true;
	
	public bool PlayScientistAnimB = true;
	
	public bool PlayScientistAnimC = true;
	
	/// <summary>
	/// Each entry is a key, optionally followed by a semicolon and a number; "supercombos;5" pairs
	/// the key with 5, while "nosupergummyused" carries no number.
	/// </summary>
	public string[] levelAchivmentKeys = { // list of achivments to complete this level
		"chainreactions;5",
		"completeinlessmoves;20",
		"nosupergummyused",
		"supercombos;5",
	};
	
}
