/*
 * Opens the shop screen from the main menu and returns to MAIN_MENU when it is closed by its
 * button or Escape. The instance found in Enter is kept so that Exit unhooks and hides that same
 * screen, and both steps are skipped if none exists.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

// ----------------------------------------------------------------------
public class MainMenuShopState : FSMState<GameManager> {
	private UIShopScreen shopScreen;
	
	// ----------------------------------------------------------------------
	public override void Enter (Enum previousState)
	{
		shopScreen = UIShopScreen.instance;
		
		// Without a shop screen nothing opens, but Escape still returns to the main menu.
		if(shopScreen != null)
		{
			EventDelegate.Add(shopScreen.CloseButton.onClick, OnCloseShopScreen);
			shopScreen.Show();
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
		if(shopScreen != null)
		{
			EventDelegate.Remove(shopScreen.CloseButton.onClick, OnCloseShopScreen);
			shopScreen.Hide();
		}
	}
	
	// ----------------------------------------------------------------------
	private void OnCloseShopScreen()
	{
		Owner.ChangeState(GameManager.StateIDs.MAIN_MENU);
	}
}
