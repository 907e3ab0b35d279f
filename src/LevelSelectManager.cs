using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The level-select map: gives each level button its record (stars and beaker), raises
/// onLevelSelected or onMovieSelected when a button is clicked, and centres the map camera on the
/// current level.
/// </summary>
public class LevelSelectManager : MonoBehaviour
{
	public static LevelSelectManager Instance;

	/// <summary>
	/// The level whose button was clicked last.
	/// </summary>
	public static GummyLabLevelInfo SelectedLevel;

	/// <summary>
	/// The level number whose movie button was clicked last.
	/// </summary>
	public static int selectedMovie;

	public GummyLabLevelList LevelsList;

	/// <summary>
	/// Buttons that replay their level's movie; every other UILevelButton under this object is a
	/// level button.
	/// </summary>
	public List<UILevelButton> movieButtons = new List<UILevelButton>();

	public UILevelSelectCameraDrag cameraDrag;

	public List<EventDelegate> onLevelSelected = new List<EventDelegate>();
	public List<EventDelegate> onMovieSelected = new List<EventDelegate>();

	private List<UILevelButton> levelButtons = new List<UILevelButton>();

	/// <summary>
	/// The first level in LevelsList not yet won; levels after it are locked.
	/// </summary>
	private int currentLevel;

	void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// A level counts as won once its record has a star (a win reaches the minimum score; the debug
	/// menu's unlock gives one). Won levels show their stars and a normal beaker, the current level
	/// a lit one, later levels a dim one.
	/// </summary>
	public void Init(LevelAndScoreRecordsManager records)
	{
		currentLevel = int.MaxValue;
		foreach (GummyLabLevelInfo info in LevelsList.Levels)
		{
			LevelAndScoreRecordsManager.LevelRecord record = records.GetRecord(info);
			if (record.StarCount <= 0)
			{
				currentLevel = info.LevelNumber;
				break;
			}
		}

		levelButtons.Clear();
		foreach (UILevelButton button in GetComponentsInChildren<UILevelButton>(true))
		{
			EventDelegate.Add(button.onClick, OnButtonClicked);
			if (movieButtons.Contains(button))
			{
				continue;
			}
			levelButtons.Add(button);
			button.levelRecord = records.GetRecord(button.Level);
			if (button.levelRecord == null)
			{
				continue;
			}
			button.SetStars(button.levelRecord.StarCount);
			if (button.Level < currentLevel)
			{
				button.SetBeakerState(UILevelButton.BeakerState.Normal);
			}
			else if (button.Level == currentLevel)
			{
				button.SetBeakerState(UILevelButton.BeakerState.Lit);
			}
			else
			{
				button.SetBeakerState(UILevelButton.BeakerState.Dim);
			}
		}
	}

	/// <summary>
	/// Moves the map camera over the current level's button, keeping the camera's depth.
	/// </summary>
	public void FocusOnCurrentLevel()
	{
		UILevelButton button = levelButtons.Find(o => o.Level == currentLevel);
		if (button != null)
		{
			Transform cam = cameraDrag.target;
			cam.position = new Vector3(button.transform.position.x, button.transform.position.y, cam.position.z);
		}
	}

	/// <summary>
	/// A locked level (after the current one, unless unlocked for debugging) or a button with no
	/// record does nothing.
	/// </summary>
	void OnButtonClicked()
	{
		UILevelButton button = UILevelButton.current;
		if (movieButtons.Contains(button))
		{
			selectedMovie = button.Level;
			EventDelegate.Execute(onMovieSelected);
			return;
		}

		if (button.levelRecord == null)
		{
			return;
		}
		GummyLabLevelInfo info = button.levelRecord.LevelInfo;
		if (button.Level > currentLevel && !info.DebugUnLocked)
		{
			return;
		}
		SelectedLevel = info;
		EventDelegate.Execute(onLevelSelected);
	}
}
