/*
 * Runs the full shop screen during play and, on close, returns to the state held in
 * Owner.levelShopReturnState. Entering from the single-item shop keeps the return state that shop
 * stored, so closing goes back past that popup. On Exit to LEVEL_PLAY the board and HUD panels
 * found in Enter fly back in, and the super gummy counts are refreshed after every exit.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

// ----------------------------------------------------------------------
public class LevelShopScreenState : FSMState<GameManager> {
	private UIShopScreen shopScreen;
	
	public UIFlyInOut BoardManagerFly;
	public UIFlyInOut ScoreFly;
	public UIFlyInOut GummyHudFly;
	public UIFlyInOut SettingsWidgetFly;

    [SoundGroup()]
    public string ToLevelPlayStateSG = "[None]";
	
	// ----------------------------------------------------------------------
	public override void Enter (Enum previousState)
	{
		// previousState is cast, so it must not be null. Example: LEVEL_PLAY opens the single-item
		// shop, which stores LEVEL_PLAY, then that shop opens this one; this check keeps
		// LEVEL_PLAY.
		if((GameManager.StateIDs) previousState != GameManager.StateIDs.LEVEL_SINGLE_ITEM_SHOP) // from single ot this
			Owner.levelShopReturnState = (GameManager.StateIDs) previousState;
		
		shopScreen = UIShopScreen.instance;
		
		shopScreen.Show();
		EventDelegate.Add(shopScreen.CloseButton.onClick, OnClose);

		// The panel references are refreshed on each Enter. A panel that is not found leaves its
		// field null, and Exit skips it.
		if(BoardManager_SM.Instance != null)
			BoardManagerFly = BoardManager_SM.Instance.GetComponent<UIFlyInOut>();
		
		ScoreFly = Util.GetComponent<UIFlyInOut>("HUD_Score");
		GummyHudFly = Util.GetComponent<UIFlyInOut>("HUD_GummyFrame");
		SettingsWidgetFly = Util.GetComponent<UIFlyInOut>("SettingsWidget");
	}
	
	// ----------------------------------------------------------------------
	public override void Execute ()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			OnClose();
		}
	}
	
	// ----------------------------------------------------------------------
	public override void Exit (Enum nextState)
	{
		EventDelegate.Remove(shopScreen.CloseButton.onClick, OnClose);
		
		// if shop is open in the game fly the panels back in
		if((GameManager.StateIDs)nextState == GameManager.StateIDs.LEVEL_PLAY) {
			if(BoardManagerFly != null) BoardManagerFly.FlyIn();
			if(ScoreFly != null) ScoreFly.FlyIn();
			if(GummyHudFly != null) GummyHudFly.FlyIn();
			if(SettingsWidgetFly != null) SettingsWidgetFly.FlyIn();
		}
		
		shopScreen.Hide();
		UISuperGummyManager.instance.UpdatedUnitCounts();       
	}
	
	// ----------------------------------------------------------------------
	private void OnClose()
	{
        AudioManager.PlaySound(ToLevelPlayStateSG);
        Owner.ChangeState(Owner.levelShopReturnState);
	}
	
}
