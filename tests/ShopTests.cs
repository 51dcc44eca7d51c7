/*
 * Tests of the shop screens run against the local game server. They cover the tab lists and their
 * renewal timing, purchases with each currency, refusals, renewals and prices, packages and
 * billing, and the recommend, exchange, costume, gacha and crystal top-up screens. InShop wraps
 * each test in a fresh scene, the tables, a running server and a player signed in from the
 * server's own files, and clears the static purchase and player state afterwards. Tests that edit
 * the account or inventory on the server call SignIn again so the client matches. Results are
 * checked both in the server's files (ServerInt, Held) and in client statics; Box waits for the
 * message box that confirms or refuses a step.
 */
using static TestServer;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using fastJSON;
using UnityEngine;
using Xunit;

public class ShopTests
{
	// The signed-in player as the server holds it: the account, the bag, a hero in an empty party.
	static void SignIn()
	{
		// Rebuilds all client state from the server's current account and inventory files, with
		// the hero in an empty party of index 1.
		PlayerHeros.Player = ActorManager.CreateHero<CHero>("Man");
		PlayerHeros.Player.Status.NAME = "Hero";
		PlayerHeros.Account = new AccountInfo();
		PlayerHeros.Account.SetData(JSON.Parse(ServerData("account.json").ToJsonString()), true);
		PlayerHeros.partyGroup = new PartyGroup { Index = 1 };
		PlayerInventory.Clear();
		PlayerInventory.AddItems(JSON.Parse(ServerData("inventory.json").ToJsonString()));
	}

	static void SignOut()
	{
		// Clears the inventory and ally lists as well, since these statics would otherwise carry
		// one test's bag into the next.
		PlayerInventory.Clear();
		PlayerAllyCharacterList.Clear();
		PlayerHeros.Player = null;
		PlayerHeros.Account = null;
		PlayerHeros.partyGroup = null;
	}

	// A test of the shop: a new scene, the tables, the server and the signed-in player.
	static void InShop(Action test)
	{
		Engine.NewScene();
		LoadTables();
		GameServer.Server server = StartServer();
		try
		{
			SignIn();
			test();
		}
		finally
		{
			// ShopProductCard.current is static and holds the purchase in progress; clearing it
			// keeps a purchase a failed test left open from blocking the next test's taps.
			ShopProductCard.current = null;
			SignOut();
			server.Stop();
		}
	}

	/// <summary>
	/// Same as the screen tests' helper: the T component of each active list item, in list order.
	/// </summary>
	static List<T> Rows<T>(CUIListView view) where T : Component
	{
		var rows = new List<T>();
		foreach (CListViewItem item in view.GetList())
		{
			if (item.m_GameObject.activeSelf)
				rows.Add(UI_Utill.GetComponentRecursively<T>(item.m_GameObject));
		}
		return rows;
	}

	static void Click(Component c)
	{
		// Sends OnClick to the component's GameObject, as a tap on that button would.
		c.SendMessage("OnClick");
	}

	// Opens the shop as the lobby's shop button does, then the tab's button, and waits for the list's rows.
	static PopShop OpenShop(string tab, Func<PopShop, CUIListView> list)
	{
		// A null tab keeps the tab the shop opens on, the packages; other tabs are found by name
		// under m_tabs.
		PopShop pop = PopShop.Pop(null);
		if (tab != null)
			Click(pop.transform.Find("m_tabs/" + tab));
		// Each tab has its own list view, so the caller passes the one to wait for; the wait ends
		// once any of its items is active.
		RunUntil(() => list(pop).GetList().Any(item => item.m_GameObject.activeSelf));
		return pop;
	}

	// Waits for the message box saying text.
	static PopTitleMsgBox Box(string text)
	{
		PopTitleMsgBox box = null;
		// The assignment inside the condition keeps the box that was found, and the wait goes on
		// while a box with other text is up, so a box left from an earlier step does not satisfy
		// it.
		RunUntil(() => (box = UnityEngine.Object.FindObjectOfType<PopTitleMsgBox>()) != null && box._msg.text == text);
		return box;
	}

	static void CloseAll<T>() where T : Component
	{
		UI_Utill.Destroy<T>(false);
		// Lets the destruction finish before the test goes on.
		Engine.Run(0.05f);
	}

	static int ServerInt(string file, string key)
	{
		// A missing key counts as 0.
		return (int?)ServerData(file)[key] ?? 0;
	}

	static int Held(string id)
	{
		// Sums the count of all entries with that id, so split stacks count together.
		return ServerData("inventory.json").AsArray().Where(i => (string)i["id"] == id).Sum(i => (int?)i["count"] ?? 0);
	}

	// ---- The lists ----

