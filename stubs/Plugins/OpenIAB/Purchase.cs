// Stand-in for the OpenIAB SDK's Purchase and Inventory: a purchase the store made (its receipt, OriginalJson),
// and the purchases owned.
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace OnePF
{
	public class Purchase
	{
		public string Sku { get; private set; }
		public string DeveloperPayload { get; private set; }
		public string OriginalJson { get; private set; }
		public string Signature { get; private set; }

		internal Purchase(string sku, string developerPayload, string originalJson, string signature)
		{
			Sku = sku;
			DeveloperPayload = developerPayload;
			OriginalJson = originalJson;
			Signature = signature;
		}

		public string Serialize()
		{
			return new JsonObject
			{
				["sku"] = Sku,
				["developerPayload"] = DeveloperPayload,
				["originalJson"] = OriginalJson,
				["signature"] = Signature,
			}.ToJsonString();
		}
	}

	public class Inventory
	{
		readonly List<Purchase> m_Purchases;

		internal Inventory(List<Purchase> purchases)
		{
			m_Purchases = purchases;
		}

		public List<Purchase> GetAllPurchases()
		{
			return new List<Purchase>(m_Purchases);
		}
	}
}
