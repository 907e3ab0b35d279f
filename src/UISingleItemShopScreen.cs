using UnityEngine;

/// <summary>
/// The shop popup for one item, a super gummy or a swag object: its name, description, price and
/// owned count, with buy, buy more, get coins, shop more and close.
/// </summary>
public class UISingleItemShopScreen : MonoBehaviour, IUIShow
{
	public static UISingleItemShopScreen instance;

	public UIMeshButton closesButton;
	public UIMeshButton buyButton;
	public UIMeshButton buyMoreButton;
	public UIMeshButton getCoinsButton;
	public UIMeshButton shopMoreButton;

	public UILabel titleLabel;
	public UILabel descriptionLabel;
	public UILabel costLabel;
	public UILabel countLabel;

	[SoundGroup]
	public string purchaseSuccesful = "[None]";
	[SoundGroup]
	public string purchaseFailed = "[None]";

	/// <summary>
	/// The shown item's id; super gummy ids begin with "gummy".
	/// </summary>
	public string itemID = string.Empty;
	public UISuperGummyMenuItem superGummyItem;
	public SwagObject swagItem;

	void Awake()
	{
		instance = this;
		Hide();
	}

	public void SetItem(UISuperGummyMenuItem item)
	{
		SetItem(item.SuperGummyItemID, item, null, item.GummyName, item.GummyDescription, item.coinCost);

		int count = SuperGummyManager.Instance.getCount(itemID);
		countLabel.gameObject.SetActive(true);
		countLabel.text = count.ToString();
		if (count > 0)
		{
			SetOwnedAndPurchasable();
		}
		else
		{
			SetPurchasable();
		}
	}

	public void SetItem(SwagObject item)
	{
		SetItem(item.SwagID, null, item, item.ItemName, item.ItemDescription, item.ObjectCoinCost);

		countLabel.gameObject.SetActive(false);
		if (SwagManager.Instance.IsOwned(itemID))
		{
			SetOwned();
		}
		else
		{
			SetPurchasable();
		}
	}

	void SetItem(string id, UISuperGummyMenuItem gummy, SwagObject swag, string title, string description, int cost)
	{
		itemID = id;
		superGummyItem = gummy;
		swagItem = swag;
		titleLabel.text = title;
		descriptionLabel.text = description;
		costLabel.text = cost.ToString();
	}

	public void Show()
	{
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Not owned yet: only Buy is offered.
	/// </summary>
	public void SetPurchasable()
	{
		buyButton.gameObject.SetActive(true);
		buyMoreButton.gameObject.SetActive(false);
	}

	/// <summary>
	/// Owned and can be bought again (super gummies): Buy More replaces Buy.
	/// </summary>
	public void SetOwnedAndPurchasable()
	{
		buyButton.gameObject.SetActive(false);
		buyMoreButton.gameObject.SetActive(true);
	}

	/// <summary>
	/// Owned once and for all (swag): neither buy button is offered.
	/// </summary>
	public void SetOwned()
	{
		buyButton.gameObject.SetActive(false);
		buyMoreButton.gameObject.SetActive(false);
	}
}