	[Fact]
	public void EachTabListsItsCategorySortedWithPricesByQualityAndTheItemShopsNextRenewal()
	{
		InShop(() =>
		{
			// The shop opens on the packages, by OrderId.
			PopShop pop = OpenShop(null, p => p.m_packageList.m_ListView);
			Assert.Equal("Package", pop.m_lblTab.text);
			var packages = Rows<ShopProductCardPackage>(pop.m_packageList.m_ListView);
			Assert.Equal(new[] { "Monthly Card", "Starter Pack", "Growth Pack" }, packages.Select(c => c.m_lblTitle.text));
			// The Starter Pack's limit label and its price of 480 come from its product row.
			Assert.Equal("アカウントにつき1回", packages[1].m_lblLimit.text);
			Assert.Equal("480", packages[1].m_lblPrice.text);
			Assert.False(pop.m_goldList.gameObject.activeSelf);

			// Gold by price: the server lists 5,000 first.
			Click(pop.transform.Find("m_tabs/Gold"));
			RunUntil(() => Rows<ShopProductCardGold>(pop.m_goldList.m_ListView).Count == 2);
			Assert.Equal(new[] { "1,000 Gold", "5,000 Gold" }, Rows<ShopProductCardGold>(pop.m_goldList.m_ListView).Select(c => c.m_lblTitle.text));
			Assert.False(pop.m_packageList.gameObject.activeSelf);

			// The item shop at each row's quality: 50 crystals, x1.5 Regular, x2 Premium.
			Click(pop.transform.Find("m_tabs/ItemShop"));
			RunUntil(() => Rows<ShopProductCardETC>(pop.m_etcList.m_ListView).Count == 3);
			var items = Rows<ShopProductCardETC>(pop.m_etcList.m_ListView);
			// The first row costs 20; the other two are the same 50-crystal product at Regular and
			// Premium, 50 × 1.5 = 75 and 50 × 2 = 100.
			Assert.Equal(new[] { "20", "75", "100" }, items.Select(c => c.m_lblPrice.text));
			Assert.Equal("Crystal", items[1].m_sprPrice.spriteName);
			Assert.Equal("icon_frame_magic", items[1].m_iconDummy.GetComponentInChildren<EquipIcon>().m_FrameSprite.spriteName);
			Assert.Equal("次回更新 12:00", pop.m_etcList.m_lblRemainSec.text);
			Assert.Equal("ItemShop", pop.m_lblTab.text);
		});
	}

	[Fact]
	public void ATabShowsItsListFromWhatItHasUntilARenewalHourPassedSinceTheFetchSaved()
	{
		InShop(() =>
		{
			PopShop pop = OpenShop("ItemShop", p => p.m_etcList.m_ListView);
			// The fetch stored its time in PlayerPrefs, and it must be less than a minute old.
			DateTime saved = DateTime.Parse(PlayerPrefs.GetString("shop_renewal_checkTime", ""));
			Assert.True((DateTime.Now - saved).TotalMinutes < 1);

			// What the server lists now is not asked for while no renewal hour passed.
			EditServerData("shop.json", s => s["categories"][3]["list"].AsArray().RemoveAt(0));
			Click(pop.transform.Find("m_tabs/Gold"));
			Click(pop.transform.Find("m_tabs/ItemShop"));
			Engine.Run(0.5f);
			Assert.Equal(3, pop.m_etcList.OnGetItemCount());

			// A fetch saved yesterday: the item shop's 0:00 has passed since, so it is fetched again.
			PlayerPrefs.SetString("shop_renewal_checkTime", DateTime.Now.AddDays(-1).ToString("s"));
			LoadTables();
			Click(pop.transform.Find("m_tabs/ItemShop"));
			// The refetch returns the server's shortened list, so the count drops from 3 to 2.
			RunUntil(() => pop.m_etcList.OnGetItemCount() == 2);
		});
	}

	// ---- Buying ----

