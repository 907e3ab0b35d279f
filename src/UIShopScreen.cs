/*
 * Builds and runs the in-game shop: one scrolling grid is filled with shop item rows for swag,
 * super gummies or coin packs, and purchases are handled from there. Show activates the screen and
 * rebuilds the current view. Each Show*List method destroys the rows from the previous list,
 * instantiates new rows from prefab data and manager state, then records the view in CurrentView.
 * Coin-priced items (swag and gummies) are paid for at once through CoinageManager. Coin packs go
 * through IAPManager, whose completion events are subscribed before each purchase and removed once
 * a result arrives.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIShopScreen : MonoBehaviour 
{
    /// <summary>
    /// NONE has no list of its own; RefreshView shows the swag list for it.
    /// </summary>
    public enum Views
    {
        NONE,
        SWAG,
        SUPERS,
        COINS,
        OTHER,
    }
    /// <summary>
    /// Only the first instance to run Awake is stored here; later instances leave it unchanged.
    /// </summary>
    public static UIShopScreen instance;

    public UIShopScreenItem ShopScreenItemPrefab;

    public Shader SpriteRendererShader;
    public Shader MeshRendererShader;
    public UIFont stencilFont;
    [SoundGroup]
    public string purchaseSuccesful = "[None]";
    [SoundGroup]
    public string purchaseFailed = "[None]";

    public Transform MenuListCenter;
    public UIGrid MenuListGrid;
    public UIScrollView ScrollView;

    public UIMeshButton CloseButton;
    public UIMeshButton SwagButton;
    public UIMeshButton SuperGummyButton;
    public UIMeshButton coinsButton;
    public UIMeshButton plusCoinsButton;
    public UIToggle adFreeToggle;
    /// <summary>
    /// Played each time the coin list is built while ads are still enabled.
    /// </summary>
    public UISingleAnimationMessage adFreeMessage;

    public UILabel coinsLabel;

    [Header("Purchasable items list")]
    public SuperGummyList MultiPackListPrefab;
    public SwagObjectList SwagListPrefab;
    public CoinPackList coinPacksPrefab;
    /// <summary>
    /// Switched on while a store purchase is pending and off again by whichever IAP callback
    /// answers.
    /// </summary>
    public GameObject processingMask;
    

    /// <summary>
    /// Rows owned by this screen; ClearList destroys them, so anything kept outside must not
    /// outlive a list change.
    /// </summary>
    private List<UIShopScreenItem> currentShopScreenItems = new List<UIShopScreenItem>();
    /// <summary>
    /// Guards the Show*List methods against rebuilding the view that is already shown, unless force
    /// is passed.
    /// </summary>
    public UIShopScreen.Views CurrentView;
    /// <summary>
    /// The clicked item ID is copied here because UIShopScreenItem.current is reset to null before
    /// PurchaseCO reaches the store call.
    /// </summary>
    string purchaseItem = string.Empty;

    // Use this for initialization
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        // Because the object is deactivated in Awake, Unity defers Start, and with it the button
        // hookups, until the screen is first shown.
        Hide();
    }

    public void Show()
    {
        gameObject.SetActive(true);
        // Rebuilds the stored view with force, so a reopened shop shows current ownership and
        // counts.
        RefreshView();
        // Fills the balance label at once instead of waiting for the next balance change event.
        OnCoinsChanged();

        adFreeToggle.value = AdsManager.instance.adsFree;
        processingMask.SetActive(false);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

	// Use this for initialization
	void Start () 
    {
        if (SwagButton != null)
        {
            EventDelegate.Add(SwagButton.onClick, SwagButtonClick);
        }
        if (SuperGummyButton != null)
        {
            EventDelegate.Add(SuperGummyButton.onClick, SuperGummyButtonClick);
        }
        if (coinsButton != null)
        {
            EventDelegate.Add(coinsButton.onClick, CoinsButtonClick);
        }
        if (plusCoinsButton != null)
        {
            EventDelegate.Add(plusCoinsButton.onClick, CoinsButtonClick);
        }

        // Keeps the coin label in step with every balance change from then on.
        EventDelegate.Add(CoinageManager.Instance.OnValueChanged, OnCoinsChanged);

	}

    public void RefreshView()
    {
        RefreshView(CurrentView);
    }

    /// <summary>
    /// Always passes force, so the chosen list is rebuilt even when it is already the current one.
    /// </summary>
    public void RefreshView(Views view)
    {
        ScrollView.ResetPosition();
        CurrentView = view;
        Debug.Log("UIShopScreen::RefreshView " + CurrentView);
        if(CurrentView == Views.SWAG || CurrentView == Views.NONE)
        {
            ShowSwagList(true);
        }
        else if (CurrentView == Views.COINS)
        {
            ShowCoinsList(true);
        }
        else if (CurrentView == Views.SUPERS)
        {
            ShowSuperGummyList(true);
        }
    }

    /// <summary>
    /// Writes the current balance as a plain integer string into the label.
    /// </summary>
    void OnCoinsChanged()
    {
        if (CoinageManager.Instance != null)
        {
            coinsLabel.text = CoinageManager.Instance.GetBalance().ToString(); ;
        }
        
    }

    // Update is called once per frame
    void Update () 
    {
       
	}

    
    void SwagButtonClick()
    {
        ShowSwagList();
    }

    void SuperGummyButtonClick()
    {
        ShowSuperGummyList();
    }

    void CoinsButtonClick()
    {
        ShowCoinsList();
    } 

    /// <summary>
    /// Unity defers Destroy until the end of the frame, so the old rows still exist during the rest
    /// of this frame.
    /// </summary>
    public void ClearList()
    {
        foreach(UIShopScreenItem item in currentShopScreenItems)
        {
            GameObject.Destroy(item.gameObject);
        }
        currentShopScreenItems.Clear();
    }

    public void ShowSwagList(bool force = false)
    {
        if(CurrentView == Views.SWAG && !force)
        {
            return;
        }
        // The list is cleared before the prefab check, so a missing prefab leaves an empty grid
        // and CurrentView unchanged.
        ClearList();

        if(SwagListPrefab == null)
        {
            return;
        }
        Debug.Log("UIShopScreen::ShowSuperGummyList");
        foreach(SwagObject swag in SwagListPrefab.SwagAssets)
        {
            // Items not marked purchasable get no row at all.
            if(!swag.IsPurchasable)
            {
                continue;
            }
            UIShopScreenItem shopItemInstance = GameObject.Instantiate(ShopScreenItemPrefab) as UIShopScreenItem;
            shopItemInstance.transform.parent = MenuListGrid.transform;
            shopItemInstance.transform.localPosition = Vector3.zero;
            shopItemInstance.transform.localRotation = Quaternion.identity;
            shopItemInstance.Title = swag.ItemName;
            shopItemInstance.Description = swag.ItemDescription;
            shopItemInstance.Cost = "; " + swag.ObjectCoinCost;
            shopItemInstance.ItemID = swag.SwagID;
            shopItemInstance.SetCoinCurrency(true);
            // Both buttons of a swag row go to the same handler, which reads the clicked row
            // through UIShopScreenItem.current.
            EventDelegate.Add(shopItemInstance.onBuyMoreClicked, BuySwag);
            EventDelegate.Add(shopItemInstance.onBuyClicked, BuySwag);

            // Icons are attached only when both the packaged and the unpackaged icon exist;
            // otherwise the row has no icon.
            if(swag.PackagedIconObject != null && swag.IconObejct != null)
            {
                UISwagIcon packagedIcon = GameObject.Instantiate(swag.PackagedIconObject) as UISwagIcon;
                packagedIcon.transform.parent = shopItemInstance.Package_Dummy.transform;
                packagedIcon.transform.localPosition = Vector3.zero;
                packagedIcon.transform.localRotation = Quaternion.identity;
                packagedIcon.transform.localScale = Vector3.one;
                UISwagIcon swagIcon = GameObject.Instantiate(swag.IconObejct) as UISwagIcon;
                swagIcon.transform.parent = shopItemInstance.Unpackaged_Dummy.transform;
                swagIcon.transform.localPosition = Vector3.zero;
                swagIcon.transform.localRotation = Quaternion.identity;
                swagIcon.transform.localScale = Vector3.one;
            }
            

            // The new row is moved to this screen's layer and its renderers get the screen's
            // shaders before it is shown.
            Util.SetLayerOnAll(shopItemInstance.gameObject, this.gameObject.layer);
            ReplaceShaders(shopItemInstance.gameObject);

            shopItemInstance.SetConsumable(false);
            // Owned swag shows the sold state with no buy buttons; otherwise only the purchase
            // button is shown.
            if(SwagManager.Instance.IsOwned(swag.SwagID))
            {
                shopItemInstance.SetOwned();
            }
            else
            {
                shopItemInstance.SetPurchasable();
            }

            currentShopScreenItems.Add(shopItemInstance);
        }
        // The grid is laid out once after all rows are parented, and the scroll view is then reset
        // to the top.
        MenuListGrid.Reposition();
        ScrollView.ResetPosition();
        CurrentView = Views.SWAG;
    }

    public void ShowSuperGummyList(bool force = false)
    {
        if(CurrentView == Views.SUPERS && !force)
        {
            return;
        }
        ClearList();
        
        if(SuperGummyManager.Instance == null)
        {
            return;
        }

        Debug.Log("UIShopScreen::ShowSuperGummyList");
        foreach(UISuperGummyMenuItem supergummy in SuperGummyManager.Instance.superGummyList.SuperGummyAssets)
        {
            // Current owned count; it decides the row state below and is shown on the count label.
            int count = SuperGummyManager.Instance.getCount(supergummy.SuperGummyItemID);
            UIShopScreenItem shopItemInstance = GameObject.Instantiate(ShopScreenItemPrefab) as UIShopScreenItem;
            shopItemInstance.transform.parent = MenuListGrid.transform;
            shopItemInstance.transform.localPosition = Vector3.zero;
            shopItemInstance.transform.localRotation = Quaternion.identity;
            shopItemInstance.Title = supergummy.GummyName;
            shopItemInstance.Description = supergummy.GummyDescription;
            shopItemInstance.Cost = "; " + supergummy.coinCost;
            shopItemInstance.ItemID = supergummy.SuperGummyItemID;
            shopItemInstance.SetCoinCurrency(true);
            EventDelegate.Add(shopItemInstance.onBuyMoreClicked, BuySuperGummy);
            EventDelegate.Add(shopItemInstance.onBuyClicked, BuySuperGummy);

            if(supergummy.IconGO != null)
            {
                // The whole menu item is cloned as the row's icon, with its silhouette hidden so
                // the full gummy shows.
                UISuperGummyMenuItem gummyIcon = GameObject.Instantiate(supergummy) as UISuperGummyMenuItem;
                gummyIcon.transform.parent = shopItemInstance.SuperGummy_Unpackaged_Dummy;
                gummyIcon.transform.localPosition = Vector3.zero;
                gummyIcon.transform.localRotation = Quaternion.identity;
                gummyIcon.transform.localScale = Vector3.one;
                gummyIcon.SilhouetteGO.SetActive(false);

                if(gummyIcon.CountLabel != null)
                {
                    gummyIcon.CountLabel.bitmapFont = stencilFont;
                    // The clone's label is stored on the row so BuySuperGummy can update the count
                    // after a purchase.
                    shopItemInstance.countLabel = gummyIcon.CountLabel;
                    shopItemInstance.countLabel.text = count.ToString();
                }
                GameObject packagedIcon = GameObject.Instantiate(supergummy.PackagedIconGO) as GameObject;
                packagedIcon.transform.parent = shopItemInstance.SuperGummy_Packaged_Dummy;
                packagedIcon.transform.localPosition = Vector3.zero;
                packagedIcon.transform.localRotation = Quaternion.identity;
                packagedIcon.transform.localScale = Vector3.one;
            }

            // A count of 0 or less shows only the purchase button; any owned count switches to the
            // buy-more button.
            if(count <= 0)
            {
                shopItemInstance.SetPurchasable();
            }
            else
            {
                shopItemInstance.SetOwnedAndPurchasable();
            }
            currentShopScreenItems.Add(shopItemInstance);
            Util.SetLayerOnAll(shopItemInstance.gameObject, this.gameObject.layer);
            ReplaceShaders(shopItemInstance.gameObject);
        }

        // Multi-pack rows follow the single gummies; they have no count label and always start as
        // purchasable.
        foreach(UISuperGummyMenuItem supergummy in MultiPackListPrefab.SuperGummyAssets)
        {
            UIShopScreenItem shopItemInstance = GameObject.Instantiate(ShopScreenItemPrefab) as UIShopScreenItem;
            shopItemInstance.transform.parent = MenuListGrid.transform;
            shopItemInstance.transform.localPosition = Vector3.zero;
            shopItemInstance.transform.localRotation = Quaternion.identity;
            shopItemInstance.Title = supergummy.GummyName;
            shopItemInstance.Description = supergummy.GummyDescription;
            shopItemInstance.Cost = "; " + supergummy.coinCost;
            shopItemInstance.ItemID = supergummy.SuperGummyItemID;
            shopItemInstance.SetCoinCurrency(true);
            EventDelegate.Add(shopItemInstance.onBuyMoreClicked, BuySuperGummy);
            EventDelegate.Add(shopItemInstance.onBuyClicked, BuySuperGummy);
            
            if(supergummy.IconGO != null)
            {
                GameObject packagedIcon = GameObject.Instantiate(supergummy.PackagedIconGO) as GameObject;
                packagedIcon.transform.parent = shopItemInstance.SuperGummy_Packaged_Dummy;
                packagedIcon.transform.localPosition = Vector3.zero;
                packagedIcon.transform.localRotation = Quaternion.identity;
                packagedIcon.transform.localScale = Vector3.one;
            }
            shopItemInstance.SetPurchasable();
            currentShopScreenItems.Add(shopItemInstance);
            Util.SetLayerOnAll(shopItemInstance.gameObject, this.gameObject.layer);
            ReplaceShaders(shopItemInstance.gameObject);
        }

        MenuListGrid.Reposition();
        ScrollView.ResetPosition();
        CurrentView = Views.SUPERS;
    }

    public void ShowCoinsList(bool force = false)
    {
        if(CurrentView == Views.COINS && !force)
        {
            return;
        }
        ClearList();

        
        if(coinPacksPrefab == null)
        {
            return;
        }
        Debug.Log("UIShopScreen::ShowSuperGummyList");
        // Store prices keyed by product ID; coin packs with no entry show the fixed fallback text
        // below.
        var priceDict = IAPManager.Instance.GetListOfProductPrices();
        foreach(CoinPack coinPack in coinPacksPrefab.CoinPacks)
        {
            UIShopScreenItem shopItemInstance = GameObject.Instantiate(ShopScreenItemPrefab) as UIShopScreenItem;
            shopItemInstance.transform.parent = MenuListGrid.transform;
            shopItemInstance.transform.localPosition = Vector3.zero;
            shopItemInstance.transform.localRotation = Quaternion.identity;
            shopItemInstance.Title = coinPack.packName;
            shopItemInstance.Description = coinPack.description;

            string cost = priceDict.ContainsKey(coinPack.id) ? priceDict[coinPack.id] : "$ 9.99";
            
            shopItemInstance.Cost = cost;
            shopItemInstance.ItemID = coinPack.id;
            // The no-ads badge is shown on each coin pack only while ads are still enabled.
            shopItemInstance.SetCoinPackage(!AdsManager.instance.adsFree);
            shopItemInstance.SetCoinCurrency(false);
            EventDelegate.Add(shopItemInstance.onBuyMoreClicked, BuyCoins);
            EventDelegate.Add(shopItemInstance.onBuyClicked, BuyCoins);


            if(coinPack.iconObejct != null)
            {
                UISwagIcon packagedIcon = GameObject.Instantiate(coinPack.iconObejct) as UISwagIcon;
                packagedIcon.transform.parent = shopItemInstance.Package_Dummy.transform;
                packagedIcon.transform.localPosition = Vector3.zero;
                packagedIcon.transform.localRotation = Quaternion.identity;
                packagedIcon.transform.localScale = Vector3.one;
            }
            
            Util.SetLayerOnAll(shopItemInstance.gameObject, this.gameObject.layer);
            ReplaceShaders(shopItemInstance.gameObject);
            currentShopScreenItems.Add(shopItemInstance);
        }
        // Layout runs at once, but the scroll reset waits until the frame ends; see
        // RestPositionCO.
        StartCoroutine(RestPositionCO());
        
        CurrentView = Views.COINS;
        if(!AdsManager.instance.adsFree)
        {
            adFreeMessage.Show();
        }
    }

    /// <summary>
    /// Repositions the grid, then resets the scroll view only after the end of the frame, once the
    /// new layout is in place.
    /// </summary>
    IEnumerator RestPositionCO()
    {
        MenuListGrid.Reposition();
        
        yield return new WaitForEndOfFrame();
        ScrollView.ResetPosition();
    }

    /// <summary>
    /// Only the ID is taken from the clicked row; the purchase itself starts one frame later in
    /// PurchaseCO.
    /// </summary>
    void BuyCoins()
    {
        purchaseItem = UIShopScreenItem.current.ItemID;
        StartCoroutine(PurchaseCO());
    }

    IEnumerator PurchaseCO()
    {
        IAPManager iap = IAPManager.Instance;

        // Handlers are added for each purchase and removed by ClearIAPDelegates; failed purchases
        // also go to IAPCanceled.
        EventDelegate.Add(iap.onPuchesCompleted, IAPCompleted);
        EventDelegate.Add(iap.onPuchesCanceled, IAPCanceled);
        EventDelegate.Add(iap.onPuchesFailed, IAPCanceled);
        processingMask.SetActive(true);

        // The store call waits until the end of the frame, after the mask has been switched on.
        yield return new WaitForEndOfFrame();
        iap.PurchaseItem( purchaseItem );
    }

    /// <summary>
    /// Multi-pack IDs are checked before single gummy IDs, so a pack ID found in both lists is
    /// charged at the pack price.
    /// </summary>
    void BuySuperGummy()
    {
        string itemID = UIShopScreenItem.current.ItemID;
        UISuperGummyMenuItem gummy = SuperGummyManager.Instance.superGummyList.SuperGummyAssets.Find(o => o.SuperGummyItemID == itemID);
        UISuperGummyMenuItem packGummy = MultiPackListPrefab.SuperGummyAssets.Find(o => o.SuperGummyItemID == itemID);

        if(packGummy != null)
        {
            if(CoinageManager.Instance.GetBalance() >= packGummy.coinCost)
            {
                CoinageManager.Instance.Debit(packGummy.coinCost);

                UIShopScreenItem.current.ShowSparks();
                AudioManager.PlaySound(purchaseSuccesful);

                // Example: a pack ID ending in "sheriffs" adds one of each gummy whose ID contains
                // "sheriff", and any other pack adds one of each gummy whose ID does not.
                bool isSheriff = itemID.EndsWith("sheriffs");
                foreach(UISuperGummyMenuItem Sg in SuperGummyManager.Instance.superGummyList.SuperGummyAssets)
                {
                    if (Sg.SuperGummyItemID.Contains("sheriff") != isSheriff)
                        continue;

                    SuperGummyManager.Instance.AddSuperGummy(Sg.SuperGummyItemID, 1);
                    UIShopScreenItem.current.ShowSparks();
                    AudioManager.PlaySound(purchaseSuccesful);
                    // Rows in the open list for each granted gummy get their count label refreshed
                    // and switch to the buy-more state.
                    UIShopScreenItem item = currentShopScreenItems.Find(o => o.ItemID == Sg.SuperGummyItemID);
                    if(item != null)
                    {
                        item.countLabel.text = SuperGummyManager.Instance.getCount(Sg.SuperGummyItemID).ToString();
                        item.SetOwnedAndPurchasable();
                    }
                }
            }
            else
            {
                Debug.LogWarning("OOPS you dont have enough coins for that");
                AudioManager.PlaySound(purchaseFailed);
                // With too few coins, the view switches to the coin pack list.
                ShowCoinsList();
            }
        }
        else if (gummy != null)
        {
            if(CoinageManager.Instance.GetBalance() >= gummy.coinCost)
            {
                CoinageManager.Instance.Debit(gummy.coinCost);
                // Gummies are granted only for IDs that start with "gummy", and then five at a
                // time.
                if (itemID.StartsWith("gummy"))
                {
                    SuperGummyManager.Instance.AddSuperGummy(itemID, 5);
                    UIShopScreenItem.current.SetOwnedAndPurchasable();
                    UIShopScreenItem.current.ShowSparks();
                    AudioManager.PlaySound(purchaseSuccesful);
                    if(UIShopScreenItem.current.countLabel != null)
                    {
                        UIShopScreenItem.current.countLabel.text = SuperGummyManager.Instance.getCount(itemID).ToString();
                    }
                                                
                }
            }
            else
            {
                Debug.LogWarning("OOPS you dont have enough coins for that");
                AudioManager.PlaySound(purchaseFailed);
                ShowCoinsList();
            }
        }
    }

    void BuySwag()
    {
        
        string itemID = UIShopScreenItem.current.ItemID;
        SwagObject swag = SwagListPrefab.SwagAssets.Find(o => o.SwagID == itemID);
        if(swag != null)
        {
            Debug.Log("Found: " + swag);
            SwagManager sm = SwagManager.Instance;
            CoinageManager cm = CoinageManager.Instance;
            // Swag that is already owned does nothing when clicked: no charge and no sound.
            if(!sm.IsOwned(itemID))
            {
                if(cm.GetBalance() >= swag.ObjectCoinCost)
                {
                    cm.Debit(swag.ObjectCoinCost);
                    sm.PurchaseSwag(itemID);
                    UIShopScreenItem.current.SetOwned();
                    UIShopScreenItem.current.ShowSparks();
                    AudioManager.PlaySound(purchaseSuccesful);
                    
                }
                else
                {
                    Debug.LogWarning("OOPS you dont have enough coins for that");
                    AudioManager.PlaySound(purchaseFailed);
                    ShowCoinsList();
                }
            }
            
        }
    }

    /// <summary>
    /// Walks the hierarchy below go; the root's own renderers are not changed. Each level also
    /// collects renderers from all its descendants, so deeper renderers are assigned more than
    /// once. Reading .material gives each renderer its own material instance before the shader is
    /// set.
    /// </summary>
    void ReplaceShaders(GameObject go)
    {
        GameObject[] children = go.Children();
        foreach(GameObject child in children)
        {
            ReplaceShaders(child);
            SpriteRenderer[] sprites = child.GetComponentsInChildren<SpriteRenderer>(true);
            MeshRenderer[] meshes = child.GetComponentsInChildren<MeshRenderer>(true);
            SkinnedMeshRenderer[] skinnedMeshes = child.GetComponentsInChildren<SkinnedMeshRenderer>(true);
            foreach(SpriteRenderer sprite in sprites)
            {
                sprite.material.shader = SpriteRendererShader;
            }
            foreach(MeshRenderer mesh in meshes)
            {
                mesh.material.shader = MeshRendererShader;
            }
            foreach(SkinnedMeshRenderer skinnedMesh in skinnedMeshes)
            {
                skinnedMesh.material.shader = MeshRendererShader;
            }
        }
    }

    void IAPCompleted()
    {
        processingMask.SetActive(false);
        Debug.Log("IAPCompleted()");
        ClearIAPDelegates();
        IAPManager iap = IAPManager.Instance;
        AudioManager.PlaySound(purchaseSuccesful);
        // Any completed store purchase turns ads off, whether or not the product is a coin pack.
        AdsManager.instance.SetAdsFree(true);
        adFreeToggle.value = AdsManager.instance.adsFree;

        // Coins are credited only when the last purchased ID matches a coin pack in the list.
        CoinPack cp = coinPacksPrefab.CoinPacks.Find(o => o.id == iap.lastPurchaseItemID);
        if(cp != null)
        {
            CoinageManager.Instance.Credit(cp.coins);
        }

        

        // Forced rebuild so the coin rows drop their no-ads badges now that ads are off.
        ShowCoinsList(true);
    }

    void IAPFailed()
    {
        processingMask.SetActive(false);
        Debug.Log("IAPCompleted() " + IAPManager.Instance.lastPurchaseError);
        ClearIAPDelegates();
        AudioManager.PlaySound(purchaseFailed);
    }

    void IAPCanceled()
    {
        processingMask.SetActive(false);
        Debug.Log("IAPCanceled() " + IAPManager.Instance.lastPurchaseError);
        AudioManager.PlaySound(purchaseFailed);
        ClearIAPDelegates();
    }

    /// <summary>
    /// Unsubscribes the handlers PurchaseCO added, so the next purchase does not fire them twice.
    /// </summary>
    void ClearIAPDelegates()
    {
        processingMask.SetActive(false);
        IAPManager iap = IAPManager.Instance;
        EventDelegate.Remove(iap.onPuchesCompleted, IAPCompleted);
        EventDelegate.Remove(iap.onPuchesCanceled, IAPCanceled);
        EventDelegate.Remove(iap.onPuchesFailed, IAPCanceled);
    }

}
