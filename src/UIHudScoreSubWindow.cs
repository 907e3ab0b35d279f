using UnityEngine;

public class UIHudScoreSubWindow : MonoBehaviour {

	// Use this for initialization
	void Start () {
        #region Find Components
        if (ScoreLabel == null)
        {
            // Missing references are found by child name; ItemsLabel uses the child named
            // VirusLabel.
            ScoreLabel = Util.GetComponent<UILabel>(this.gameObject, "ScoreLabel");
        }

        if (MovesLabel == null)
        {
            MovesLabel = Util.GetComponent<UILabel>(this.gameObject, "MovesLabel");
        }

        if (TimerWidget == null)
        {
            TimerWidget = Util.GetComponent<UITimerWidget>(this.gameObject, "TimerWidget");
        }

        if (ItemsLabel == null)
        {
            ItemsLabel = Util.GetComponent<UILabel>(this.gameObject, "VirusLabel");
        }

        if (ScoreBar == null)
        {
            ScoreBar = Util.GetComponent<Transform>(this.gameObject, "Hud_ScoreBar_Dummy");
        }
        if (BarStartPositoin == null)
        {
            BarStartPositoin = Util.GetComponent<Transform>(this.gameObject, "Score_Bar_Start");
        }
        if (BarEndPositoin == null)
        {
            BarEndPositoin = Util.GetComponent<Transform>(this.gameObject, "Score_Bar_End");
        }

        if (minStar == null)
        {
            minStar = Util.GetComponent<UIHudScoreBarStar>(this.gameObject, "Hud_1_Star_Dummy");
        }

        if (twoStar == null)
        {
            twoStar = Util.GetComponent<UIHudScoreBarStar>(this.gameObject, "Hud_2_Star_Dummy");
        }

        if (threeStar == null)
        {
            threeStar = Util.GetComponent<UIHudScoreBarStar>(this.gameObject, "Hud_3_Star_Dummy");
        }
        #endregion

        if (ScoreBar != null)
        {
            // The bar is parented to the start marker and zeroed so it begins at the start
            // position.
            this.ScoreBar.transform.parent = this.BarStartPositoin;
            this.ScoreBar.transform.localPosition = Vector3.zero;
        }
	}

    void Update () {
    }

    #region Public Properties
    /// <summary>
    /// Reference to the score label
    /// </summary>
    public UILabel ScoreLabel;
    /// <summary>
    /// Reference to the moves label
    /// </summary>
    public UILabel MovesLabel;
    /// <summary>
    /// At or below this move count SetMoves starts the warning animation.
    /// </summary>
    public int warningAnimationMoves = 5;
    /// <summary>
    /// Reference to the timer widget
    /// </summary>
    public UITimerWidget TimerWidget;
    /// <summary>
    /// Reference to the item count label
    /// </summary>
    public UILabel ItemsLabel;
    /// <summary>
    /// The reference to the scorebar's start position
    /// </summary>
    public Transform BarStartPositoin;
    /// <summary>
    /// The reference to the starbars end position
    /// </summary>
    public Transform BarEndPositoin;
    /// <summary>
    /// The reference to the animating score bar on the hud
    /// </summary>
    public Transform ScoreBar;
    /// <summary>
    /// the reference to the dim minimum one star bar change
    /// </summary>
    public UIHudScoreBarStar minStar;
    /// <summary>
    /// the reference to the dim minimum two star bar change
    /// </summary>
    public UIHudScoreBarStar twoStar;
    /// <summary>
    /// the reference to the dim minimum three star bar change
    /// </summary>
    public UIHudScoreBarStar threeStar;
    /// <summary>
    /// The number of seconds in the game
    /// </summary>
    public float MaxTime;
    /// <summary>
    /// Below this score, the player will not recieve any stars
    /// </summary>
    public int MinScore;
    /// <summary>
    /// Above and equal to this score, the player will recieve two stars
    /// </summary>
    public int TwoStaeScore;
    /// <summary>
    /// Above and equal to this score, the player will recieve three stars
    /// </summary>
    public int ThreeStarScore;
    /// <summary>
    /// The maximum score the play field will allow the player to get
    /// </summary>
    public int MaxScore;
    #endregion

    /// <summary>
    /// Score from the previous SetScore call; stars light only when a threshold is crossed between
    /// two calls.
    /// </summary>
    private int previousScore;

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
        this.MinScore = minScore;
        this.TwoStaeScore = twoStarScore;
        this.ThreeStarScore = threeStarScore;
        // The bar extends one two-to-three gap past three stars; e.g. 2000 and 3000 give MaxScore
        // 4000, so three stars sit at 75%.
        MaxScore = ThreeStarScore + (ThreeStarScore - TwoStaeScore);