	[Fact]
	public void GoldAndAnItemShopRowAreBoughtWithCrystalsAndTheRowKeepsWhatIsLeft()
	{
		InShop(() =>
		{
			int crystals = ServerInt("account.json", "free_crystal");
			PopShop pop = OpenShop("Gold", p => p.m_goldList.m_ListView);
			// After sorting by price, row 0 is the 1,000 Gold pack, which brings the account's
			// gold from 1000 to 2000 for 10 crystals.
			Click(Rows<ShopProductCardGold>(pop.m_goldList.m_ListView)[0]);
			Open<PopItemGetList>();
			Assert.Equal(2000, ServerInt("account.json", "gold"));
			Assert.Equal(2000, PlayerHeros.Gold);
			Assert.Equal("Gold x1000", UnityEngine.Object.FindObjectOfType<PopItemGetList>().m_gridItem.transform.GetChild(0).GetComponent<UILabel>().text);
			CloseAll<PopItemGetList>();

			Click(pop.transform.Find("m_tabs/ItemShop"));
			RunUntil(() => Rows<ShopProductCardETC>(pop.m_etcList.m_ListView).Count == 3);
			ShopProductCardETC hoes = Rows<ShopProductCardETC>(pop.m_etcList.m_ListView)[0];
			Click(hoes.m_btnBUY);
			Click(Box("この商品を購入しますか？")._btnOk);
			Open<PopItemGetList>();
			// 10 crystals for the gold and 20 for the hoes.
			Assert.Equal(crystals - 10 - 20, ServerInt("account.json", "free_crystal"));
			Assert.Equal(10, Held("hoe"));
			Assert.Equal(10, PlayerInventory.GetMaterialCount("hoe"));
			// The row's remaining stock after the buy.
			Assert.Equal("×1", hoes.m_lblRemainCount.text);
			// A finished purchase releases the static current card.
			Assert.Null(ShopProductCard.current);
		});
	}

	[Fact]
	public void FriendAndEliteShopsTakeTheirPoints()
	{
		InShop(() =>
		{
			// The points are written on the server, and SignIn runs again so the client shows them
			// too.
			EditServerData("account.json", a => { a["friend_point"] = 150; a["elite_point"] = 60; });
			SignIn();
			PopShop pop = OpenShop("FriendShop", p => p.m_friendList.m_ListView);
			Click(Rows<ShopProductCardFriend>(pop.m_friendList.m_ListView)[1]);
			Click(Box("この商品を購入しますか？")._btnOk);
			Open<PopItemGetList>();
			// 150 − 50 = 100 friend points, the price of row 1.
			Assert.Equal(50, ServerInt("account.json", "friend_point"));
			Assert.Single(ServerData("inventory.json").AsArray(), i => (string)i["id"] == "weapon_bow_01");
			CloseAll<PopItemGetList>();

			Click(pop.transform.Find("m_tabs/EliteShop"));
			RunUntil(() => Rows<ShopProductCardElitePoint>(pop.m_eliteList.m_ListView).Count == 2);
			// The Regular amulet: 50 points x1.5.
			ShopProductCardElitePoint amulet = Rows<ShopProductCardElitePoint>(pop.m_eliteList.m_ListView)[0];
			Assert.Equal("75", amulet.m_lblPrice.text);
			Assert.Equal("ElitePoint", amulet.m_sprPrice.spriteName);
			Click(Rows<ShopProductCardElitePoint>(pop.m_eliteList.m_ListView)[1]);
			Click(Box("この商品を購入しますか？")._btnOk);
			// The client balance arrives asynchronously, so it is awaited before the server's file
			// is read; 60 − 40 = 20 points paid.
			RunUntil(() => PlayerHeros.ElitePoint == 40);
			Assert.Equal(40, ServerInt("account.json", "elite_point"));
			Assert.Equal(5, Held("soulstone_ally_001"));
		});
	}

	[Fact]
	public void ASoldOutRowOrAFullStackIsRefusedBeforeAskingAndTheNextTapIsTaken()
	{
		InShop(() =>
		{
			// Ten hoes is the stack's limit; five more do not fit.
			EditServerData("inventory.json", inv => inv[0]["count"] = 10);
			SignIn();
			// Row 2 of the item shop is made sold out on the server before the list is fetched.
			EditServerData("shop.json", s => s["categories"][3]["list"][2]["quantity"] = 0);
			PopShop pop = OpenShop("ItemShop", p => p.m_etcList.m_ListView);
			// The full-stack refusal comes before any confirmation box, and afterwards no purchase
			// is left in progress.
			Click(Rows<ShopProductCardETC>(pop.m_etcList.m_ListView)[0]);
			Click(Box("これ以上所持できません。")._btnOk);
			Assert.Null(ShopProductCard.current);
			Click(Rows<ShopProductCardETC>(pop.m_etcList.m_ListView)[2]);
			Click(Box("売り切れです。")._btnOk);
			Engine.Run(0.05f);
			Assert.Null(ShopProductCard.current);

			// Cancel also ends the purchase; then the row is bought, and is sold out in turn.
			ShopProductCardETC sword = Rows<ShopProductCardETC>(pop.m_etcList.m_ListView)[1];
			Click(sword);
			Click(Box("この商品を購入しますか？")._btnCancel);
			Engine.Run(0.05f);
			Click(sword);
			Click(Box("この商品を購入しますか？")._btnOk);
			// Both the released card and the server's zero quantity are awaited, since they arrive
			// in the same reply.
			RunUntil(() => ShopProductCard.current == null && (int)ServerData("shop.json")["categories"][3]["list"][1]["quantity"] == 0);
			CloseAll<PopItemGetList>();
			Click(sword);
			// Box is used here only as a wait: the sold-out message must appear for the bought-out
			// row.
			Box("売り切れです。");
		});
	}

