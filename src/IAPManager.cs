/*
 * Routes in-app purchase requests either to mock results or to the Unibiller store, and reports
 * each outcome to listeners through three EventDelegate lists. Awake makes the first instance the
 * static Instance and subscribes its handlers to Unibiller events. Start then initialises
 * Unibiller, whose ready callback sets IAPReady. PurchaseItem checks the mock flags first, then
 * IAPReady, before starting a real purchase. Outcomes store the item id, receipt or error text in
 * the last-purchase fields before firing the matching list, so listeners read those fields from
 * the instance.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;



public class IAPManager : MonoBehaviour
{
    public bool UseFBIAP = false;
	public bool IAPReady = false;
	public string lastPurchaseRecipet;
	public string lastPurchaseItemID;
	public string lastPurchaseError;
	public bool mockIAP = false;
	public bool mockAlwaysFail = false;

	[Header("List of In App Purchase products")]
	public List<IAPProduct> Products = new List<IAPProduct>();
	
	[System.Serializable]
	public class IAPProduct
	{
		public string id;
		public string name;
		public string description;
		public string facebookurl;
	}
	
	
	public List<EventDelegate> onPuchesCompleted = new List<EventDelegate>();
	public List<EventDelegate> onPuchesCanceled = new List<EventDelegate>();
	public List<EventDelegate> onPuchesFailed = new List<EventDelegate>();
 	
    // Singelton implementation
    public static IAPManager	Instance;
 
	bool initUnibill = false;

    /// <summary>
    /// Awake Function
    /// </summary>
 	void Awake()
	{
		// Only the first instance registers handlers; later ones leave Instance and initUnibill
		// untouched, so their Start does not initialise Unibiller again.
		if(Instance == null)
		{
			Instance = this;

	        // This overrides any inspector value, so the Unibiller branch below runs for the
	        // instance that is kept.
	        UseFBIAP = false;
			
	        if(UseFBIAP == false)
			{
				Unibiller.onBillerReady += this.onUnibillReady;
				Unibiller.onTransactionsRestored += this.onUnibillTransactionsRestored;
				Unibiller.onPurchaseFailed += this.onUnibillFailed;
				Unibiller.onPurchaseCompleteEvent += this.onUnibillPurchaseComplete;
				initUnibill = true;
			}
		}
	}

    void Start()
    {
    	// Initialisation waits until Start, so the handlers subscribed in Awake are already in
    	// place before Unibiller reports back.
    	if(initUnibill == true)
    		Unibiller.Initialise();
    }

    /// <summary>
    /// Update Function
    /// </summary>
    void Update()
    {	}

	private void onUnibillReady(UnibillState state)
	{
		// Any state other than SUCCESS leaves IAPReady false, and PurchaseItem then fails each
		// request with "IAP Not Ready".
		IAPReady = (state == UnibillState.SUCCESS);
		Debug.Log("onUnibillReady: " + state + " IAPReady:" + IAPReady);
	}
	
	private void onUnibillTransactionsRestored(bool success)
	{
		Debug.Log("Transactions restored. " + success);
	}
	
	private void onUnibillPurchaseComplete(Unibill.PurchaseEvent e)
	{
		Debug.Log("Purchase OK: " + e.PurchasedItem.Id);
		Debug.Log("Receipt: " + e.Receipt);
		Debug.Log(string.Format("{0} has now been purchased {1} times.", e.PurchasedItem.name,
           	Unibiller.GetPurchaseCount(e.PurchasedItem)));
		
		lastPurchaseItemID = e.PurchasedItem.Id;
		lastPurchaseRecipet = e.Receipt;
				
		EventDelegate.Execute(this.onPuchesCompleted);
	}
	
	private void onUnibillCancelled(PurchasableItem item)
	{
		Debug.Log("Purchase cancelled: " + item.Id);
		
		lastPurchaseItemID = item.Id;
		
		EventDelegate.Execute(this.onPuchesCanceled);
	}
	
	private void onUnibillFailed(Unibill.PurchaseFailedEvent failedEvent)
	{	
		lastPurchaseItemID = failedEvent.PurchasedItem.Id;
		// The error text is the reason, message and item id, then each entry of Unibiller.Errors
		// followed by ", ". With one error, the string ends in that error's text and a trailing ",
		// ".
		lastPurchaseError = failedEvent.Reason + " " + failedEvent.Message + ": " + failedEvent.PurchasedItem.Id + ", ";
		foreach (UnibillError error in Unibiller.Errors)
		{
			lastPurchaseError += error.ToString() + ", ";
		}
		
		Debug.Log ("Purchase failed: " + lastPurchaseError);
		
		EventDelegate.Execute(this.onPuchesFailed);
	}
	
	
	
	
	public void PurchaseItem(string id)
	{
		// mockAlwaysFail is checked before mockIAP, so with both set every request fails. Neither
		// mock path needs IAPReady, and the failing mock leaves lastPurchaseItemID unchanged.
		if(mockAlwaysFail == true)
		{
			Debug.Log ("PurchaseItem: " + id + " mockAlwaysFail");
			lastPurchaseError = "mockAlwaysFail Enabled";
			EventDelegate.Execute(this.onPuchesFailed);
			return;
		}
		else if(mockIAP == true)
		{
			Debug.Log ("PurchaseItem: " + id + " mockIAP");
			
			lastPurchaseItemID = id;
			lastPurchaseRecipet = "Test Receipt, not a real purchase";
			
			EventDelegate.Execute(this.onPuchesCompleted);
			return;
		}
		
		
		if (IAPReady)
		{
            if (UseFBIAP == true)
            {
                Debug.Log("PurchaseItem: " + id + " FBinitiatePurchase");
                FBinitiatePurchase(id);
            }
            else
            {
                Debug.Log("PurchaseItem: " + id);
                Unibiller.initiatePurchase(id);
            }
		}
		else
		{
			Debug.Log ("PurchaseItem: " + id + " IAPReady:false");
			lastPurchaseError = "IAP Not Ready";
			EventDelegate.Execute(this.onPuchesFailed);
		}
		
	}

    public void FBinitiatePurchase(string id)
    {
        // The id is matched by exact string comparison against the inspector-configured Products
        // list. An id that is not found is reported through onPuchesFailed.
        IAPProduct product = Products.Find(o => o.id == id);

        if (product == null)
        {
            lastPurchaseError = "FB Product not found";
            EventDelegate.Execute(this.onPuchesFailed);
            return;
        }

        lastPurchaseItemID = id;
    }

    public Dictionary<string, string> GetListOfProductPrices()
    {
        Dictionary<string, string> result = new Dictionary<string, string>();

        foreach (PurchasableItem item in Unibiller.AllConsumablePurchasableItems)
        {
            Debug.Log(item.Id + "/ " + item.description + "/ LOCAL Price: " + item.localizedPriceString + "/ " + item.localizedDescription + "/ " + item.name);
            // Prices are keyed by item Id with the store's localized price string. Dictionary.Add
            // throws ArgumentException if two consumable items share an Id.
            result.Add(item.Id, item.localizedPriceString);       
        }
        return result;
    }
}
