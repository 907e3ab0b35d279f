/*
 * Runs the level intro, from the finished level load to the start of play. Enter finds the
 * play-message screen, the instructions player and the fly-in widgets for the board, score, gummy
 * HUD and settings, then starts the level music. If the play message is wanted, it parks the
 * widgets off screen and waits for Play or Close; otherwise it flies the board in at once. After
 * Play, DoInstructor may play a scientist animation. For timed levels OnInstructorCompleted then
 * shows a ready-set-go message before LEVEL_PLAY. Escape or Close returns to level select.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelIntroState : FSMState<GameManager>
{
    [SoundGroupAttribute]
    public string GameBoardSlideInSG = "[None]";
	public UIFlyInOut BoardManagerFly;
	public UIFlyInOut ScoreFly;
	public UIFlyInOut GummyHudFly;
	public UIFlyInOut SettingsWidgetFly;

    [SoundGroupAttribute]
    public string LevelPlayMessageSG = "[None]";
    private UILevelPlayScreen playLevelScreen;

	private UILevelInstructions instructor;
	private GummyLabLevelInfo info;
	/// <summary>
	/// Local position of the settings widget, captured in Enter before the widget is moved away, so
	/// OnPlay can put it back.
	/// </summary>
	private Vector3 DansMagicSettingsPosition;

	public LevelIntroState()
	{
	}

	public override void Enter(System.Enum previousState)
	{
		playLevelScreen = UIBoardMessageManager.Instance.LevelPlayMessage;
		instructor = UILevelInstructions.instance;

		BoardManagerFly = BoardManager_SM.Instance.GetComponent<UIFlyInOut>();
		ScoreFly = Util.GetComponent<UIFlyInOut>("HUD_Score");
		GummyHudFly = Util.GetComponent<UIFlyInOut>("HUD_GummyFrame");
		SettingsWidgetFly = Util.GetComponent<UIFlyInOut>("SettingsWidget");

		// Must be read before the settings widget is moved to (1000, 1000) further down, or the
		// off-screen position would be saved instead.
		DansMagicSettingsPosition = SettingsWidgetFly.transform.localPosition;

        info = Owner.BoardManager.ThisLevelInfo;

        AudioManager.PlayMusic(Owner.BoardManager.ThisLevelInfo.MusicClipToPlay, 1f);

		if (Owner.levelShouldDisplayPlayMessage)
		{
            AudioManager.PlaySound(LevelPlayMessageSG);

			// Parks all four widgets at world position (1000, 1000) so they stay out of view
			// behind the play screen until OnPlay flies them in.
			BoardManagerFly.transform.position = new Vector3(1000, 1000);
			ScoreFly.transform.position = new Vector3(1000, 1000);
			GummyHudFly.transform.position = new Vector3(1000, 1000);
			SettingsWidgetFly.transform.position = new Vector3(1000, 1000);

			// Without a saved record the screen shows the static level info; otherwise it shows
			// the record, which can include past scores.
			if (Owner.BoardManager.ThisLevelRecord == null)
			{
				playLevelScreen.DisplayInfoFromLevelInfo(Owner.BoardManager.ThisLevelInfo);
			}
			else
			{
				playLevelScreen.DisplayInfoFromRecord(Owner.BoardManager.ThisLevelRecord);
			}

			playLevelScreen.Show();
			EventDelegate.Add(playLevelScreen.PlayButton.onClick, new EventDelegate.Callback(OnPlay));
			EventDelegate.Add(playLevelScreen.CloseButton.onClick, new EventDelegate.Callback(OnReturn));

            
        }
		else
		{
			FlyInBoard();
			DoInstructor();
		}

		// Hides the full-screen load frame; OnReturn shows it again with true before leaving.
		Owner.FullScreenLoadFrame.Show(false, null);
	}

	public override void Execute()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
			OnReturn();
	}

	public override void Exit(System.Enum nextState)
	{
		// Level-start tracking fires only when the intro hands over to play, not when it returns
		// to level select.
		if ((GameManager.StateIDs)nextState == GameManager.StateIDs.LEVEL_PLAY)
			TrackManager.TrackLevelStart(info);
	}

	private void HideBoard()
	{
        if (BoardManagerFly != null)
        {
            BoardManagerFly.FlyOut();
        }

        if (ScoreFly != null)
        {
            ScoreFly.FlyOut();
        }

        if (GummyHudFly != null)
        {
            GummyHudFly.FlyOut();
        }

        if (SettingsWidgetFly != null)
        {
            SettingsWidgetFly.FlyOut();
        }
	}

	private void ShowBoard()
	{
        if (BoardManagerFly != null)
        {
            BoardManagerFly.gameObject.SetActive(true);
        }

        if (ScoreFly != null)
        {
            ScoreFly.gameObject.SetActive(true);
        }

        if (GummyHudFly != null)
        {
            GummyHudFly.gameObject.SetActive(true);
        }

        if (SettingsWidgetFly != null)
        {
            SettingsWidgetFly.gameObject.SetActive(true);
        }
	}

	private void FlyInBoard()
	{
        AudioManager.PlaySound(GameBoardSlideInSG);

		if (BoardManagerFly != null)
		{
			BoardManagerFly.FlyIn();
		}

		if (ScoreFly != null)
		{
			ScoreFly.FlyIn();
		}

		if (GummyHudFly != null)
		{
			GummyHudFly.FlyIn();
		}

		if (SettingsWidgetFly != null)
		{
			SettingsWidgetFly.FlyIn();
		}
	}

	private void OnPlay()
	{
		// The flag is checked here and cleared only further down, so the saved position is
		// restored only when Enter moved the widget away.
		if (Owner.levelShouldDisplayPlayMessage)
			SettingsWidgetFly.transform.localPosition = DansMagicSettingsPosition;

		playLevelScreen.Hide();

		ShowBoard();
		FlyInBoard();

		Owner.levelShouldDisplayPlayMessage = false;

		DoInstructor();
	}

	private void BoardManagerFlyFinished()
	{
		BoardManagerFly.onFinished.Clear();
    }

	private void OnReturn()
	{
		Owner.FullScreenLoadFrame.Show(true, null);
		Owner.ChangeState(GameManager.StateIDs.LEVEL_SELECT_LOAD);
	}

	private void DoInstructor()
	{
		// With no instructions player, play starts at once.
		if (instructor == null)
		{
			Owner.ChangeState(GameManager.StateIDs.LEVEL_PLAY);
			return;
		}

		// Each enabled flag adds an animation id, so A and C give [1, 3], and GetRandom picks one
		// of them.
		var scientistAnimations = new List<int>();

		if (info.PlayScientistAnimA)
			scientistAnimations.Add(1);
		if (info.PlayScientistAnimB)
			scientistAnimations.Add(2);
		if (info.PlayScientistAnimC)
			scientistAnimations.Add(3);

		if (scientistAnimations.Count == 0)
		{
			Owner.ChangeState(GameManager.StateIDs.LEVEL_PLAY);
			return;
		}

		// Subscribes before Play so that completion reaches OnInstructorCompleted.
		EventDelegate.Add(instructor.onComplete, new EventDelegate.Callback(OnInstructorCompleted));
		
		// Fills the placeholders with the level targets; "Score %s in %m moves" with
		// TargetMinScore 500 and TargetMovesLimit 20 becomes "Score 500 in 20 moves".
		var replacedTextString = info.ScientistSaying.Replace("%s", info.TargetMinScore.ToString()).Replace(
			"%t", info.TargetTimeLimit.ToString()).Replace("%m", info.TargetMovesLimit.ToString()).Replace("%i", info.TargetItems.ToString());

		instructor.Play(replacedTextString, scientistAnimations.GetRandom());
	}

	private void OnInstructorCompleted()
	{
		// The ready-set-go step is shown only for levels with a time limit, and only if that
		// message exists; otherwise play starts straight away.
		if (ScoreManager.Instance.HasTimeLimit && UIBoardMessageManager.Instance.readySetGoMessage != null)
		{
			var message = UIBoardMessageManager.Instance.readySetGoMessage;
			EventDelegate.Add(message.onSingleAnimatorMessageFinished, OnReadySetGoComplete);

			message.Show();
		}
		else
		{
			Owner.ChangeState(GameManager.StateIDs.LEVEL_PLAY);
		}
	}

	private void OnReadySetGoComplete()
	{
		Owner.ChangeState(GameManager.StateIDs.LEVEL_PLAY);
	}

}