	[Fact]
	public void ABuyWithTooFewCrystalsIsRefusedByTheServerAndChangesNothing()
	{
		InShop(() =>
		{
			// 99 is one short of the Premium row's price of 100, so the client lets the buy
			// through to the server, which refuses it.
			EditServerData("account.json", a => a["free_crystal"] = 99);
			SignIn();
			PopShop pop = OpenShop("ItemShop", p => p.m_etcList.m_ListView);
			Click(Rows<ShopProductCardETC>(pop.m_etcList.m_ListView)[2]);
			Click(Box("この商品を購入しますか？")._btnOk);
			Box("通貨が足りません。");
			Assert.Equal(99, ServerInt("account.json", "free_crystal"));
			// The server left the row's stock at 1.
			Assert.Equal(1, (int)ServerData("shop.json")["categories"][3]["list"][2]["quantity"]);
			Assert.Null(ShopProductCard.current);
		});
	}

	[Fact]
	public void RenewingAShopPaysItsStepsCostAndRestocks()
	{
		InShop(() =>
		{
			// Category 5 is the elite shop; emptying its first row makes the restock visible.
			EditServerData("shop.json", s => s["categories"][5]["list"][0]["quantity"] = 0);
			PopShop pop = OpenShop("EliteShop", p => p.m_eliteList.m_ListView);
			Click(pop.m_eliteList.transform.Find("m_btnRenew"));
			PopPriceConfirm confirm = Open<PopPriceConfirm>();
			Assert.Equal("エリートショップの商品を更新しますか？", confirm.m_lblMsg.text);
			// The first renewal costs step 1's 10 crystals, so the balance goes from 100 to 90.
			Assert.Equal("10", confirm.m_lblPrice.text);
			Assert.Equal("更新", confirm.m_lblOk.text);
			Click(confirm.m_btnOk);
			RunUntil(() => ServerInt("account.json", "free_crystal") == 90);
			Assert.Equal(2, (int)ServerData("shop.json")["categories"][5]["list"][0]["quantity"]);
			// The server pays first; the client balance follows later and is awaited separately.
			RunUntil(() => PlayerHeros.Crystal == 90);

			// The next renewal costs step 2's.
			Click(pop.m_eliteList.transform.Find("m_btnRenew"));
			confirm = Open<PopPriceConfirm>();
			Assert.Equal("20", confirm.m_lblPrice.text);
		});
	}

	[Fact]
	public void RenewCostsFollowTheStepAndStayAtTheLastBeyondTheTable()
	{
		Engine.NewScene();
		LoadTables();
		// Step 9 is past the table's last step, so it costs the last step's 50.
		Assert.Equal(10, ShopRenewPayData.Get(1).Cost);
		Assert.Equal(20, ShopRenewPayData.Get(2).Cost);
		Assert.Equal(50, ShopRenewPayData.Get(9).Cost);

		// Quality ratios of the shop's prices, truncated; a currency the product has no price in costs 9999999.
		ProductInfo sword = ProductData.GetData("shop_sword");
		// A base of 50 crystals, scaled by quality and truncated: Regular 75, Premium 100, U 150.
		Assert.Equal(50, ProductInfo.GetPrice(sword, "Crystal", Dalsanex.Net.Constants.ItemQualitys.Normal));
		Assert.Equal(75, ProductInfo.GetPrice(sword, "Crystal", Dalsanex.Net.Constants.ItemQualitys.Regular));
		Assert.Equal(100, ProductInfo.GetPrice(sword, "Crystal", Dalsanex.Net.Constants.ItemQualitys.Premium));
		Assert.Equal(150, ProductInfo.GetPrice(sword, "Crystal", Dalsanex.Net.Constants.ItemQualitys.U));
		// A price of 9999999 is returned when the product has no price in that currency.
		Assert.Equal(9999999, ProductInfo.GetPrice(sword, "FriendPoint", Dalsanex.Net.Constants.ItemQualitys.Normal));
	}

	// ---- Packages and billing ----

