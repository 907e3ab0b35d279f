using UnityEngine;

/// <summary>
/// The Heads Up Screen for Score, Timer, Moves, and Items
/// This this has a list of sub windows that show different view configurations,
/// and a function for modifying all the sub windows at once
/// </summary>
public class UIHudScoreMainWindow : MonoBehaviour {

    /// <summary>
    /// The different styles of Heads Up Score Bar
    /// </summary>
    public enum HudScoreView
    {
        MOVES, // Shows Score and Moves
        TIME_AND_MOVES, // Shows Score, Time, Moves
        TIME, // Shows Score, Time
        TIME_AND_ITEMS, //Shows Score, Time, Items
        MOVES_AND_ITEMS // Shows Score, Moves, Items
    }

	// Use this for initialization
	void Start () {
        // Looks the settings widget up by name when it is not assigned in the inspector.
        if (settingsMoveTransform == null)
        {
            settingsMoveTransform = Util.GetComponent<Transform>(settingsMoveName);
        }
	}

    void Update () {
    }

    public string settingsMoveName = "Settings_Move";
    public Transform settingsMoveTransform;

    public UIHudScoreSubWindow HudScoreMovesWindow;
    public UIHudScoreSubWindow HudScoreTimeMovesWindow;
    public UIHudScoreSubWindow HudScoreTimeWindow;
    public UIHudScoreSubWindow HudScoreTimeAndItemsWindow;
    public UIHudScoreSubWindow HudScoreMovesAndItemsWindow;
    /// <summary>
    /// Local Y for the settings widget per layout; the items layouts reuse the time value.
    /// </summary>
    public float SettingsWidgetRelativeYForScoreMoves;
    public float SettingsWidgetRelativeYForScoreTime;
    public float SettingsWidgetRelativeYForScoreTimeMoves;

    public UILightSwitch lightSwitchInstance;
    /// <summary>
    /// Sets the view style to one of many sub windows
    /// </summary>
    /// <param name="view"></param>
    public void SetView(HudScoreView view)
    {
        // Every present sub window is toggled so only the one matching the view stays active;
        // missing ones are skipped.
        if (HudScoreMovesWindow != null)
        {
            HudScoreMovesWindow.gameObject.SetActive(view == HudScoreView.MOVES);
            if (view == HudScoreView.MOVES)
            {
                // The light switch reference is taken from the active sub window, so it changes
                // with each view change.
                lightSwitchInstance = HudScoreMovesWindow.gameObject.GetComponentInChildren<UILightSwitch>();

                if (settingsMoveTransform != null)
                {
                    settingsMoveTransform.localPosition = new Vector3(0,SettingsWidgetRelativeYForScoreMoves,0);
                }
            }
        }
        if (HudScoreTimeMovesWindow != null)
        {
            HudScoreTimeMovesWindow.gameObject.SetActive(view == HudScoreView.TIME_AND_MOVES);
            if (view == HudScoreView.TIME_AND_MOVES)
            {
                lightSwitchInstance = HudScoreTimeMovesWindow.gameObject.GetComponentInChildren<UILightSwitch>();

                if (settingsMoveTransform != null)
                {
                    settingsMoveTransform.localPosition = new Vector3(0, SettingsWidgetRelativeYForScoreTimeMoves, 0);
                }
            }
        }
        if (HudScoreTimeWindow != null)
        {
            HudScoreTimeWindow.gameObject.SetActive(view == HudScoreView.TIME);
            if (view == HudScoreView.TIME)
            {
                lightSwitchInstance = HudScoreTimeWindow.gameObject.GetComponentInChildren<UILightSwitch>();

                if (settingsMoveTransform != null)
                {
                    settingsMoveTransform.localPosition = new Vector3(0, SettingsWidgetRelativeYForScoreTime, 0);
                }
            }
        }
        if (HudScoreMovesAndItemsWindow != null)
        {
            HudScoreMovesAndItemsWindow.gameObject.SetActive(view == HudScoreView.MOVES_AND_ITEMS);
            if (view == HudScoreView.MOVES_AND_ITEMS)
            {
                lightSwitchInstance = HudScoreMovesAndItemsWindow.gameObject.GetComponentInChildren<UILightSwitch>();
                if (settingsMoveTransform != null)
                {
                    // Moves-and-items uses the time offset, not the moves offset.
                    settingsMoveTransform.localPosition = new Vector3(0, SettingsWidgetRelativeYForScoreTime, 0);
                }
            }
        }
        if (HudScoreTimeAndItemsWindow != null)
        {
            HudScoreTimeAndItemsWindow.gameObject.SetActive(view == HudScoreView.TIME_AND_ITEMS);
            if (view == HudScoreView.TIME_AND_ITEMS)
            {
                lightSwitchInstance = HudScoreTimeAndItemsWindow.gameObject.GetComponentInChildren<UILightSwitch>();
                if (settingsMoveTransform != null)
                {
                    settingsMoveTransform.localPosition = new Vector3(0, SettingsWidgetRelativeYForScoreTime, 0);
                }
            }
        }
    }

