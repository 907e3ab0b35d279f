/*
 * Shows one shop row: its labels, icon anchors, buttons and sparks. A row has three display states
 * (owned, purchasable, and owned-but-can-buy-more) plus a coin pack layout, each set by switching
 * the same child objects on or off. Clicks are passed to listener lists, with the clicked row
 * published in the static current field during the call.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIShopScreenItem : MonoBehaviour 
{
    /// <summary>
    /// Not null only while a click's listener lists are running, so handlers must read it at once.
    /// </summary>
    public static UIShopScreenItem current = null;
    
    public UILabel Title_Label;
    public UILabel Description_Label;
    public UILabel Cost_Label;
    public UILabel countLabel;

    public Transform Package_Dummy;
    public Transform Unpackaged_Dummy;

    public Transform SuperGummy_Packaged_Dummy;
    public Transform SuperGummy_Unpackaged_Dummy;
    public GameObject Sold_Icon;

    public UIMeshButton Purchase_Button;
    public UIMeshButton Buy_More_Button;

    public string ItemID;

    public ParticleSystem sparksParticleSystem;

    public GameObject noAdsGO;

    public Color coinPriceColor = Color.yellow;
    public Color moneyPriceColor = Color.white;

    /// <summary>
    /// Filled by the shop screen; each button's click runs every delegate in its list.
    /// </summary>
    public List<EventDelegate> onBuyMoreClicked = new List<EventDelegate>();
    public List<EventDelegate> onBuyClicked = new List<EventDelegate>();

	// Use this for initialization
	public void Start () 
    {
        // Buy-more and purchase buttons each forward to their own listener list.
        EventDelegate.Add(Buy_More_Button.onClick, BuyMoreClicked);
        EventDelegate.Add(Purchase_Button.onClick, BuyClicked);
	}
	
    void BuyMoreClicked()
    {
        // Set before and cleared after the listeners run, so a handler that starts a coroutine
        // must copy what it needs first.
        current = this;
        EventDelegate.Execute(onBuyMoreClicked);
        current = null;
    }

    void BuyClicked()
    {
        current = this;
        EventDelegate.Execute(onBuyClicked);
        current = null;
    }

    /// <summary>
    /// Title, Description and Cost read and write their label text directly.
    /// </summary>
    public string Title
    {
        get { return Title_Label.text; }
        set { Title_Label.text = value; }
    }

    
    public string Description
    {
        get { return Description_Label.text; }
        set { Description_Label.text = value; }
    }

    public string Cost
    {
        get { return Cost_Label.text; }
        set { Cost_Label.text = value; }
    }
    
    
    /// <summary>
    /// Sold state: the sold icon and unpackaged icons are shown, and the price and both buttons are
    /// hidden.
    /// </summary>
    [ContextMenu("Set Owned")]
    public void SetOwned()
    {
        Sold_Icon.SetActive(true);
        Cost_Label.gameObject.SetActive(false);

        Package_Dummy.gameObject.SetActive(false);
        Unpackaged_Dummy.gameObject.SetActive(true);

        SuperGummy_Packaged_Dummy.gameObject.SetActive(false);
        SuperGummy_Unpackaged_Dummy.gameObject.SetActive(true);

        Purchase_Button.gameObject.SetActive(false);
        Buy_More_Button.gameObject.SetActive(false);

        noAdsGO.SetActive(false);
    }

    [ContextMenu("Set Purchasable")]
    public void SetPurchasable()
    {
        Sold_Icon.SetActive(false);
        Cost_Label.gameObject.SetActive(true);

        Package_Dummy.gameObject.SetActive(true);
        Unpackaged_Dummy.gameObject.SetActive(false);

        SuperGummy_Packaged_Dummy.gameObject.SetActive(true);
        SuperGummy_Unpackaged_Dummy.gameObject.SetActive(false);

        Purchase_Button.gameObject.SetActive(true);
        Buy_More_Button.gameObject.SetActive(false);

        noAdsGO.SetActive(false);
    }

    /// <summary>
    /// Like owned, but the price and buy-more button stay visible for items bought repeatedly.
    /// </summary>
    [ContextMenu("Set Owned And Purchasable")]
    public void SetOwnedAndPurchasable()
    {
        Sold_Icon.SetActive(false);
        Cost_Label.gameObject.SetActive(true);

        Package_Dummy.gameObject.SetActive(false);
        Unpackaged_Dummy.gameObject.SetActive(true);

        SuperGummy_Packaged_Dummy.gameObject.SetActive(false);
        SuperGummy_Unpackaged_Dummy.gameObject.SetActive(true);

        Purchase_Button.gameObject.SetActive(false);
        Buy_More_Button.gameObject.SetActive(true);

        noAdsGO.SetActive(false);
    }

    public void SetConsumable(bool isConsumable)
    {
    }

    /// <summary>
    /// Shows the generic packaged icon and hides both gummy anchors; the flag controls only the
    /// no-ads badge.
    /// </summary>
    public void SetCoinPackage(bool showDiisablesAds = true)
    {
        Sold_Icon.SetActive(false);
        Cost_Label.gameObject.SetActive(true);

        Package_Dummy.gameObject.SetActive(true);
        Unpackaged_Dummy.gameObject.SetActive(false);

        SuperGummy_Packaged_Dummy.gameObject.SetActive(false);
        SuperGummy_Unpackaged_Dummy.gameObject.SetActive(false);

        Purchase_Button.gameObject.SetActive(true);
        Buy_More_Button.gameObject.SetActive(false);

        SetCoinCurrency(false);

        noAdsGO.SetActive(showDiisablesAds);
    }

    /// <summary>
    /// Coin prices use coinPriceColor and real-money prices use moneyPriceColor.
    /// </summary>
    public void SetCoinCurrency(bool isCoins)
    {
        if(isCoins)
        {
            Cost_Label.color = coinPriceColor;
        }
        else
        {
            Cost_Label.color = moneyPriceColor;
        }
    }

    public void ShowSparks()
    {
        if(sparksParticleSystem != null)
        {
            sparksParticleSystem.Play();
        }
        
    }
}