	[Fact]
	public void APackageBuyGoesThroughTheChecksToAnUnpaidAnswerAndGrantsNothing()
	{
		InShop(() =>
		{
			PlatformService.Instance.Init();
			int cash = ServerInt("account.json", "cash_crystal");
			// The cash and item count are read before the buy, to show afterwards that nothing was
			// granted.
			int items = ServerData("inventory.json").AsArray().Count;
			PopShop pop = OpenShop(null, p => p.m_packageList.m_ListView);
			ShopProductCardPackage starter = Rows<ShopProductCardPackage>(pop.m_packageList.m_ListView)[1];
			Click(starter.m_btnBUY);
			PopPriceConfirmPackage confirm = Open<PopPriceConfirmPackage>();
			Assert.Equal("Starter Pack", confirm.m_lblTitle.text);
			Click(confirm.m_btnOk);

			// No age band saved yet: the age check asks, and the purchase goes to the platform's store, whose unpaid answer
			// a log build logs.
			PopAgeCheck age = Open<PopAgeCheck>();
			Assert.Null(ShopProductCard.current);
			var logged = new List<string>();
			// Collects log messages only while logging is switched on for the click, and the
			// handler is removed right after so later logs are not caught.
			Application.LogCallback log = (condition, stack, type) => logged.Add(condition);
			Application.logMessageReceived += log;
			A2X.SetLog(true);
			Click(age.transform.Find("m_btnOver20"));
			A2X.SetLog(false);
			Application.logMessageReceived -= log;
			Assert.Contains("IAP_Dummy RequestPayment", logged);
			// The age choice is stored on the server as the account's payment option, and the test
			// waits until it is written.
			RunUntil(() => (string)ServerData("account.json")["option"]?["payment"] == "3");
			Assert.Equal(cash, ServerInt("account.json", "cash_crystal"));
			Assert.Equal(items, ServerData("inventory.json").AsArray().Count);
			Assert.Null(UnityEngine.Object.FindObjectOfType<PopItemGetList>());

			// Closing the confirmation ends a purchase too.
			Click(starter);
			confirm = Open<PopPriceConfirmPackage>();
			// Opening the confirmation makes this card the current purchase, and closing it must
			// clear that again.
			Assert.Same(starter, ShopProductCard.current);
			Click(confirm.m_btnCancel);
			Engine.Run(0.05f);
			Assert.Null(ShopProductCard.current);
		});
	}

	[Fact]
	public void ARunningMonthlyCardShowsItsDaysLeftInsteadOfTheBuyButton()
	{
		InShop(() =>
		{
			// A running monthly card with 12 days counted; SignIn runs again so the client reads
			// it.
			EditServerData("account.json", a => a["month_card"] = new JsonObject { ["is_apply"] = true, ["daily_count"] = 12 });
			SignIn();
			PopShop pop = OpenShop(null, p => p.m_packageList.m_ListView);
			ShopProductCardPackage month = Rows<ShopProductCardPackage>(pop.m_packageList.m_ListView)[0];
			Assert.False(month.m_btnBUY.gameObject.activeSelf);
			Assert.True(month.m_lblCantBuy.gameObject.activeSelf);
			// The days-left label is built from daily_count, here 12.
			Assert.Equal("残り12日", month.m_lblCantBuy.text);
			Assert.Equal("月1回", month.m_lblLimit.text);

			Click(month);
			PopPriceConfirmMonthly confirm = Open<PopPriceConfirmMonthly>();
			// The confirmation opens but its OK button is disabled, so the running card cannot be
			// bought again.
			Assert.False(confirm.m_btnOk.isEnabled);
		});
	}

	[Fact]
	public void TheStoreCancelsAndABuyWithoutItIsRefusedUntilATestArmsAPaidPurchaseWhoseReceiptTheServerChecksAndGrantsItsCrystals()
	{
		InShop(() =>
		{
			IAPInterface iap = IAP_OpenIAB.InitInstance();
			iap.Init();
			CashProductInfo pack = CashProductData.GetData("Crystal_60");
			PurchaseResult? result = null;
			// The store is not armed yet, so this payment fails and no cash is credited.
			iap.RequestPayment(pack, r => result = r);
			RunUntil(() => result != null);
			Assert.Equal(PurchaseResult.PurchaseFail, result);
			Assert.Equal(0, ServerInt("account.json", "cash_crystal"));

			// A purchase without the store is refused.
			result = null;
			ShopProductCardPackage.testBuy(pack, r => result = r);
			RunUntil(() => result != null);
			Assert.Equal(PurchaseResult.PurchaseFail, result);

			// Armed by this test, the store pays; the server checks the receipt and grants the crystals.
			int told = 0;
			// Records the value the static CrystalModifier event reports; it is removed in finally
			// so a failed wait does not leave it subscribed.
			Action<int> onCrystal = c => told = c;
			PlayerHeros.CrystalModifier += onCrystal;
			try
			{
				// Arms the store so that the next payment for Crystal_60 succeeds.
				OnePF.OpenIAB.ArmPaidPurchase("Crystal_60");
				result = null;
				iap.RequestPayment(pack, r => result = r);
				RunUntil(() => result != null);
			}
			finally
			{
				PlayerHeros.CrystalModifier -= onCrystal;
			}
			Assert.Equal(PurchaseResult.PurchaseOK, result);
			Assert.Equal(60, ServerInt("account.json", "cash_crystal"));
			Assert.Equal(120, (int)ServerData("account.json")["monthly_reset"]["accrue_cash"]);
			Assert.Equal(PlayerHeros.Crystal, told);
			// The grant reaches both the server file and the client account.
			Assert.Equal(60, PlayerHeros.Account.cash_crystal);
		});
	}

