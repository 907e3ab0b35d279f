/*
 * Runs the single-item purchase popup, which sells a super gummy pack when the item ID starts with
 * "gummy" and a swag item otherwise. Enter remembers the calling state for OnClose, wires five
 * buttons and, unless it comes from the swag menu, flies the board and HUD panels out. Exit
 * unhooks the buttons, flies the panels in only for LEVEL_PLAY, plays a transition sound and
 * refreshes the super gummy counts. Too few coins sends control to the full shop's coins page.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

// ----------------------------------------------------------------------
public class LevelSingleItemPurchaseState : FSMState<GameManager> {
	/// <summary>
	/// Set in Enter. Every handler and Exit read the item and its ID from it, so Enter must run
	/// first.
	/// </summary>
	private UISingleItemShopScreen s;
	
	public UIFlyInOut BoardManagerFly;
	public UIFlyInOut ScoreFly;
	public UIFlyInOut GummyHudFly;
	public UIFlyInOut SettingsWidgetFly;
	
    [SoundGroup()]
    public string ToLevelPlayStateSG = "[None]";
    [SoundGroup()]
    public string ToLevelShopStateSG = "[None]";
	
	// ----------------------------------------------------------------------
	public override void Enter (Enum previousState)
	{
		// Overwritten on every entry, unlike LevelShopScreenState, which keeps the value when
		// entered from this state.
		Owner.levelShopReturnState = (GameManager.StateIDs) previousState;
		
		s = UISingleItemShopScreen.instance;
		
		s.Show();
		EventDelegate.Add(s.closesButton.onClick, OnClose);
		EventDelegate.Add(s.buyButton.onClick, OnBuy);
		EventDelegate.Add(s.buyMoreButton.onClick, OnBuyMore);
		EventDelegate.Add(s.getCoinsButton.onClick, OnBuyCoins);
		EventDelegate.Add(s.shopMoreButton.onClick, OnShopMore);

		if(BoardManager_SM.Instance != null)
			BoardManagerFly = BoardManager_SM.Instance.GetComponent<UIFlyInOut>();

		ScoreFly = Util.GetComponent<UIFlyInOut>("HUD_Score");
		GummyHudFly = Util.GetComponent<UIFlyInOut>("HUD_GummyFrame");
		SettingsWidgetFly = Util.GetComponent<UIFlyInOut>("SettingsWidget");

		if((GameManager.StateIDs) previousState != GameManager.StateIDs.SWAG_MENU) {
			FlyObjectsIn(false);
		}
	}

	/// <summary>
	/// True flies the four panels in and false flies them out, skipping any that were not found.
	/// The board panel's finished callbacks are cleared first, so that earlier handlers do not run
	/// when this fly ends.
	/// </summary>
	private void FlyObjectsIn(bool flyIn) {
		if(BoardManagerFly != null)
			BoardManagerFly.onFinished.Clear();
		
		if(!flyIn) {
			if(BoardManagerFly != null) BoardManagerFly.FlyOut();
			if(ScoreFly != null) ScoreFly.FlyOut();
			if(GummyHudFly != null) GummyHudFly.FlyOut();
			if(SettingsWidgetFly != null) SettingsWidgetFly.FlyOut();
		} else {
			if(BoardManagerFly != null) BoardManagerFly.FlyIn();
			if(ScoreFly != null) ScoreFly.FlyIn();
			if(GummyHudFly != null) GummyHudFly.FlyIn();
			if(SettingsWidgetFly != null) SettingsWidgetFly.FlyIn();
		}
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
		EventDelegate.Remove(s.closesButton.onClick, OnClose);
		EventDelegate.Remove(s.buyButton.onClick, OnBuy);
		EventDelegate.Remove(s.buyMoreButton.onClick, OnBuyMore);
		EventDelegate.Remove(s.getCoinsButton.onClick, OnBuyCoins);
		EventDelegate.Remove(s.shopMoreButton.onClick, OnShopMore);

		// The panels come back only on a return to play. Going to the full shop leaves them out,
		// and that shop flies them in on its own Exit to LEVEL_PLAY.
		if((GameManager.StateIDs) nextState == GameManager.StateIDs.LEVEL_PLAY) {
            AudioManager.PlaySound(ToLevelPlayStateSG);	       
			FlyObjectsIn(true);
		}
		
		if((GameManager.StateIDs) nextState == GameManager.StateIDs.LEVEL_SHOP)
            AudioManager.PlaySound(ToLevelShopStateSG);
		
		s.Hide();
        
		// Just to update the UI Super Gummy button when we buy from the shop
        UISuperGummyManager.instance.UpdatedUnitCounts();
	}
	
	// ----------------------------------------------------------------------
	private void OnClose()
	{
		Owner.ChangeState(Owner.levelShopReturnState);
	}
	// ----------------------------------------------------------------------
	private void OnBuy()
	{		
		// The ID prefix decides the kind of item: an ID starting with "gummy" buys a super gummy
		// pack, and any other ID buys swag.
		if(s.itemID.StartsWith("gummy"))
		{
			BuySuperGummy();
		}
		else
		{
			BuySwag();
		}
	}
	// ----------------------------------------------------------------------
	private void OnBuyCoins()
	{
		UIShopScreen.instance.CurrentView = UIShopScreen.Views.COINS;
		Owner.ChangeState(GameManager.StateIDs.LEVEL_SHOP);
	}
	
	// ----------------------------------------------------------------------
	private void OnBuyMore()
	{
		// Buy more always buys a super gummy pack, whatever the item ID.
		BuySuperGummy();
	}
	
	// ----------------------------------------------------------------------
	private void OnShopMore()
	{
		if(s.itemID.StartsWith("gummy"))
		{
			UIShopScreen.instance.CurrentView = UIShopScreen.Views.SUPERS;
		}
		else
		{
			UIShopScreen.instance.CurrentView = UIShopScreen.Views.SWAG;
		}
		Owner.ChangeState(GameManager.StateIDs.LEVEL_SHOP);
	}
	
	// ----------------------------------------------------------------------
	private void BuySuperGummy()
	{
		CoinageManager coinMgr = CoinageManager.Instance;
		
		// The balance must be at least the cost. Each purchase debits the cost once and passes a
		// count of 5 to AddSuperGummy.
		if(coinMgr.GetBalance() >= s.superGummyItem.coinCost)
		{
			coinMgr.Debit(s.superGummyItem.coinCost);
			SuperGummyManager.Instance.AddSuperGummy(s.itemID, 5);
			s.SetOwnedAndPurchasable();
            AudioManager.PlaySound(s.purchaseSuccesful);

			// The count label is optional; when present it shows the count read back after the
			// purchase.
			if(s.countLabel != null)
			{
				s.countLabel.text = SuperGummyManager.Instance.getCount(s.itemID).ToString();
			}
		}
		else
		{
			Debug.LogWarning("OOPS you dont have enough coins for that");
            AudioManager.PlaySound(s.purchaseFailed);
			// On failure, control moves to the full shop's coins page, which leaves this state
			// through Exit.
			OnBuyCoins();
		}
	}
	
	// ----------------------------------------------------------------------
	private void BuySwag()
	{
		SwagManager swagMgr = SwagManager.Instance;
		CoinageManager coinMgr = CoinageManager.Instance;
		
		// Swag that is already owned is not charged again, and the press does nothing.
		if(!swagMgr.IsOwned(s.itemID))
		{
			if(coinMgr.GetBalance() >= s.swagItem.ObjectCoinCost)
			{
				coinMgr.Debit(s.swagItem.ObjectCoinCost);
				swagMgr.PurchaseSwag(s.itemID);
                AudioManager.PlaySound(s.purchaseSuccesful);
				s.SetOwned();
			}
			else
			{
				Debug.LogWarning("OOPS you dont have enough coins for that");
				AudioManager.PlaySound(s.purchaseFailed);
				OnBuyCoins();
			}
		}
	}
	
}