    #region Update Functions  
    /// <summary>
    /// Configures the lower and upper limits fo scorebar.
    /// DOES NOT ANIMATE TO THE LIMIT POSITIONS, Use SetScore to set the bar to a specific score
    /// </summary>
    /// <param name="minScore">Min score.</param>
    /// <param name="twoStarScore">Two star score.</param>
    /// <param name="threeStarScore">Three star score.</param>
    public void SetScoreLimits(int minScore, int twoStarScore, int threeStarScore)
    {
        // Limits go to every sub window, inactive ones included, so switching views later shows
        // consistent bars.
        if (HudScoreMovesWindow != null)
        {
            HudScoreMovesWindow.SetScoreLimits(minScore, twoStarScore, threeStarScore);
        }
        if (HudScoreTimeMovesWindow != null)
        {
            HudScoreTimeMovesWindow.SetScoreLimits(minScore, twoStarScore, threeStarScore);
        }
        if (HudScoreTimeWindow != null)
        {
            HudScoreTimeWindow.SetScoreLimits(minScore, twoStarScore, threeStarScore);
        }
        if (HudScoreMovesAndItemsWindow != null)
        {
            HudScoreMovesAndItemsWindow.SetScoreLimits(minScore, twoStarScore, threeStarScore);
        }
        if (HudScoreTimeAndItemsWindow != null)
        {
            HudScoreTimeAndItemsWindow.SetScoreLimits(minScore, twoStarScore, threeStarScore);
        }
    }

    /// <summary>
    /// SetScore function that tweens the score display to the given value
    /// </summary>
    /// <param name="score"></param>
    public void SetScore(int score)
    {
        // Score is pushed to all sub windows so hidden layouts stay in sync and each tracks its
        // own previous score for star lighting.
        if (HudScoreMovesWindow != null)
        {
            HudScoreMovesWindow.SetScore(score);
        }
        if (HudScoreTimeMovesWindow != null)
        {
            HudScoreTimeMovesWindow.SetScore(score);
        }
        if (HudScoreTimeWindow != null)
        {
            HudScoreTimeWindow.SetScore(score);
        }
        if (HudScoreMovesAndItemsWindow != null)
        {
            HudScoreMovesAndItemsWindow.SetScore(score);
        }
        if (HudScoreTimeAndItemsWindow != null)
        {
            HudScoreTimeAndItemsWindow.SetScore(score);
        }
    }
    /// <summary>
    /// Sets the items count widget.
    /// </summary>
    /// <param name="current">Current.</param>
    /// <param name="max">Max.</param>
    public void SetItemsCount(int current, int max)
    {
        // Only the two item layouts have an item counter.
        if (HudScoreMovesAndItemsWindow != null)
        {
            HudScoreMovesAndItemsWindow.SetItemsCount(current, max);
        }
        if (HudScoreTimeAndItemsWindow != null)
        {
            HudScoreTimeAndItemsWindow.SetItemsCount(current, max);
        }
    }
    /// <summary>
    /// Moves go only to the layouts that show moves.
    /// </summary>
    public void SetMoves(int moves)
    {
        if (HudScoreMovesWindow != null)
        {
            HudScoreMovesWindow.SetMoves(moves);
        }
        if (HudScoreTimeMovesWindow != null)
        {
            HudScoreTimeMovesWindow.SetMoves(moves);
        }
        if (HudScoreMovesAndItemsWindow != null)
        {
            HudScoreMovesAndItemsWindow.SetMoves(moves);
        }
    }
    /// <summary>
    /// Sets the maximum time.
    /// </summary>
    /// <param name="maxTime">Max time.</param>
    public void SetMaxTime(float maxTime)
    {
        // Time goes only to the layouts that show a timer.
        if (HudScoreTimeMovesWindow != null)
        {
            HudScoreTimeMovesWindow.SetMaxTime(maxTime);
        }
        if (HudScoreTimeWindow != null)
        {
            HudScoreTimeWindow.SetMaxTime(maxTime);
        }
        if (HudScoreTimeAndItemsWindow != null)
        {
            HudScoreTimeAndItemsWindow.SetMaxTime(maxTime);
        }
    }
    /// <summary>
    /// Sets the time.
    /// </summary>
    /// <param name="time">Time.</param>
    public void SetTime(float time)
    {
        if (HudScoreTimeMovesWindow != null)
        {
            HudScoreTimeMovesWindow.SetTime(time);
        }
        if (HudScoreTimeWindow != null)
        {
            HudScoreTimeWindow.SetTime(time);
        }
        if (HudScoreTimeAndItemsWindow != null)
        {
            HudScoreTimeAndItemsWindow.SetTime(time);
        }
    }
    #endregion
}