	// ---- Recommended offers ----

	[Fact]
	public void TheRecommendTabListsOnlyRecommendedPackages()
	{
		InShop(() =>
		{
			PopShop pop = OpenShop(null, p => p.m_packageList.m_ListView);
			Click(pop.transform.Find("m_tabs/Recommend"));
			PopRecommendShop recommend = null;
			// The assignment inside the condition keeps the popup that was found, and the wait
			// also holds until its crystal list has two rows.
			RunUntil(() => (recommend = UnityEngine.Object.FindObjectOfType<PopRecommendShop>()) != null
				&& Rows<ShopProductCardRecommend>(recommend.m_ShopProductListCrystal.m_ListView).Count == 2);
			Assert.Equal(new[] { "Starter Pack", "Growth Pack" }, Rows<ShopProductCardRecommend>(recommend.m_ShopProductListCrystal.m_ListView).Select(c => c.m_lblTitle.text));
		});
	}

	[Fact]
	public void TheOneOffOfferIsARecommendedPackageAndTheResultGoesOnWhenItCloses()
	{
		InShop(() =>
		{
			// A quest result closing with a 100% chance.
			int next = 0;
			// A chance of 100 always opens the offer; the callback counts how often the result
			// goes on.
			UI_Utill.Get().CheckRecommendShop(100, () => next++);
			PopRecommendUnique offer = Open<PopRecommendUnique>();
			// Its buy confirms one of the recommended packages; cancel goes back to the offer.
			Click(offer.transform.Find("m_btnOK"));
			PopPriceConfirmPackage confirm = Open<PopPriceConfirmPackage>();
			Assert.Contains(confirm.m_lblTitle.text, new[] { "Starter Pack", "Growth Pack" });
			Click(confirm.m_btnCancel);
			Engine.Run(0.05f);

			// Closing asks first; cancel keeps the offer.
			Click(offer.transform.Find("m_btnClose"));
			Click(Box("このご案内は二度と表示されません。閉じますか？")._btnCancel);
			Engine.Run(0.1f);
			// Unity's == treats a destroyed object as null, which Assert.NotNull would miss, so
			// the comparison shows the offer is still alive.
			Assert.True(offer != null);
			Assert.Equal(0, next);
			Click(offer.transform.Find("m_btnClose"));
			Click(Box("このご案内は二度と表示されません。閉じますか？")._btnOk);
			RunUntil(() => next == 1);

			// With no chance, nothing is offered and the result goes on at once.
			UI_Utill.Get().CheckRecommendShop(0, () => next++);
			// With a chance of 0 the callback runs at once, taking next from 1 to 2.
			Assert.Equal(2, next);
			Assert.Null(UnityEngine.Object.FindObjectOfType<PopRecommendUnique>());
		});
	}

	// ---- Exchange and costumes ----

	[Fact]
	public void TheExchangeListsTradesTheBagCanMakeFirstAndATradeSwapsTheMaterials()
	{
		InShop(() =>
		{
			PopShop pop = OpenShop(null, p => p.m_packageList.m_ListView);
			Click(pop.transform.Find("m_tabs/Exchange"));
			PopExchangeShop exchange = Open<PopExchangeShop>();
			List<ExchangeSlot> slots = Rows<ExchangeSlot>(exchange.m_exchangeList.m_ListView);
			// The trade the bag can make is listed first, and it is selected on open.
			Assert.Equal(new[] { "trade_soulstone", "trade_ally_soulstone" }, slots.Select(s => s.m_matInfo.Id));
			Assert.Equal("Leader Soulstone", exchange.m_lblName.text);
			Assert.True(slots[0].m_sprSelected.gameObject.activeSelf);

			Click(exchange.m_btnExchange);
			RunUntil(() => Held("leader_soulstone") == 1);
			// The trade used up hoes from the bag, leaving 2.
			Assert.Equal(2, Held("hoe"));
			RunUntil(() => PlayerInventory.GetMaterialCount("hoe") == 2 && PlayerInventory.GetMaterialCount("leader_soulstone") == 1);
			CloseAll<PopItemGetList>();

			// A tap on a slot's icon selects the slot; the bag lacks its materials, so the server refuses.
			Click(Rows<ExchangeSlot>(exchange.m_exchangeList.m_ListView).First(s => s.m_matInfo.Id == "trade_ally_soulstone").m_matIconTo);
			Assert.Equal("Ally Soulstone", exchange.m_lblName.text);
			Click(exchange.m_btnExchange);
			Box("素材が足りません。");
			Assert.Equal(1, Held("leader_soulstone"));
		});
	}

