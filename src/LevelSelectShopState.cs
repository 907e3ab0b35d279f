/*
 * Opens the shop screen over level select and returns to LEVEL_SELECT when it is closed by its
 * close button or Escape. Enter hooks the close handler and Exit unhooks it, and both steps are
 * skipped when no shop screen instance exists.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

// ----------------------------------------------------------------------
public class LevelSelectShopState : FSMState<GameManager> {
	
	// ----------------------------------------------------------------------
	public override void Enter (Enum previousState)
	{
		// With no shop instance nothing opens, but Escape still returns to level select.
		if(UIShopScreen.instance != null)
		{
			EventDelegate.Add(UIShopScreen.instance.CloseButton.onClick, OnCloseShopScreen);
			UIShopScreen.instance.Show();
		}
	}

	// ----------------------------------------------------------------------
	public override void Execute ()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			OnCloseShopScreen();
		}
	}
	
	// ----------------------------------------------------------------------
	public override void Exit (Enum nextState)
	{
		if(UIShopScreen.instance != null)
		{
			EventDelegate.Remove(UIShopScreen.instance.CloseButton.onClick, OnCloseShopScreen);
			UIShopScreen.instance.Hide();
		}
	}
	// ----------------------------------------------------------------------
	private void OnCloseShopScreen()
	{
		Owner.ChangeState(GameManager.StateIDs.LEVEL_SELECT);
	}
}
