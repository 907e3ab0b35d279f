/*
 * Tracks one level's score, moves, timer, items, slime and combo counters, and pushes them to the
 * HUD. Awake publishes the component as Instance, and Start fetches the slime manager and the coin
 * prefab. Init then reads the board's level info to set limits, goals and the HUD layout, so it
 * relies on Start and on a board with level info. Callers report each cleared gummy, item, move
 * and combo through the public methods, which update the counters and mostly refresh the HUD.
 * Achievement results are compared against a snapshot taken in Init.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScoreManager : MonoBehaviour 
{
	public static ScoreManager Instance;
	public int MovesLeft = 10;
	public float TimeLeft;
	public int CurrentScore;
    public int NoSpecialPointAward = 10;
    public int PowerSpecialAward = 40;
    public int SuperGummyAward = 100;
    public int SlimeAward = 50;
    public float ClearCountMultiplier = .25f;

	public int ScoreGoal = 1000;
    public int ItemsRemoved = 0;
    public int ItemsGoal = 0;

	public int SlimeLeft = 10;	

	public bool TimerPaused = true;
	
	public int ExtraMovesPurchased = 0;
	public bool HasTimeLimit;
	public bool HasMoveLimit;
    public bool HasSlimeLimit;
    public bool HasItemLimit;
	
	public BoardManager_SM Board;
	public UIHudScoreMainWindow HudScore;
	public GummyLabLevelInfo Info;
	public SlimeManager slimeManager;

    public int GummyClearCountPerMove = 0;
    public int MaxGumyClearCountPerMove = 0;

	public int ComboCount;
	public int WaveCount;
    public int coinsEarned = 0;
    public int ExclametionComboInterval = 3;
	
	public UIScoreFloat ScoreObject;
    public GameObject Panel;

    public bool ExclemationPlayed = false;
    public CoinEffect coinEffectPrefab;
    public Dictionary<string, bool> previousAchievmentsAccomplished = new Dictionary<string, bool>();

	// Use this for initialization
	void Awake () 
	{
		Instance = this;	
	}



	
	void Start()
	{
        slimeManager = SlimeManager.Instance;

        if(coinEffectPrefab == null)
        {
            coinEffectPrefab = Resources.Load<CoinEffect>("CoinFlipEffect");
        }
	}
    // Update is called once per frame
	void Update () 
    {
		// Counts down only for timed, unpaused levels with time remaining, clamping at zero so
		// TimeLimitReached sees exactly 0.
		if (HasTimeLimit && TimerPaused == false && TimeLeft > 0)
		{
			TimeLeft -= Time.deltaTime;
			
			if(TimeLeft < 0f)
			{
				TimeLeft = 0f;
			}
			
			UpdateScoreUI();
		}
	}
	
	public void Init()
	{
		if(HudScore == null)
		{
			HudScore = Util.GetComponent<UIHudScoreMainWindow>("HUD_Score");	
		}
		
		if(Board == null)
		{
			Board = BoardManager_SM.Instance;	
		}
		
		Info = Board.ThisLevelInfo;
		
		if(Info == null)
		{
			Debug.LogError("This Board manager is missing its Level info !!!");
		}
		
		TimerPaused = true;
		MovesLeft = Info.TargetMovesLimit;
		TimeLeft = Info.TargetTimeLimit;
		ItemsRemoved = 0;
		ItemsGoal = Info.TargetItems;
	
		// Each limit is active only when its target is positive, so a zero move or time limit
		// means none. Slime counts as a limit whenever slimeManager is set, which Start does.
		HasTimeLimit = TimeLeft > 0;
		HasMoveLimit =  MovesLeft > 0;
		HasSlimeLimit = slimeManager != null;
        HasItemLimit = ItemsGoal > 0;
		
		if(HasSlimeLimit)
		{
			SlimeLeft = slimeManager.slimes.Count;	
		}
		
		ScoreGoal = Info.TargetMinScore;
		
		ExtraMovesPurchased = 0;
		
		if(HudScore != null)
		{
			// Combined views take priority over single ones. Combinations not listed here, such as
			// items alone or no limit, leave the HUD's current view.
			if(HasTimeLimit && HasMoveLimit)
			{
				HudScore.SetView(UIHudScoreMainWindow.HudScoreView.TIME_AND_MOVES);	
			}
            else if (HasTimeLimit && HasItemLimit)
            {
                HudScore.SetView(UIHudScoreMainWindow.HudScoreView.TIME_AND_ITEMS);
            }
            else if (HasMoveLimit && HasItemLimit)
            {
                HudScore.SetView(UIHudScoreMainWindow.HudScoreView.MOVES_AND_ITEMS);
            }
            else if(HasTimeLimit)
			{
				HudScore.SetView(UIHudScoreMainWindow.HudScoreView.TIME);	
			}
			else if(HasMoveLimit)
			{
				HudScore.SetView(UIHudScoreMainWindow.HudScoreView.MOVES);
			}

			HudScore.SetScoreLimits(Info.TargetMinScore,Info.Target2StarScore,Info.Target3StarScore);
			HudScore.SetScore(0);
			
			HudScore.SetMoves(MovesLeft);
			
			HudScore.SetMaxTime(TimeLeft);
			HudScore.SetTime(TimeLeft);

            HudScore.SetItemsCount(ItemsRemoved, Info.TargetItems);
		}

        // Snapshot of achievements accomplished before this game, used by
        // GetThisGameAchievmentsAccomplished to report only new ones.
        previousAchievmentsAccomplished = new Dictionary<string, bool>(Board.ThisLevelRecord.achievmentsAccomplished);
     	
	}
	
	
	public void ScoreGummy(BaseGummyCharecter gummy)
	{
        int Score = 0;

        if (gummy.GummySpecial == BaseGummyCharecter.GummySpecialEnum.NONE)
        {
            Score = NoSpecialPointAward;
        }
        else if (gummy.GummySpecial == BaseGummyCharecter.GummySpecialEnum.SUPER_CLEAR)
        {
            Score = PowerSpecialAward;
        }
        else
        {
            Score = SuperGummyAward;
        }

        // The bonus uses the count before this gummy is added, so it starts with the fifth gummy
        // of a move. With the defaults, at count 4 a plain gummy gives 10 + (int)(10 * 1.0) = 20,
        // and at count 5 it gives 10 + (int)(10 * 1.25) = 22.
        if (GummyClearCountPerMove > 3)
        {
            Score += (int)(Score * (GummyClearCountPerMove * ClearCountMultiplier));
        }
        
        // ResetComboMultiplier zeroes this per-move count, while the maximum across moves is kept.
        GummyClearCountPerMove++;
        MaxGumyClearCountPerMove = Mathf.Max(MaxGumyClearCountPerMove,GummyClearCountPerMove);

        CurrentScore += Score;
		
		ShowScoreFloat(gummy.transform.position, "+ " + Score.ToString());
		
		UpdateScoreUI();
	}

    /// <summary>
    /// Items score a flat SuperGummyAward and count toward the item goal, without touching the
    /// per-move clear count.
    /// </summary>
    public void ScoreItem(BaseGummyCharecter gummy)
    {
        if (!gummy.IsItem())
        {
            return;
        }

        int Score = 0;

        Score = SuperGummyAward;

        ItemsRemoved++;

        CurrentScore += Score;

        ShowScoreFloat(gummy.transform.position, "+ " + Score.ToString());

        UpdateScoreUI();
    }
	
	void ShowScoreFloat(Vector3 pos, string score)
	{
		if(ScoreObject == null)
		{
			return;
		}
		
		// Each float is a fresh instance parented to this object and brought forward with the
		// board's ToFrontVector3.
		UIScoreFloat newScore = Object.Instantiate(ScoreObject);
		newScore.transform.parent = this.transform;
		newScore.transform.position = BoardManager_SM.Instance.ToFrontVector3(pos);
		newScore.transform.localScale = Vector3.one;
		newScore.ScoreLabel.text = score;
		
		newScore.Play();
	}

    public void ResetComboMultiplier()
    {
        GummyClearCountPerMove = 0;
    }

	public void ResetComboCount()
	{
        // The finished chain's length is reported before the count is cleared.
        AchievementManager.instance.Track(AchievementManager.EventNameEnum.CHAINED_COMBO_HIGHEST, ComboCount);

		ComboCount = 0;

        ExclemationPlayed = false;
	}
	
	public void CountCombos(int count)
	{
		ComboCount += count;

        AchievementManager.instance.Track(AchievementManager.EventNameEnum.CHAINED_COMBO_MADE, ComboCount);

        // Exclamations fire whenever the running total is a multiple of the interval minus one:
        // with the default 3, at 2, 4 and 6 combos. An interval of 1 makes the divisor zero and
        // throws.
        if (ComboCount % (ExclametionComboInterval - 1) == 0)
        {
            if (UIBoardMessageManager.Instance != null && UIBoardMessageManager.Instance.ExclemationMessages.Count > 0)
            {
                int index = UnityEngine.Random.Range(0, UIBoardMessageManager.Instance.ExclemationMessages.Count);
                UIBoardMessageManager.Instance.ExclemationMessages[index].Show();
                ExclemationPlayed = true;
            }
        }
	}

    public void RewardCoin(Vector3 position)
    {
        if(coinEffectPrefab != null)
        {
            // Coins are only counted when the effect prefab exists, so coinsEarned tracks the
            // coins actually spawned.
            coinsEarned++;
            CoinEffect coin = coinEffectPrefab.Instantiate(null, Board.ToFrontVector3(position), default(Quaternion)) as CoinEffect;
            coin.PlayAndDestory();
        }
    }
	
	public void ResetWaveCount()
	{
		WaveCount = 0;
	}
	
	public void CountWave()
	{
		WaveCount++;
	}
	

	public void CountMove()
	{
		MovesLeft--;
		
		// Clamped so calls after the last move keep the count at zero.
		if(MovesLeft < 0)
		{
			MovesLeft = 0;
		}

        AchievementManager.instance.Track(AchievementManager.EventNameEnum.MOVE_MADE, 1);

		UpdateScoreUI();
	}
	public int GetStarCountAchived()
	{
        // Thresholds are checked highest first: with goals 1000, 2000 and 3000, a score of 2500
        // returns 2 and a score of 999 returns 0.
        if (CurrentScore >= Info.Target3StarScore)
        {
            return 3;
        }
        else if (CurrentScore >= Info.Target2StarScore)
        {
            return 2;
        }
        else if (CurrentScore >= Info.TargetMinScore)
        {
            return 1;
        }

        return 0;
    }

    public Dictionary<string, bool> GetThisGameAchievmentsAccomplished()
    {
        Dictionary<string, bool> result = new Dictionary<string, bool>();

        for (int i = 0 ; i < Info.levelAchivmentKeys.Length; i++)
        {
            string key = Info.levelAchivmentKeys[i];
            AchievmentBase tracker = AchievementManager.instance.GetTrackerByKey(key);
            if (tracker == null)
            {
                continue;
            }
            bool previouslyAccomplished = false;
            if (previousAchievmentsAccomplished.ContainsKey(key))
            {
                previouslyAccomplished = previousAchievmentsAccomplished[key];
            }

            // Only achievements awarded now and not recorded as accomplished before are returned,
            // so every value is true. Keys without a tracker are skipped, and a key listed twice
            // and newly awarded would make Add throw.
            if (!previouslyAccomplished && tracker.IsAwarded())
            {
                result.Add(key, tracker.IsAwarded());
            }
        }

        return result;
    }
    public Dictionary<string, bool> GetAllAchievmentsAccomplished()
    {
        Dictionary<string, bool> result = new Dictionary<string, bool>();

        for (int i = 0; i < Info.levelAchivmentKeys.Length; i++)
        {
            string key = Info.levelAchivmentKeys[i];
            AchievmentBase tracker = AchievementManager.instance.GetTrackerByKey(key);
            if (tracker == null)
            {
                continue;
            }

            // Unlike the method above, this reports every tracked key with its current state,
            // whether it was earned earlier or not, and a duplicate key throws here too.
            result.Add(key, tracker.IsAwarded());
        }

        return result;
    }

    public void ScoreSlime(SlimeObject slime)
    {
        // The slime argument is not used; the remaining count is re-read from the slime manager's
        // list.
        SlimeLeft = slimeManager.slimes.Count;
    }

	
	public void PauseTimer()
	{
		TimerPaused = true;	
	}
	
	public void ResumeTimer()
	{
		TimerPaused = false;	
	}
	
	public bool TimeLimitReached()
	{
		// Never true on a level without a time limit.
		return HasTimeLimit && TimeLeft <= 0f;		
	}
	
	public void UpdateScoreUI()
	{
		if(HudScore != null)
		{
			HudScore.SetMoves(MovesLeft);
			HudScore.SetScore(CurrentScore);
			HudScore.SetTime(TimeLeft);
            // Reads Info, so it needs Init to have run first.
            HudScore.SetItemsCount(ItemsRemoved, Info.TargetItems);
        }
	}
}
