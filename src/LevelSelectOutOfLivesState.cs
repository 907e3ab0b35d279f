/*
 * Shows the out-of-lives popup and wires its close, buy-lives and ask-friends buttons, then
 * unhooks them and hides the popup on Exit. Buying spends coins for lives, or opens the shop's
 * coins page when the balance is short. Asking friends sends a Facebook app request, logging in
 * first if needed and finishing the request from the login event.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using Facebook;

public class LevelSelectOutOfLivesState : FSMState<GameManager> {
	private UILevelPlayScreen playLevelScreen;
	
	public override void Enter (Enum previousState)
	{
		UIOutOfLivesScreen.instance.Show();
		// Clearing the flag stops LevelSelectIdleState from sending the player straight back here
		// on its next Enter.
		Owner.levelSelectShouldShowOutOfLives = false;
		EventDelegate.Add(UIOutOfLivesScreen.instance.closeButton.onClick, OnClose);
		EventDelegate.Add(UIOutOfLivesScreen.instance.buyLivesButton.onClick, OnBuyLives);
		EventDelegate.Add(UIOutOfLivesScreen.instance.askFriendsButton.onClick, OnAskAFriend);
	}
	
	public override void Execute ()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			OnClose();
		}
	}
	
	public override void Exit (Enum nextState)
	{
		EventDelegate.Remove(UIOutOfLivesScreen.instance.closeButton.onClick, OnClose);
		EventDelegate.Remove(UIOutOfLivesScreen.instance.buyLivesButton.onClick, OnBuyLives);
		EventDelegate.Remove(UIOutOfLivesScreen.instance.askFriendsButton.onClick, OnAskAFriend);
		
		UIOutOfLivesScreen.instance.Hide();
	}
	
	private void OnClose()
	{
		Owner.ChangeState(GameManager.StateIDs.LEVEL_SELECT);
	}
	
	private void OnBuyLives()
	{
		// The balance must be at least the cost. For example, a balance of 100 against a cost of
		// 100 succeeds and leaves 0.
		if(CoinageManager.Instance.GetBalance() >= UIOutOfLivesScreen.instance.purchaseLivesCoinCost)
		{
			CoinageManager.Instance.Debit(UIOutOfLivesScreen.instance.purchaseLivesCoinCost);
			LifeManager.Instance.AddLife(LifeManager.Instance._maxLives);
			AudioManager.PlaySound(UIOutOfLivesScreen.instance.purchasedLivesSG);
			OnClose();
		}
		else
		{
			Debug.LogWarning("OOPS you dont have enough coins for that");
			AudioManager.PlaySound(UIOutOfLivesScreen.instance.purchaseFailedSG);
			UIShopScreen.instance.CurrentView = UIShopScreen.Views.COINS;
			Owner.ChangeState(GameManager.StateIDs.LEVEL_SELECT_SHOP);
		}
	}
	
	private void OnAskAFriend()
	{
        if (FacebookManager.instance.IsLoggedIn())
        {
			RequestLife();
        }
        else
        {
            // The handler is hooked before login starts and removes itself when it fires, so one
            // login sends one request.
            EventDelegate.Add(FacebookManager.instance.onLogin, OnLoginRequestLife);
            FacebookManager.instance.CallFBLogin();
        }
	}
	
	private void OnLoginRequestLife()
	{
		EventDelegate.Remove(FacebookManager.instance.onLogin, OnLoginRequestLife);
		
		RequestLife();
	}
	
	private void RequestLife()
	{
		string message = "I am out of Lives, Help!";
		string title = "Request a life from your friends";
		
        FB.AppRequest(
            message,
            OGActionType.AskFor,
			"YOUR_FACEBOOK_OBJECT_ID",
            null,
            "requestLife",
            title,
            RequestLivesCallback
        );
	}
	
    private void RequestLivesCallback(FBResult result)
    {
    }
}