	[Fact]
	public void TheCostumeTabListsCostumesOnSaleOrKeptOnDisplayAndACostumeOpensTheCharacterChoice()
	{
		InShop(() =>
		{
			// The hero is put in party slot 0 so the character choice lists it.
			PlayerHeros.partyGroup.Members[0] = PlayerHeros.Player;
			PopShop pop = OpenShop("Costume", p => p.m_costumeList.m_ListView);
			List<ShopCostumeCard> cards = Rows<ShopCostumeCard>(pop.m_costumeList.m_ListView);
			Assert.Equal(new[] { "costume_summer_01", "costume_school_01", "costume_xmas_01" }, cards.Select(c => c.m_info.Id));

			Click(cards[1]);
			PopSelectChar select = Open<PopSelectChar>();
			Assert.Equal("costume_school_01", select.m_lblName.text);
			Assert.True(cards[1].m_sprSelected.gameObject.activeSelf);
			Assert.False(cards[0].m_sprSelected.gameObject.activeSelf);

			// The hero tries it on; nothing is worn.
			Assert.Equal("Hero", select.m_gridChar.transform.Find("00").GetComponent<UILabel>().text);
			Click(select.m_gridChar.transform.Find("00"));
			Engine.Run(0.05f);
			// The popup is destroyed by the tap, and the hero's CostumeID stays empty.
			Assert.True(select == null);
			Assert.True(string.IsNullOrEmpty(PlayerHeros.Player.Feature.CostumeID));
		});
	}

	// ---- Gacha ----

	static void RegisterSummonRoom()
	{
		// Registers the summon room by its scene name, so the draw's scene change has a factory
		// that builds a GachaScene.
		EngineLoop.RegisterScene("Summon_02", () => EngineLoop.CreatePlaceholder("Summon_02").AddComponent<GachaScene>());
	}

	[Fact]
	public void ADrawPaysPlaysTheSummonRoomMarbleByMarbleAndEndsWithWhatWasGot()
	{
		InShop(() =>
		{
			RegisterSummonRoom();
			PopGacha.Pop("Ally", null);
			PopGacha gacha = Open<PopGacha>();
			Assert.Equal("Rare Summon x3 : 80 Crystal", gacha.m_gridProduct.transform.Find("02").GetComponent<UILabel>().text);

			Click(gacha.m_gridProduct.transform.Find("02"));
			RunUntil(() => GachaScene.Instance != null && GachaScene.Instance.m_ballList.Count == 3);
			// 100 − 80 = 20 crystals left after the 3-draw.
			Assert.Equal(20, ServerInt("account.json", "free_crystal"));
			// The two allies the server already holds plus the three drawn.
			Assert.Equal(2 + 3, ServerData("character.json")["allys"].AsArray().Count);

			// The room's animations end by their events; each marble's ally is shown in turn.
			GameObject animator = GachaScene.Instance.m_Animator.gameObject;
			// No animation plays here, so the animation events are sent by hand: first the start,
			// then one per marble.
			animator.SendMessage("OnGachaStartEnd");
			for (int i = 0; i < 3; i++)
			{
				// Each marble's end opens its result popup, which must be closed before the next
				// one.
				animator.SendMessage("OnGachaOneEnd");
				PopCharGachaResult shown = Open<PopCharGachaResult>();
				Click(shown.m_btnOk);
				Engine.Run(0.05f);
			}
			PopItemGetList got = Open<PopItemGetList>();
			Assert.Equal(3, got.m_gridItem.transform.childCount);
			Assert.Empty(GachaScene.Instance.m_ballList);
			Assert.Equal(20, PlayerHeros.Crystal);

			gacha.OnClosePopup();
			RunUntil(() => GachaScene.Instance == null);

			// The drawn allies come with the next login.
			bool loaded = false;
			// A fresh character login reloads the player, and the drawn allies come with it.
			ClientNet.webServer.REQ_CharacterLogin((rcode, data) => PlayerHeros.InitializePlayer(data, () => loaded = true));
			RunUntil(() => loaded);
			Assert.Equal(2 + 3, PlayerAllyCharacterList.AllyCharacterList.Count);
			// The login filled party state, which is cleared here.
			PlayerPartyManager.Clear();
		});
	}

