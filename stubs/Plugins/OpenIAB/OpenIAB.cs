// Stand-in for the OpenIAB SDK's OpenIAB: the device's store. There is no store account here, so a purchase is
// cancelled (purchaseFailedEvent) and nothing is paid. ArmPaidPurchase, which the SDK does not have, is for a
// test's own call only: the next purchase of that SKU is paid, and stays in the inventory until consumed.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace OnePF
{
	public static class OpenIAB
	{
		// The store's answer when its user backs out of the payment.
		public const int USER_CANCELLED = -1005;

		// App SKU -> the store's SKU, per store.
		static readonly Dictionary<string, string> ms_StoreSkus = new Dictionary<string, string>();
		static readonly List<Purchase> ms_Owned = new List<Purchase>();
		static readonly HashSet<string> ms_PaidSkus = new HashSet<string>();

		public static void mapSku(string sku, string storeName, string storeSku)
		{
			ms_StoreSkus[storeName + "/" + sku] = storeSku;
		}

		// The store is there, so billing is supported.
		public static void init(Options options)
		{
			OpenIABEventManager.OnBillingSupported();
		}

		// What was paid and not consumed yet.
		public static void queryInventory()
		{
			OpenIABEventManager.OnQueryInventorySucceeded(new Inventory(new List<Purchase>(ms_Owned)));
		}

		public static void purchaseProduct(string sku, string developerPayload)
		{
			if (!ms_PaidSkus.Remove(sku))
			{
				OpenIABEventManager.OnPurchaseFailed(USER_CANCELLED, "User cancelled");
				return;
			}

			string storeSku;
			if (!ms_StoreSkus.TryGetValue(OpenIAB_Android.STORE_GOOGLE + "/" + sku, out storeSku))
				storeSku = sku;
			JsonObject receipt = new JsonObject
			{
				["orderId"] = Guid.NewGuid().ToString("N"),
				["productId"] = storeSku,
				["purchaseTime"] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
				["purchaseState"] = 0,
				["developerPayload"] = developerPayload,
				["purchaseToken"] = Guid.NewGuid().ToString("N"),
			};
			Purchase purchase = new Purchase(sku, developerPayload, receipt.ToJsonString(), string.Empty);
			ms_Owned.Add(purchase);
			OpenIABEventManager.OnPurchaseSucceeded(purchase);
		}

		public static void consumeProduct(Purchase purchase)
		{
			if (ms_Owned.Remove(purchase))
				OpenIABEventManager.OnConsumePurchaseSucceeded(purchase);
			else
				OpenIABEventManager.OnConsumePurchaseFailed("Item not owned");
		}

		// For a test's own call only (not in the SDK): the next purchase of sku is paid.
		public static void ArmPaidPurchase(string sku)
		{
			ms_PaidSkus.Add(sku);
		}
	}

	public static class OpenIAB_Android
	{
		public const string STORE_GOOGLE = "com.google.play";
	}
}