        if (this.minStar != null)
        {
            minStar.SetLit(false);
            // A zero threshold or zero MaxScore puts the star at the bar start and avoids dividing
            // by zero.
            if (MinScore == 0 || MaxScore == 0)
            {
                this.minStar.transform.position = this.BarStartPositoin.position;
            }
            else
            {
                this.minStar.transform.position = Vector3.Lerp(this.BarStartPositoin.position, this.BarEndPositoin.position, (float)MinScore / (float)MaxScore);
            }
        }

        if (this.twoStar != null)
        {
            if (TwoStaeScore == 0 || MaxScore == 0)
            {
                this.twoStar.transform.position = this.BarStartPositoin.position;
            }
            else
            {
                this.twoStar.transform.position = Vector3.Lerp(this.BarStartPositoin.position, this.BarEndPositoin.position, (float)TwoStaeScore / (float)MaxScore);
            }
            twoStar.SetLit(false);
        }

        if (this.threeStar != null)
        {
            if (ThreeStarScore == 0 || MaxScore == 0)
            {
                this.threeStar.transform.position = this.BarStartPositoin.position;
            }
            else
            {
                this.threeStar.transform.position = Vector3.Lerp(this.BarStartPositoin.position, this.BarEndPositoin.position, (float)ThreeStarScore / (float)MaxScore);
            }
            threeStar.SetLit(false);
        }

        if (this.ScoreBar != null)
        {
            // The bar jumps back to start without a tween, and stars are reset to dim;
            // previousScore is not reset.
            this.ScoreBar.transform.position = this.BarStartPositoin.position;
        }
    }

    /// <summary>
    /// SetScore function that tweens the score display to the given value
    /// </summary>
    /// <param name="score"></param>
    public void SetScore(int score)
    {
        if (this.ScoreLabel != null)
        {
            ScoreLabel.text = score.ToString();
        }

        // Clamped so scores past MaxScore stop the bar at the end marker.
        float clampedScore = Mathf.Clamp(score, 0, MaxScore);

        if (ScoreBar != null)
        {
            // Zero or negative scores snap to start, which also avoids dividing by a zero MaxScore
            // in the common case.
            if (score <= 0)
            {
                this.ScoreBar.transform.position = this.BarStartPositoin.position;
            }
            else
            {
                Vector3 pos = Vector3.Lerp(this.BarStartPositoin.position, this.BarEndPositoin.position, clampedScore / MaxScore);
                // Tweens in world space over half a second.
                Go.to(this.ScoreBar, 0.5f, new GoTweenConfig().position(pos, false).setEaseType(GoEaseType.SineInOut));
            }
        }

        // Each star lights once, when the score moves from below to at or above its threshold.
        if (previousScore < MinScore && score >= MinScore && minStar != null)
        {
            minStar.SetLit(true);
        }

        if (previousScore < TwoStaeScore && score >= TwoStaeScore && twoStar != null)
        {
            twoStar.SetLit(true);
        }

        if (previousScore < ThreeStarScore && score >= ThreeStarScore && threeStar != null)
        {
            threeStar.SetLit(true);
        }

        previousScore = score;
    }
    /// <summary>
    /// Sets the moves.
    /// </summary>
    /// <param name="moves">Moves.</param>
    public void SetMoves(int moves)
    {
        if (this.MovesLabel != null)
        {
            MovesLabel.text = moves.ToString();
        }
        if (warningMovesAnimation != null && moves <= warningAnimationMoves)
        {
            // Not restarted while playing, so repeated calls do not reset the warning loop.
            if (!warningMovesAnimation.isPlaying)
            {
                warningMovesAnimation.Play();
            }
        }
    }
    public Animation warningMovesAnimation;
    /// <summary>
    /// Sets the maximum time.
    /// </summary>
    /// <param name="maxTime">Max time.</param>
    public void SetMaxTime(float maxTime)
    {
        this.MaxTime = maxTime;
        if (this.TimerWidget != null)
        {
            this.TimerWidget.SetMaxTime(maxTime);
        }
    }
    /// <summary>
    /// Sets the items count widget.
    /// </summary>
    /// <param name="current">Current.</param>
    /// <param name="max">Max.</param>
    public void SetItemsCount(int current, int max)
    {
        if (this.ItemsLabel != null)
        {
            // Shown as current over max, e.g. 3/10.
            this.ItemsLabel.text = current + "/" + max;
        }
    }
    /// <summary>
    /// Sets the time.
    /// </summary>
    /// <param name="time">Time.</param>
    public void SetTime(float time)
    {
        if (this.TimerWidget != null)
        {
            this.TimerWidget.SetTime(time);
        }
    }
    #endregion
}