	[Fact]
	public void AMailedTicketDrawsItsGachaAndShowsTheItemWithItsGradesStarsAndBannersAndItsCloseGivesItOver()
	{
		InShop(() =>
		{
			// The ticket's gacha draws its grade 3, the Flame Sword.
			EditServerData("gacha.json", g => g["products"].AsArray().First(p => (string)p["GachaId"] == "Weapon" && (string)p["Id"] == "Free")["GradeProbabilitys"] = JsonNode.Parse("[{\"Grade\": 3, \"Probability\": 1}]"));
			// Inserted at index 0, the ticket mail becomes the first row of the mailbox.
			EditServerData("mails.json", m => m.AsArray().Insert(0, JsonNode.Parse(@"{""id"": ""mail_ticket"", ""type"": ""System"", ""sub_type"": """",
				""desc"": ""A ticket"", ""goods_type"": ""Item"", ""item"": {""amount"": 1, ""quality"": """", ""id"": ""ticket_free_weapon_gacha"", ""item_type"": ""Material""},
				""gold"": 0, ""crystal"": 0, ""friend_point"": 0, ""elite_point"": 0, ""limited_time"": ""2099-12-31 23:59:59"", ""is_new"": true, ""metadata"": {}}")));
			int weapons = ServerData("inventory.json").AsArray().Count(i => (string)i["type"] == "Weapon");
			PopPost.Pop();
			PopPost post = null;
			RunUntil(() => (post = UnityEngine.Object.FindObjectOfType<PopPost>()) != null && post.OnGetItemCount() > 0);
			Click(Rows<PostSlot>(post.m_ListView)[0].m_btnRecv);

			PopItemGachaResult result = Open<PopItemGachaResult>();
			Assert.Equal(weapons + 1, ServerData("inventory.json").AsArray().Count(i => (string)i["type"] == "Weapon"));
			Assert.Equal("Flame Sword", result.m_nameLabel.text);
			EquipInvenIcon icon = result.m_icon;
			Assert.Equal("icon_frame3_super_rare", icon.m_FrameSprite.spriteName);
			Assert.All(new[] { icon.m_sprLock, icon.m_sprSelected, icon.m_sprCheck, icon.m_sprCantSell, icon.m_sprGradeStar }, mark => Assert.False(mark.gameObject.activeSelf));
			// Its grade's star and banners; not new, as the bag holds one.
			Assert.Equal(new[] { false, false, true, false, false }, result.m_Stars.Select(star => star.activeSelf));
			Assert.True(result.m_txtrGet.activeSelf && result.m_txtrRare.activeSelf);
			Assert.False(result.m_txtrSuper.activeSelf);
			Assert.False(result.m_txtrNew.activeSelf);

			// Closed, it hands the drawn item over.
			result.OnClosePopup();
			PopItemGetList got = Open<PopItemGetList>();
			Assert.Equal("Flame Sword", got.m_gridItem.transform.GetChild(0).GetComponent<UILabel>().text);
			// The closed popup is destroyed; as with the offer, Unity's == is needed to see that.
			Assert.True(result == null);
		});
	}

	// ---- Crystal top-up ----

	[Fact]
	public void TheCrystalTopUpListsCrystalPacksAndFollowsTheBalance()
	{
		InShop(() =>
		{
			PopSimpleCrystalShop.Create(null);
			PopSimpleCrystalShop shop = null;
			RunUntil(() => (shop = UnityEngine.Object.FindObjectOfType<PopSimpleCrystalShop>()) != null
				&& Rows<ShopProductCardCrystal>(shop.m_ShopProductListCrystal.m_ListView).Count == 2);
			Assert.Equal(new[] { "60 Crystals", "300 Crystals" }, Rows<ShopProductCardCrystal>(shop.m_ShopProductListCrystal.m_ListView).Select(c => c.m_lblTitle.text));
			// The label shows the sum of free and cash crystals, 100 here.
			Assert.Equal("100", shop.m_CurCrystal.text);

			PlayerHeros.Account.SetData(JSON.Parse("{\"cash_crystal\": 1200}"));
			// Setting the account's data updates the open label without reopening it: 1200 cash +
			// 100 = 1,300, shown with a group separator.
			Assert.Equal("1,300", shop.m_CurCrystal.text);
			shop.OnBtnClose();
			Engine.Run(0.05f);
			PlayerHeros.Account.SetData(JSON.Parse("{\"cash_crystal\": 0}"));
		});
	}
}
