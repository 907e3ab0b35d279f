/*
 * Runs the swag menu over the game board. Enter finds the fly-in/out widgets and buttons by name,
 * keeping any already set, and hooks their clicks and the menu's packaged-item event. When coming
 * back from a shop state it flies the swag screen straight in; otherwise it flies the board and
 * HUD out and chains the swag screen in once the board finishes. Done or Escape reverses that
 * chain, dresses every gummy on the board and returns to LEVEL_PLAY. The coin buttons and item
 * selection lead to the shop states.
 */
using UnityEngine;
using System.Collections.Generic;

public class SwagMenuState : FSMState<GameManager>
{
	public UIMeshButton SS_Done;
	public UIFlyInOut SwagScreenFly;
	public UIFlyInOut BoardManagerFly;
	public UIFlyInOut ScoreFly;
	public UIFlyInOut GummyHudFly;
	public UIFlyInOut DoneButtonFly;
	public UIFlyInOut SettingsWidgetFly;
    public UIMeshButton addCoinsButton;
    public UIMeshButton freeCoinsButton;

	[SoundGroup]
	public string ToLevelPlayStateSG		= "[None]";
	[SoundGroup]
	public string ToSingleItemStateSG		= "[None]";


	public SwagMenuState()
    {
    }

    public override void Enter(System.Enum previousState)
    {
		if(Owner.SwagMenuManager == null)
		{
			Owner.SwagMenuManager = Util.GetComponent<UISwagMenuManager>("SwagMenu");
		}

		if(SS_Done == null)
		{
			SS_Done = Util.GetComponent<UIMeshButton>("SS_Done");
		}

		if(SwagScreenFly == null)
		{
			SwagScreenFly = Util.GetComponent<UIFlyInOut>("SwagMenu");
		}

		if(BoardManager_SM.Instance != null)
		{
			// Unlike the other widgets, this is fetched again on every Enter whenever a board
			// instance exists.
			BoardManagerFly = BoardManager_SM.Instance.GetComponent<UIFlyInOut>();
		}

		if(ScoreFly == null)
		{
			ScoreFly = Util.GetComponent<UIFlyInOut>("HUD_Score");
		}

		if(GummyHudFly == null)
		{
			GummyHudFly = Util.GetComponent<UIFlyInOut>("HUD_GummyFrame");
		}

		if(DoneButtonFly == null)
		{
			DoneButtonFly = Util.GetComponent<UIFlyInOut>("Btn_Back");
		}

		if(SettingsWidgetFly == null)
		{
			SettingsWidgetFly = Util.GetComponent<UIFlyInOut>("SettingsWidget");
		}
			
		EventDelegate.Add(Owner.SwagMenuManager.onSelectedPackagedItem, OnPackagedSwagSelected);

		if(SS_Done != null)
		{
			EventDelegate.Add(SS_Done.onClick, OnDoneClicked);
		}

        addCoinsButton = Util.GetComponent<UIMeshButton>("AddCoins_Btn");
        if(addCoinsButton != null)
            EventDelegate.Add(addCoinsButton.onClick, OnAddCoinsClicked);

        freeCoinsButton = Util.GetComponent<UIMeshButton>("FreeCoins");
        if(freeCoinsButton != null)
            EventDelegate.Add(freeCoinsButton.onClick, OnFreeCoinsClicked);

		// Returning from either shop skips the board fly-out; any other previous state flies the
		// board out first.
		if((GameManager.StateIDs)previousState == GameManager.StateIDs.LEVEL_SINGLE_ITEM_SHOP 
			|| (GameManager.StateIDs)previousState == GameManager.StateIDs.LEVEL_SHOP)
		{
			FlySwagScreenIn();
		}
		else
		{
			FlyGameBoardOut();
		}
    }

	/// <summary>
	/// Both onFinished lists are cleared first so that the FlyGameBoardIn link left by
	/// FlySwagScreenOut cannot fire again. The swag screen flies in only from the board's
	/// onFinished, so without a board fly component nothing brings it in on this path.
	/// </summary>
	void FlyGameBoardOut()
	{
		if(BoardManagerFly != null)
		{
			BoardManagerFly.onFinished.Clear();
		}

		if(SwagScreenFly != null)
		{
			SwagScreenFly.onFinished.Clear();
		}

		if(BoardManagerFly != null)
		{
			BoardManagerFly.FlyOut();
		}

		if(ScoreFly != null)
		{
			ScoreFly.FlyOut();
		}

		if(GummyHudFly != null)
		{
			GummyHudFly.FlyOut();
		}

		if(DoneButtonFly != null)
		{
			DoneButtonFly.FlyOut();
		}

		if(SettingsWidgetFly != null)
		{
			SettingsWidgetFly.FlyOut();
		}
		
		if(BoardManagerFly != null)
		{
			EventDelegate.Add(BoardManagerFly.onFinished, FlySwagScreenIn);
		}
	}
	
