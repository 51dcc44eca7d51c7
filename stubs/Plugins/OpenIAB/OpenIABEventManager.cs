// Stand-in for the OpenIAB SDK's OpenIABEventManager: the static events by which the store answers (see OpenIAB.cs).
using System;
using OnePF;

public class OpenIABEventManager
{
	public static event Action billingSupportedEvent;
	/// <summary>
	/// No member here raises this event or queryInventoryFailedEvent, so unlike the OpenIAB SDK
	/// neither ever fires in this stub.
	/// </summary>
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<Inventory> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<Purchase> purchaseSucceededEvent;
	public static event Action<int, string> purchaseFailedEvent;
	public static event Action<Purchase> consumePurchaseSucceededEvent;
	public static event Action<string> consumePurchaseFailedEvent;

	internal static void OnBillingSupported()
	{
		if (billingSupportedEvent != null)
			billingSupportedEvent();
	}

	internal static void OnQueryInventorySucceeded(Inventory inventory)
	{
		if (queryInventorySucceededEvent != null)
			queryInventorySucceededEvent(inventory);
	}

	internal static void OnPurchaseSucceeded(Purchase purchase)
	{
		if (purchaseSucceededEvent != null)
			purchaseSucceededEvent(purchase);
	}

	internal static void OnPurchaseFailed(int error, string message)
	{
		if (purchaseFailedEvent != null)
			purchaseFailedEvent(error, message);
	}

	internal static void OnConsumePurchaseSucceeded(Purchase purchase)
	{
		if (consumePurchaseSucceededEvent != null)
			consumePurchaseSucceededEvent(purchase);
	}

	internal static void OnConsumePurchaseFailed(string message)
	{
		if (consumePurchaseFailedEvent != null)
			consumePurchaseFailedEvent(message);
	}
}
