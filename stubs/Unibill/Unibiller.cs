// Stand-in for Unibill's Unibiller: lists the products of Unibiller.Inventory and answers every purchase unpaid.
using System;
using System.Collections.Generic;
using System.Linq;
using Unibill;

public enum UnibillState { SUCCESS, SUCCESS_WITH_ERRORS, CRITICAL_ERROR }

public enum UnibillError { BILLER_NOT_READY, ITEM_UNAVAILABLE, PURCHASE_NOT_PAID }

public class PurchasableItem
{
	public string Id { get; private set; }
	public string name { get; private set; }
	public string description { get; private set; }
	public string localizedPriceString { get; private set; }
	public string localizedTitle { get { return name; } }
	public string localizedDescription { get { return description; } }

	public PurchasableItem(string id, string name, string description, string localizedPriceString)
	{
		Id = id;
		this.name = name;
		this.description = description;
		this.localizedPriceString = localizedPriceString;
	}
}

public static class Unibiller
{
	// The consumable products the store offers; the host lists the game's products here before Initialise.
	public static readonly List<PurchasableItem> Inventory = new List<PurchasableItem>();
	// Purchases go through only when a test sets this; nothing else may set it.
	public static bool TestPaid;

	public static event Action<UnibillState> onBillerReady;
	public static event Action<bool> onTransactionsRestored;
	public static event Action<PurchaseFailedEvent> onPurchaseFailed;
	public static event Action<PurchaseEvent> onPurchaseCompleteEvent;

	static readonly Dictionary<string, int> purchases = new Dictionary<string, int>();
	static readonly List<UnibillError> errors = new List<UnibillError>();
	static bool ready;

	public static IEnumerable<UnibillError> Errors { get { return errors; } }

	/// <summary>
	/// Both this and AllConsumablePurchasableItems return the whole Inventory, as PurchasableItem
	/// carries no product type to filter on.
	/// </summary>
	public static PurchasableItem[] AllPurchasableItems { get { return Inventory.ToArray(); } }

	public static PurchasableItem[] AllConsumablePurchasableItems { get { return Inventory.ToArray(); } }

	public static void Initialise()
	{
		ready = true;
		errors.Clear();
		// onBillerReady fires inside this call with SUCCESS, without contacting any store, even
		// when Inventory is empty.
		Raise(onBillerReady, UnibillState.SUCCESS);
	}

	public static int GetPurchaseCount(PurchasableItem item)
	{
		int n;
		return item != null && purchases.TryGetValue(item.Id, out n) ? n : 0;
	}

	public static void initiatePurchase(string id)
	{
		PurchasableItem item = Inventory.FirstOrDefault(i => i.Id == id);
		errors.Clear();
		if (!ready)
			errors.Add(UnibillError.BILLER_NOT_READY);
		else if (item == null)
			errors.Add(UnibillError.ITEM_UNAVAILABLE);
		else if (!TestPaid)
			errors.Add(UnibillError.PURCHASE_NOT_PAID);
		if (errors.Count > 0)
		{
			PurchaseFailureReason reason = item == null ? PurchaseFailureReason.ITEM_UNAVAILABLE : PurchaseFailureReason.PAYMENT_DECLINED;
			Raise(onPurchaseFailed, new PurchaseFailedEvent(item ?? new PurchasableItem(id, id, string.Empty, string.Empty), reason, "no billing service here: the purchase was not paid"));
			return;
		}
		purchases[id] = GetPurchaseCount(item) + 1;
		// The receipt is a made-up string built from the id and the running count, such as
		// test-receipt-gems-2 for a second purchase of gems, not one from a store.
		Raise(onPurchaseCompleteEvent, new PurchaseEvent(item, "test-receipt-" + id + "-" + purchases[id]));
	}

	// Handlers of objects destroyed since they subscribed (e.g. by Frame.Reset between tests) are left out.
	static void Raise<T>(Action<T> handlers, T arg)
	{
		if (handlers == null)
			return;
		foreach (Action<T> h in handlers.GetInvocationList())
			if (!(h.Target is UnityEngine.Object) || (UnityEngine.Object)h.Target)
				h(arg);
	}
}

namespace Unibill
{
	public enum PurchaseFailureReason { PAYMENT_DECLINED, ITEM_UNAVAILABLE }

	public class PurchaseEvent
	{
		public PurchasableItem PurchasedItem { get; private set; }
		public string Receipt { get; private set; }

		public PurchaseEvent(PurchasableItem item, string receipt)
		{
			PurchasedItem = item;
			Receipt = receipt;
		}
	}

	public class PurchaseFailedEvent
	{
		public PurchasableItem PurchasedItem { get; private set; }
		public PurchaseFailureReason Reason { get; private set; }
		public string Message { get; private set; }

		public PurchaseFailedEvent(PurchasableItem item, PurchaseFailureReason reason, string message)
		{
			PurchasedItem = item;
			Reason = reason;
			Message = message;
		}
	}
}