	/// <summary>
	/// Clearing drops the FlySwagScreenIn link that FlyGameBoardOut left on the board; if the
	/// board's onFinished also fires after its fly-in, that link would bring the swag screen back
	/// in.
	/// </summary>
	void FlySwagScreenOut()
	{
		if(BoardManagerFly != null)
		{
			BoardManagerFly.onFinished.Clear();
		}

		if(SwagScreenFly != null)
		{
			SwagScreenFly.onFinished.Clear();
		}

		if(SwagScreenFly != null)
		{
			SwagScreenFly.FlyOut();
		}

		if(SwagScreenFly != null)
		{
			EventDelegate.Add(SwagScreenFly.onFinished, FlyGameBoardIn);
		}
	}

	void FlySwagScreenIn()
	{
		if(SwagScreenFly != null)
		{
			SwagScreenFly.FlyIn();
		}
		
	}

	void FlyGameBoardIn()
	{
		if(BoardManagerFly != null)
		{
			BoardManagerFly.FlyIn();
		}
		
		if(ScoreFly != null)
		{
			ScoreFly.FlyIn();
		}
		
		if(GummyHudFly != null)
		{
			GummyHudFly.FlyIn();
		}
		
		if(DoneButtonFly != null)
		{
			DoneButtonFly.FlyIn();
		}
		
		if(SettingsWidgetFly != null)
		{
			SettingsWidgetFly.FlyIn();
		}
	}

	public override void Execute()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			// It's the same as pressing Done Button
			OnDoneClicked();
		}
	}

    public override void Exit(System.Enum nextState)
    {
		if(SS_Done != null)
		{
			EventDelegate.Remove(SS_Done.onClick, OnDoneClicked);
		}

		if(addCoinsButton != null)
			EventDelegate.Remove(addCoinsButton.onClick, OnAddCoinsClicked);

		if(freeCoinsButton != null)
			EventDelegate.Remove(freeCoinsButton.onClick, OnFreeCoinsClicked);

		if(Owner.SwagMenuManager != null)
		{
			EventDelegate.Remove(Owner.SwagMenuManager.onSelectedPackagedItem,OnPackagedSwagSelected);
			Owner.SwagMenuManager.GetComponent<UIFlyInOut>().FlyOut();
		}
	}

	/// <summary>
	/// The state changes right away while the fly-out is still running; the board flies back in
	/// only when SwagScreenFly finishes. Exit then also flies the menu manager's own fly component
	/// out.
	/// </summary>
	void OnDoneClicked()
	{
		FlySwagScreenOut();
		DressAllGummies();

		AudioManager.PlaySound(ToLevelPlayStateSG);
		Owner.ChangeState(GameManager.StateIDs.LEVEL_PLAY);
	}

	void DressAllGummies()
	{
		// GetComponentsInChildren skips inactive children by default, so only active gummies are
		// dressed.
		BaseGummyCharecter[] gummies = Owner.BoardManager.GetComponentsInChildren<BaseGummyCharecter>();
		
		for(int ind = 0; ind < gummies.Length; ++ind)
		{
			Owner.SwagMenuManager.swagManager.DressGummy(gummies[ind]);
		}
	}
	
	void OnPackagedSwagSelected()
	{
		// Returns without doing anything when the single-item screen or SwagManager has no
		// instance, so the state stays as it is.
		if(UISingleItemShopScreen.instance == null || SwagManager.Instance == null)
			return;

		SwagObject item = SwagManager.Instance.GetSwagObject(Owner.SwagMenuManager.selectedPackagedSwagID);

		UISingleItemShopScreen.instance.SetItem(item);

		AudioManager.PlaySound(ToSingleItemStateSG);
		Owner.ChangeState(GameManager.StateIDs.LEVEL_SINGLE_ITEM_SHOP);
	}

    /// <summary>
    /// Both coin buttons do the same thing: they preselect the coins view before entering
    /// LEVEL_SHOP.
    /// </summary>
    void OnAddCoinsClicked()
    {
        UIShopScreen.instance.CurrentView = UIShopScreen.Views.COINS;
        Owner.ChangeState(GameManager.StateIDs.LEVEL_SHOP);
    }

    void OnFreeCoinsClicked()
    {
        UIShopScreen.instance.CurrentView = UIShopScreen.Views.COINS;
        Owner.ChangeState(GameManager.StateIDs.LEVEL_SHOP);
    }
}
