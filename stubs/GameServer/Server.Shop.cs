// Stand-in for the game's server, its shop part: the shop's lists, buying with the account's currencies, new stock,
// store purchases (checked against the payment code and the receipt), gacha draws and material trades. Its data:
// shop.json (each category's rows as the client gets them, the account-limited products bought, the payment codes
// given out), shop_products.json (prices and goods, what a new stock holds, renew costs), gacha.json ("products",
// the gacha table) and trades.json.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
	public partial class Server
	{
		// The account cannot pay the price.
		const int RCODE_NOT_ENOUGH = 2000;
		const int RCODE_SOLD_OUT = 2001;
		const int RCODE_NOT_ENOUGH_MATERIAL = 2002;
		// A store purchase that does not check out (and any purchase without the store).
		const int RCODE_BILLING_REFUSED = 2100;
		// A limited product bought already, or a monthly card still running.
		const int RCODE_CANNOT_BUY = 2101;

		// The account key of each currency a price names.
		static readonly Dictionary<string, string> s_currencies = new Dictionary<string, string>
		{
			["Gold"] = "gold",
			["FriendPoint"] = "friend_point",
			["ElitePoint"] = "elite_point",
		};

		partial void AddShopHandlers()
		{
			m_requests["ShopList"] = ShopList;
			m_requests["ShopRenew"] = ShopRenew;
			m_requests["ShopBuy"] = ShopBuy;
			m_requests["BillingCheck"] = BillingCheck;
			m_requests["BillingPayload"] = BillingPayload;
			m_requests["Billing"] = Billing;
			m_requests["BillingTest"] = BillingTest;
			m_requests["ShopGacha"] = ShopGacha;
			m_requests["ItemExchange"] = ItemExchange;
		}

		static JsonObject FindById(JsonNode array, string key, string id)
		{
			foreach (JsonNode node in array?.AsArray() ?? new JsonArray())
			{
				if ((string)node[key] == id)
				{
					return node.AsObject();
				}
			}
			return null;
		}

		// The category asked for, as [{category_id, list, next_renew_time, next_renew_step}].
		(int rcode, JsonNode data) ShopList(JsonObject body)
		{
			JsonObject category = FindById(Load("shop.json")["categories"], "category_id", (string)body["category_id"]);
			if (category == null)
			{
				return (404, null);
			}
			return (0, new JsonArray(category.DeepClone()));
		}

		// Crystals held: the free ones, then the paid ones, are spent.
		static int Crystal(JsonObject account)
		{
			return ((int?)account["free_crystal"] ?? 0) + ((int?)account["cash_crystal"] ?? 0);
		}

		// Takes the price from the account; false, and nothing taken, when it holds too little.
		static bool Pay(JsonObject account, string currency, int price)
		{
			if (currency == "Crystal")
			{
				if (Crystal(account) < price)
				{
					return false;
				}
				int free = Math.Min((int?)account["free_crystal"] ?? 0, price);
				account["free_crystal"] = ((int?)account["free_crystal"] ?? 0) - free;
				account["cash_crystal"] = ((int?)account["cash_crystal"] ?? 0) - (price - free);
				return true;
			}
			string key = s_currencies[currency];
			if (((int?)account[key] ?? 0) < price)
			{
				return false;
			}
			account[key] = (int)account[key] - price;
			return true;
		}

		// Gives the goods ([{Type, Id, Amount, (Quality)}]): currencies to the account, the rest to the inventory;
		// the entries of what went to the inventory join items.
		void Give(JsonNode goods, string quality, JsonObject account, JsonArray inventory, JsonObject hero, JsonArray items)
		{
			foreach (JsonNode one in goods?.AsArray() ?? new JsonArray())
			{
				string type = (string)one["Type"];
				int amount = (int?)one["Amount"] ?? 1;
				if (type == "Crystal")
				{
					AddTo(account, "cash_crystal", amount);
				}
				else if (s_currencies.TryGetValue(type, out string key))
				{
					AddTo(account, key, amount);
				}
				else
				{
					items.Add(AddItem(inventory, hero, (string)one["Id"], type, amount, quality ?? (string)one["Quality"]));
				}
			}
		}

		// A row of a shop: its price (the product's price in the shop's currency, times the quality's ratio) is
		// taken, its goods given, and an item shop's row has one fewer left.
		(int rcode, JsonNode data) ShopBuy(JsonObject body)
		{
			string storeType = (string)body["store_type"] ?? "";
			string productId = (string)body["product_id"] ?? "";
			int productIdx = (int?)body["product_idx"] ?? 0;
			JsonObject shop = Load("shop.json").AsObject();
			JsonNode master = Load("shop_products.json");
			JsonObject category = FindById(shop["categories"], "category_id", storeType);
			JsonObject product = FindById(master["products"], "Id", productId);
			if (category == null || product == null)
			{
				return (404, null);
			}
			JsonObject row = null;
			foreach (JsonNode node in category["list"].AsArray())
			{
				if ((string)node["product_id"] == productId && (storeType == "Gold" || (int?)node["product_idx"] == productIdx))
				{
					row = node.AsObject();
				}
			}
			if (row == null)
			{
				return (404, null);
			}
			bool isStock = row.ContainsKey("quantity");
			if (isStock && (int)row["quantity"] <= 0)
			{
				return (RCODE_SOLD_OUT, null);
			}

			string currency = storeType == "FriendShop" ? "FriendPoint" : storeType == "EliteShop" ? "ElitePoint" : "Crystal";
			JsonObject price = FindById(product["Prices"], "Type", currency);
			if (price == null)
			{
				return (404, null);
			}
			string quality = (string)row["quality"] ?? "";
			float ratio = (float?)master["quality_prices"]?[quality] ?? 1f;
			JsonObject account = Load("account.json").AsObject();
			if (!Pay(account, currency, (int)(ratio * (int)price["Price"])))
			{
				return (RCODE_NOT_ENOUGH, null);
			}

			JsonArray inventory = Load("inventory.json").AsArray();
			JsonObject hero = Load("character.json").AsObject();
			JsonArray items = new JsonArray();
			Give(product["Items"], quality.Length > 0 ? quality : null, account, inventory, hero, items);
			if (isStock)
			{
				row["quantity"] = (int)row["quantity"] - 1;
			}
			Save("shop.json", shop);
			Save("account.json", account);
			Save("inventory.json", inventory);
			Save("character.json", hero);
			return (0, new JsonObject { ["account"] = account.DeepClone(), ["items"] = items, ["quantity"] = (int?)row["quantity"] ?? 0 });
		}

		// An item shop's new stock (the rows of shop_products.json "stocks"), paid in crystals at the cost of its
		// renew step (the last step's beyond the table); the next one costs the next step's.
		(int rcode, JsonNode data) ShopRenew(JsonObject body)
		{
			string categoryId = (string)body["category_id"] ?? "";
			JsonObject shop = Load("shop.json").AsObject();
			JsonNode master = Load("shop_products.json");
			JsonObject category = FindById(shop["categories"], "category_id", categoryId);
			if (category == null || !(master["stocks"]?[categoryId] is JsonArray stock))
			{
				return (404, null);
			}
			int step = (int?)category["next_renew_step"] ?? 1;
			JsonArray costs = master["renew_costs"].AsArray();
			JsonObject cost = null;
			foreach (JsonNode node in costs)
			{
				if ((int)node["Step"] == step)
				{
					cost = node.AsObject();
				}
			}
			cost ??= costs[costs.Count - 1].AsObject();
			JsonObject account = Load("account.json").AsObject();
			if (!Pay(account, "Crystal", (int)cost["Cost"]))
			{
				return (RCODE_NOT_ENOUGH, null);
			}
			category["list"] = stock.DeepClone();
			category["next_renew_step"] = step + 1;
			Save("shop.json", shop);
			Save("account.json", account);
			JsonObject products = new JsonObject
			{
				["list"] = category["list"].DeepClone(),
				["next_renew_time"] = category["next_renew_time"]?.DeepClone(),
				["next_renew_step"] = step + 1,
			};
			return (0, new JsonObject { ["account"] = account.DeepClone(), ["products"] = products });
		}

		// ---- Store purchases ----

		// Whether the cash product may be bought now: an account-limited one only once, the monthly card while
		// none runs.
		(int rcode, JsonNode data) BillingCheck(JsonObject body)
		{
			string cashId = (string)body["cash_id"] ?? "";
			JsonObject product = FindById(Load("shop_products.json")["cash_products"], "Id", cashId);
			if (product == null)
			{
				return (404, null);
			}
			JsonNode account = Load("account.json");
			bool bought = UsnList(Load("shop.json")["bought"]).Contains(cashId);
			if (((string)product["LimitedSale"] == "Account" && bought) || ((string)product["Type"] == "MonthlyCard" && (bool?)account["month_card"]?["is_apply"] == true))
			{
				return (RCODE_CANNOT_BUY, null);
			}
			return (0, new JsonObject());
		}

		// A new payment code, which the store's receipt of the next purchase must carry.
		(int rcode, JsonNode data) BillingPayload(JsonObject body)
		{
			JsonObject shop = Load("shop.json").AsObject();
			if (!(shop["payloads"] is JsonArray payloads))
			{
				payloads = new JsonArray();
				shop["payloads"] = payloads;
			}
			string code = Guid.NewGuid().ToString("N");
			payloads.Add(code);
			Save("shop.json", shop);
			return (0, new JsonObject { ["payment_code"] = code });
		}

		// The store's receipt of a purchase: it must name the product's store SKU and a payment code given out and
		// not used, as the payload sent. Then the code is used up, the goods given, the payment counted in the
		// month's total, a monthly card starts and an account-limited product is marked bought. Anything else is
		// refused and nothing given.
		(int rcode, JsonNode data) Billing(JsonObject body)
		{
			string cashId = (string)body["cash_id"] ?? "";
			string payload = (string)body["payload"] ?? "";
			JsonObject product = FindById(Load("shop_products.json")["cash_products"], "Id", cashId);
			JsonObject shop = Load("shop.json").AsObject();
			List<string> payloads = UsnList(shop["payloads"]);
			JsonNode receipt;
			try
			{
				receipt = JsonNode.Parse((string)body["receipt"] ?? "");
			}
			catch (System.Text.Json.JsonException)
			{
				receipt = null;
			}
			if (product == null || !payloads.Contains(payload) || receipt == null
				|| (string)receipt["productId"] != (string)product["GStoreCode"] || (string)receipt["developerPayload"] != payload)
			{
				return (RCODE_BILLING_REFUSED, null);
			}

			payloads.Remove(payload);
			shop["payloads"] = new JsonArray(payloads.ConvertAll(p => (JsonNode)p).ToArray());
			if ((string)product["LimitedSale"] == "Account")
			{
				if (!(shop["bought"] is JsonArray bought))
				{
					bought = new JsonArray();
					shop["bought"] = bought;
				}
				bought.Add(cashId);
			}
			JsonObject account = Load("account.json").AsObject();
			JsonArray inventory = Load("inventory.json").AsArray();
			JsonObject hero = Load("character.json").AsObject();
			JsonArray items = new JsonArray();
			Give(product["Items"], null, account, inventory, hero, items);
			if (!(account["monthly_reset"] is JsonObject monthly))
			{
				monthly = new JsonObject();
				account["monthly_reset"] = monthly;
			}
			AddTo(monthly, "accrue_cash", (int?)product["Price"] ?? 0);
			if ((string)product["Type"] == "MonthlyCard")
			{
				account["month_card"] = new JsonObject { ["is_apply"] = true, ["daily_count"] = (int?)product["Days"] ?? 30 };
			}
			Save("shop.json", shop);
			Save("account.json", account);
			Save("inventory.json", inventory);
			Save("character.json", hero);
			return (0, new JsonObject { ["is_send_mail"] = false, ["items"] = items, ["account"] = account.DeepClone() });
		}

		// A purchase without the store is never granted.
		(int rcode, JsonNode data) BillingTest(JsonObject body)
		{
			return (RCODE_BILLING_REFUSED, null);
		}

		// ---- Gacha: gacha.json "products" is the gacha table (GachaProductInfo rows) ----

		// An entry of weighted ([{key, Probability}]), picked by the weights.
		static JsonNode PickWeighted(JsonNode weighted)
		{
			JsonArray list = weighted?.AsArray() ?? new JsonArray();
			int total = 0;
			foreach (JsonNode node in list)
			{
				total += (int?)node["Probability"] ?? 0;
			}
			int pick = Random.Shared.Next(Math.Max(total, 1));
			foreach (JsonNode node in list)
			{
				pick -= (int?)node["Probability"] ?? 0;
				if (pick < 0)
				{
					return node;
				}
			}
			return null;
		}

		// Count draws of the product: each a grade by GradeProbabilitys, an item of that grade by its items'
		// probabilities, and for equipment a quality by QualityProbabilitys. What is drawn is added; the reply
		// lists it ({list}, and {show_gachas} for allies).
		JsonObject Draw(JsonObject product, JsonArray inventory, JsonObject hero)
		{
			string type = (string)product["ItemType"];
			JsonArray list = new JsonArray();
			JsonArray shown = new JsonArray();
			for (int i = 0; i < ((int?)product["Count"] ?? 1); i++)
			{
				int grade = (int)PickWeighted(product["GradeProbabilitys"])["Grade"];
				JsonObject byGrade = null;
				foreach (JsonNode node in product["Grades"].AsArray())
				{
					if ((int)node["Grade"] == grade)
					{
						byGrade = node.AsObject();
					}
				}
				string itemId = (string)PickWeighted(byGrade["Items"])["ItemId"];
				string quality = type == "Ally" ? "" : (string)PickWeighted(product["QualityProbabilitys"])?["Quality"] ?? "Normal";
				list.Add(AddItem(inventory, hero, itemId, type, 1, quality));
				shown.Add(new JsonObject { ["id"] = itemId });
			}
			JsonObject reply = new JsonObject { ["list"] = list };
			if (type == "Ally")
			{
				reply["show_gachas"] = shown;
			}
			return reply;
		}

		// A draw of the gacha's product, paid in its CostType: {account, list, show_gachas}.
		(int rcode, JsonNode data) ShopGacha(JsonObject body)
		{
			JsonObject product = FindGachaProduct((string)body["gacha_id"], (string)body["product_id"]);
			if (product == null)
			{
				return (404, null);
			}
			JsonObject account = Load("account.json").AsObject();
			if (!Pay(account, (string)product["CostType"], (int?)product["Cost"] ?? 0))
			{
				return (RCODE_NOT_ENOUGH, null);
			}
			JsonArray inventory = Load("inventory.json").AsArray();
			JsonObject hero = Load("character.json").AsObject();
			JsonObject reply = Draw(product, inventory, hero);
			reply["account"] = account.DeepClone();
			Save("account.json", account);
			Save("inventory.json", inventory);
			Save("character.json", hero);
			return (0, reply);
		}

		JsonObject FindGachaProduct(string gachaId, string productId)
		{
			foreach (JsonNode node in Load("gacha.json")["products"]?.AsArray() ?? new JsonArray())
			{
				if ((string)node["GachaId"] == gachaId && (string)node["Id"] == productId)
				{
					return node.AsObject();
				}
			}
			return null;
		}

		// ---- Trades: trades.json holds each trade's materials given and the material taken ----

		// The materials given leave the bag (delete_items) and one of the material taken joins it (items).
		(int rcode, JsonNode data) ItemExchange(JsonObject body)
		{
			JsonObject trade = FindById(Load("trades.json"), "Id", (string)body["trade_id"]);
			if (trade == null)
			{
				return (404, null);
			}
			JsonArray cost = new JsonArray();
			foreach (JsonNode give in trade["GiveMaterials"].AsArray())
			{
				cost.Add(new JsonObject { ["id"] = give["Id"].DeepClone(), ["amount"] = give["Amount"].DeepClone() });
			}
			JsonArray inventory = Load("inventory.json").AsArray();
			JsonArray deleted = TakeCost(inventory, cost);
			if (deleted == null)
			{
				return (RCODE_NOT_ENOUGH_MATERIAL, null);
			}
			JsonObject taken = AddItem(inventory, null, (string)trade["TakeItemId"], "Material", 1, "");
			Save("inventory.json", inventory);
			return (0, new JsonObject { ["delete_items"] = deleted, ["items"] = new JsonArray(taken) });
		}
	}
}
