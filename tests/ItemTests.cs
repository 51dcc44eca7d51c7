/*
 * Drives the game's bag, equipment, evolution, ally book, team and skill popups against a running
 * test server, then checks the client's state and the server's JSON files after each request.
 * SignIn starts a scene and the server, lets a setup step edit the server's data, and then logs
 * the character in. Every test ends in SignOut from a finally block, which stops the server and
 * clears the static player state. Taps and drags are sent as the NGUI messages the widgets handle,
 * and Sent and RunUntil keep the engine running until a reply's effect shows. Helpers read the
 * server's files back, so each assertion sees what the server stored.
 */
using static TestServer;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using fastJSON;
using UnityEngine;
using Xunit;

// Items, the bag, the hero's details, allies and skills, signed in from the server stand-in's character login.
public class ItemTests
{
	// At the end of the bag, or at its start with first.
	static void AddItem(string itemId, string id, string type, int count, bool first = false)
	{
		// Each added row is an unlocked stack of Normal quality. item_id is the uid the tests look
		// items up by, and id is the table entry.
		JsonObject item = new JsonObject { ["item_id"] = itemId, ["id"] = id, ["type"] = type, ["count"] = count, ["quality"] = "Normal", ["is_lock"] = false };
		EditServerData("inventory.json", inv =>
		{
			if (first)
				inv.AsArray().Insert(0, item);
			else
				inv.AsArray().Add(item);
		});
	}

	static JsonObject ServerItem(string itemId)
	{
		// Returns the first inventory row with that uid, or null when there is none. A sold-out
		// stack is removed from the file, which is how the sale tests see it.
		return ServerData("inventory.json").AsArray().FirstOrDefault(i => (string)i["item_id"] == itemId) as JsonObject;
	}

	static int ServerGold()
	{
		return (int)ServerData("account.json")["gold"];
	}

	// The server on a copy of its data, which setup edits; then its player signs in through the character login.
	static GameServer.Server SignIn(Action setup = null)
	{
		// Starts a fresh scene and tables, then registers factories for the Forge and Summon_02
		// scenes, which the summon and evolution popups load and the tests wait on.
		Engine.NewScene();
		LoadTables();
		EngineLoop.RegisterScene("Forge", () => EngineLoop.CreatePlaceholder("Forge").AddComponent<ForgeScene>());
		EngineLoop.RegisterScene("Summon_02", () => EngineLoop.CreatePlaceholder("Summon_02").AddComponent<GachaScene>());
		// setup runs after the server starts and before the login, so the player is built from the
		// edited data.
		GameServer.Server server = StartServer();
		if (setup != null)
			setup();
		bool loaded = false;
		// The login reply goes to InitializePlayer, and RunUntil keeps the engine running until
		// its completion callback has fired.
		ClientNet.webServer.REQ_CharacterLogin((rcode, data) => PlayerHeros.InitializePlayer(data, () => loaded = true));
		RunUntil(() => loaded);
		return server;
	}

	static void SignOut(GameServer.Server server)
	{
		server.Stop();
		// The player, allies, party and inventory are static. Clearing them, along with the
		// hovered object Drag may leave, keeps one test from seeing another's state.
		PlayerHeros.ClearHero();
		PlayerAllyCharacterList.Clear();
		PlayerPartyManager.Clear();
		PlayerInventory.Clear();
		PlayerHeros.Account = null;
		UICamera.hoveredObject = null;
		Engine.NewScene();
	}

	static void Click(Component c)
	{
		Click(c.gameObject);
	}

	static void Click(GameObject go)
	{
		// NGUI delivers a tap as an OnClick message, so sending it straight to the object runs the
		// same handlers without any input.
		go.SendMessage("OnClick");
	}

	// What the server's reply to a request changes, seen when done holds.
	static void Sent(Action click, Func<bool> done)
	{
		// The click returns before the reply is handled, so done has to check something that only
		// the reply changes.
		click();
		RunUntil(done);
	}

	// The bag's row showing the item, and its icon of the item's kind.
	static GameObject BagIcon(InvenItemList list, string uid)
	{
		foreach (CListViewItem row in list.GetList())
		{
			// List rows are reused for different items: m_Index says which entry of InvenItems a
			// row shows, and rows past the last item are skipped.
			if (row.m_Index < list.InvenItems.Count && list.InvenItems[row.m_Index].UID == uid)
			{
				foreach (string name in new[] { "EquipInvenIcon", "MaterialIcon", "MaterialIconPiece" })
				{
					Transform icon = row.m_GameObject.transform.Find(name);
					// Each row carries all three icon kinds, and only the one matching the item is
					// active. Null comes back when no built row shows the uid, as for an item
					// scrolled out of view.
					if (icon.gameObject.activeSelf)
						return icon.gameObject;
				}
			}
		}
		return null;
	}

	static List<string> Ids(InvenItemList list)
	{
		return list.InvenItems.Select(i => i.Id).ToList();
	}

	// A touch from one object onto another, as NGUI sends it: two moves up the screen, or sideways (across a list
	// that runs down).
	static void Drag(GameObject from, GameObject onto, bool sideways = false)
	{
		// Two steps of 100 take the pointer from (320, 240) to (320, 440), or to (520, 240) when
		// sideways.
		Vector2 step = sideways ? new Vector2(100f, 0f) : new Vector2(0f, 100f);
		EngineLoop.PointerPosition = new Vector3(320f, 240f, 0f);
		from.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		from.SendMessage("OnDragStart", null, SendMessageOptions.DontRequireReceiver);
		// The target becomes the hovered object before the moves, the way NGUI tracks what lies
		// under the touch during a drag.
		UICamera.hoveredObject = onto;
		for (int i = 0; i < 2; ++i)
		{
			EngineLoop.PointerPosition += (Vector3)step;
			from.SendMessage("OnDrag", step, SendMessageOptions.DontRequireReceiver);
		}
		// The drop reaches the target, carrying the dragged object, before the drag ends and the
		// press is released, matching NGUI's order.
		onto.SendMessage("OnDrop", from, SendMessageOptions.DontRequireReceiver);
		from.SendMessage("OnDragEnd", null, SendMessageOptions.DontRequireReceiver);
		from.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		UICamera.hoveredObject = null;
		EngineLoop.PointerPosition = Vector3.zero;
	}

	// ---- The bag ----

	static void AddBagItems()
	{
		// The grade 1 sword ahead of the grade 3 one in the bag.
		AddItem("w1", "weapon_sword_01", "Weapon", 1, true);
		AddItem("a1", "armor_helmet_01", "Armor", 1);
		AddItem("ore", "ore_iron", "Material", 4);
		AddItem("book", "skill_book", "Material", 2);
		AddItem("leader", "leader_soulstone", "Material", 3);
		AddItem("stone", "soulstone_ally_001", "Material", 7);
	}

	[Fact]
	public void BagTabsListEachKindInItsOrderAndABulkSaleTotalsThePickedStacksAndTheServerPaysForThem()
	{
		GameServer.Server server = SignIn(AddBagItems);
		try
		{
			PopInvenItemList bag = PopInvenItemList.Pop();
			InvenItemList list = bag.m_InvenList;
			// A short run lets the list build its rows before they are read.
			Engine.Run(0.1f);

			// Equipment by slot, the higher grade first within one; then materials by kind (Gather, Dig, Skill, then
			// the rest: the rune); then soulstones, the larger stack first at one quality.
			Assert.Equal(new[] { "weapon_sword_02", "weapon_sword_01", "armor_helmet_01", "ore_iron", "hoe", "skill_book", "rune", "soulstone_ally_001", "leader_soulstone" }, Ids(list));
			Assert.True(BagIcon(list, "w1").GetComponent<EquipInvenIcon>() != null);
			Assert.Equal("4", BagIcon(list, "ore").GetComponent<MaterialIcon>().m_lblCount.text);
			Assert.True(BagIcon(list, "stone").GetComponent<MaterialIconPiece>() != null);
			// Each tab narrows the list to one kind and keeps the same order.
			Click(bag.m_togEquipment);
			Assert.Equal(new[] { "weapon_sword_02", "weapon_sword_01", "armor_helmet_01" }, Ids(list));
			Click(bag.m_togSoulStone);
			Assert.Equal(new[] { "soulstone_ally_001", "leader_soulstone" }, Ids(list));
			Click(bag.m_togMaterial);
			Assert.Equal(new[] { "ore_iron", "hoe", "skill_book", "rune" }, Ids(list));

			// The bulk sale, on the materials.
			Click(bag.m_btnSellMulti);
			Assert.True(bag.m_goSellMulti.activeSelf);

			// 4 ore at 20 and 2 books at 50; the shop buys neither the rune nor the hoe, and a second tap on the
			// books puts them back.
			foreach (string uid in new[] { "ore", "5850a91af3670fd00dfb2622", "5850a91af3670fd00dfb2620", "book", "book", "book" })
				Click(BagIcon(list, uid));
			// Taps toggle, so three taps on the books pick, drop and pick them again, and they end
			// up picked. The two server uids are not taken. The total is 4 × 20 + 2 × 50 = 180.
			Assert.Equal(new[] { "ore", "book" }, list.SelectList);
			Assert.Equal("180", list.m_lblSellAllPrice.text);
			Assert.True(BagIcon(list, "ore").GetComponent<MaterialIcon>().isChecked());

			int gold = ServerGold();
			// The sale is done once the ore is gone from the client's inventory. The same 180 must
			// then appear in both the server's gold and the client's.
			Sent(() => Click(bag.m_btnSellAll), () => PlayerInventory.GetItemByUID("ore") == null);
			Assert.Equal(gold + 180, ServerGold());
			Assert.Equal(gold + 180, PlayerHeros.Gold);
			Assert.Null(ServerItem("ore"));
			Assert.Null(ServerItem("book"));
			// Only the unsellable rows remain, and the total resets.
			Assert.Equal(new[] { "hoe", "rune" }, Ids(list));
			Assert.Equal("0", list.m_lblSellAllPrice.text);
		}
		finally
		{
			SignOut(server);
		}
	}

	[Fact]
	public void SingleSaleSellsTheCountChosenAndLongPressLocks()
	{
		GameServer.Server server = SignIn(AddBagItems);
		try
		{
			PopInvenItemList bag = PopInvenItemList.Pop();
			InvenItemList list = bag.m_InvenList;
			Engine.Run(0.1f);
			Click(bag.m_togMaterial);

			Click(BagIcon(list, "ore"));
			PopSellMaterialItem sell = Open<PopSellMaterialItem>();
			Click(sell.m_btnPlus);
			Click(sell.m_btnPlus);
			// The count starts at 1, so two taps make 3, priced at 3 × 20 = 60. Selling them
			// leaves 4 − 3 = 1.
			Assert.Equal("3", sell.m_lblCount.text);
			Assert.Equal("60", sell.m_lblPrice.text);
			int gold = ServerGold();
			Sent(() => Click(sell.m_btnSell), () => PlayerInventory.GetItemByUID("ore").Count == 1);
			Assert.Equal(1, (int)ServerItem("ore")["count"]);
			Assert.Equal(gold + 60, ServerGold());
			Assert.Equal("1", BagIcon(list, "ore").GetComponent<MaterialIcon>().m_lblCount.text);
			// The sell popup closes itself after the reply; waiting for that keeps a later Open
			// from finding it.
			RunUntil(() => UnityEngine.Object.FindObjectOfType<PopSellMaterialItem>() == null);

			// A long press locks the books on the server; locked, the shop won't take them.
			GameObject books = BagIcon(list, "book");
			// OnLongClickItem reads the pressed button from UIButton.current, so the test sets it
			// around the call as NGUI would.
			UIButton.current = books.GetComponent<UIButton>();
			list.OnLongClickItem();
			UIButton.current = null;
			RunUntil(() => PlayerInventory.GetItemByUID("book").is_lock);
			Assert.True((bool)ServerItem("book")["is_lock"]);
			Assert.True(books.GetComponent<MaterialIcon>().m_sprLock.gameObject.activeSelf);
			Click(books);
			// A locked stack still opens its sell popup, but with selling disabled.
			Assert.False(Open<PopSellMaterialItem>().m_btnSell.isEnabled);

			// In bulk mode a locked item is not picked.
			Click(bag.m_btnSellMulti);
			Click(BagIcon(list, "book"));
			Assert.Empty(list.SelectList);
		}
		finally
		{
			SignOut(server);
		}
	}

	[Fact]
	public void BagExpansionChargesCrystalsForTheNextStep()
	{
		// 7 crystals against a first step of 5 leave 2, and the weapon bag grows to 60.
		GameServer.Server server = SignIn(() => EditServerData("account.json", a => a["free_crystal"] = 7));
		try
		{
			bool expanded = false;
			PopSlotExpand pop = PopSlotExpand.Pop("Weapon", null, () => expanded = true);
			Assert.Equal("5", pop.m_lblCost.text);
			Sent(() => Click(pop.m_btnOk), () => expanded);
			Assert.Equal(60, PlayerHeros.Account.inven_weapon.MaxSize);
			Assert.Equal(60, (int)ServerData("account.json")["inven_weapon"]["MaxSize"]);
			Assert.Equal(2, PlayerHeros.Crystal);

			// The next step costs 10: too few crystals are told, and leave the bag as it was.
			expanded = false;
			pop = PopSlotExpand.Pop("Weapon", null, () => expanded = true);
			Assert.Equal("10", pop.m_lblCost.text);
			Click(pop.m_btnOk);
			// The next step costs 10, more than the 2 left, so the message box appears and neither
			// the size nor the crystals change on the server.
			Assert.Equal("クリスタルが足りません。", Open<PopTitleMsgBox>()._msg.text);
			Assert.False(expanded);
			Assert.Equal(60, (int)ServerData("account.json")["inven_weapon"]["MaxSize"]);
			Assert.Equal(2, (int)ServerData("account.json")["free_crystal"]);
		}
		finally
		{
			SignOut(server);
		}
	}

	// ---- The hero's details ----

	static List<EquipInvenIcon> DetailRows(DetailInfo_EquipInfo info)
	{
		// Inactive rows are skipped; each shown row carries an EquipInvenIcon.
		return info.m_ListView.GetList().Where(r => r.m_GameObject.activeSelf).Select(r => r.m_GameObject.GetComponent<EquipInvenIcon>()).ToList();
	}

	[Fact]
	public void HeroDetailListsTheBagAndEquipsThroughTheCardAndUnequipsByDrag()
	{
		GameServer.Server server = SignIn(() => AddItem("w1", "weapon_sword_01", "Weapon", 1));
		try
		{
			PopMyDetailInfo detail = PopMyDetailInfo.Pop(PlayerHeros.Player);
			DetailInfo_EquipInfo info = detail.m_EquipInfo;
			// The server's own weapon plus w1, sorted so the check does not depend on the list's
			// order. The bag label reads 2 of 50.
			Assert.Equal(new[] { "5850a91af3670fd00dfb2621", "w1" }, info.m_ItemList.Select(i => i.UID).OrderBy(u => u));
			Assert.Equal("2/50", info.m_BagSizeLabel.text);
			Assert.Equal("Flame Burst", detail.m_SkillInfo.m_ListView.GetItem(0).transform.Find("lblName").GetComponent<UILabel>().text);

			// A bag row's card puts the item on.
			EquipInvenIcon row = DetailRows(info).First(r => r.Item.UID == "w1");
			Click(row);
			PopEquipItemInfo card = Open<PopEquipItemInfo>();
			Sent(() => Click(card.m_btnEquip), () => PlayerHeros.Player.GetEquipedItem(EquipSlot.Weapon) != null);
			// Equipping writes both the item's owner, c_101, and the character's weapon appearance
			// on the server.
			Assert.Equal("c_101", (string)ServerItem("w1")["equip_char"]);
			Assert.Equal("weapon_sword_01", (string)ServerData("character.json")["character"]["appearance"]["weapon"]["id"]);
			Assert.Equal("w1", info.m_EquipInventory.m_Items[0].Item.UID);

			// Another weapon in the full slot: the worn one comes off first.
			row = DetailRows(info).First(r => r.Item.UID == "5850a91af3670fd00dfb2621");
			Click(row);
			card = Open<PopEquipItemInfo>();
			Sent(() => Click(card.m_btnEquip), () => PlayerHeros.Player.GetEquipedItem(EquipSlot.Weapon)?.UID == "5850a91af3670fd00dfb2621");
			Assert.False((bool)ServerItem("w1")["is_equip"]);
			Assert.True((bool)ServerItem("5850a91af3670fd00dfb2621")["is_equip"]);

			// The worn slot dragged onto the bag takes it off.
			Drag(info.m_EquipInventory.m_Items[0].gameObject, DetailRows(info)[0].gameObject);
			RunUntil(() => PlayerHeros.Player.GetEquipedItem(EquipSlot.Weapon) == null);
			Assert.False((bool)ServerItem("5850a91af3670fd00dfb2621")["is_equip"]);
			Assert.Equal("", (string)ServerData("character.json")["character"]["appearance"]["weapon"]["id"]);
		}
		finally
		{
			SignOut(server);
		}
	}

	[Fact]
	public void ItemReinforceRaisesTheLevelAndQualityAndShowsTheResult()
	{
		// With the server's ultra rate at 1, the test expects the ultra outcome: three levels at
		// once.
		GameServer.Server server = SignIn(() => EditServerData("item_costs.json", c => c["reinforce"]["rates"]["ultra"] = 1));
		try
		{
			EquipInvenItem sword = (EquipInvenItem)PlayerInventory.GetItemByUID("5850a91af3670fd00dfb2621");
			PopItemReinforce pop = PopItemReinforce.Pop(sword, null);
			Assert.Equal("+0", pop.m_lblLevel.text);
			Assert.Equal("100", pop.m_lblPrice.text);
			int gold = ServerGold();
			Click(pop.m_btnReinforce);

			// Three levels: the ultra banner, the old level first, then the new; level 3 reaches the Regular quality.
			PopItemReinforceResult result = Open<PopItemReinforceResult>();
			Assert.True(result.m_txtrUltra.activeSelf);
			// The result label stays empty while the result plays. After 2.5 seconds it shows the
			// new level, and the client's item is updated.
			Assert.Equal(string.Empty, result.m_level.text);
			Assert.Equal("+3", pop.m_lblLevel.text);
			Assert.Equal(3, (int)ServerItem("5850a91af3670fd00dfb2621")["level"]);
			Assert.Equal("Regular", (string)ServerItem("5850a91af3670fd00dfb2621")["quality"]);
			// The 100 shown as the price is what the server takes.
			Assert.Equal(gold - 100, ServerGold());
			Engine.Run(2.5f);
			Assert.Equal("+3", result.m_level.text);
			Assert.Equal(3, sword.ItemLv);
			Assert.Equal(Dalsanex.Net.Constants.ItemQualitys.Regular, sword.Quality);
		}
		finally
		{
			SignOut(server);
		}
	}

	[Fact]
	public void EvolutionTakesTheStonesAndGoldAndShowsTheNewGrade()
	{
		GameServer.Server server = SignIn(() =>
		{
			// Evolution is expected to take 10 of the 12 stones and 1000 of the 1500 gold, leaving
			// 2 and 500.
			AddItem("leader", "leader_soulstone", "Material", 12);
			EditServerData("account.json", a => a["gold"] = 1500);
		});
		try
		{
			PopMyDetailInfo detail = PopMyDetailInfo.Pop(PlayerHeros.Player);
			Sent(() => Click(detail.m_btnEvolution), () => PlayerHeros.Player.Status.GRADE == 2);
			Assert.Equal(2, (int)ServerData("character.json")["character"]["grade"]);
			Assert.Equal(2, (int)ServerItem("leader")["count"]);
			Assert.Equal(500, ServerGold());
			Assert.Equal(2, PlayerInventory.GetItemByUID("leader").Count);

			// The result appears only after the Summon_02 scene's animation ends, which the test
			// signals by hand with OnGachaOneEnd.
			Open<PopAllyEvolution>();
			RunUntil(() => GachaScene.Instance != null);
			Engine.Run(0.5f);
			GachaScene.Instance.transform.Find("m_Animator").SendMessage("OnGachaOneEnd");
			PopCharEvolveResult result = Open<PopCharEvolveResult>();
			Assert.Equal("2", result.m_lblGrade.text);
		}
		finally
		{
			SignOut(server);
		}
	}

	// ---- Allies and the book ----

	[Fact]
	public void BookRowsOpenTheAllysInfoAndTheSummonInTheForge()
	{
		GameServer.Server server = SignIn(() =>
		{
			AddItem("moss", "soulstone_ally_003", "Material", 10);
			// A second Karen: the book counts the kinds held.
			EditServerData("character.json", c => { JsonNode twin = c["allys"][0].DeepClone(); twin["item_id"] = "a_1003"; c["allys"].AsArray().Add(twin); });
		});
		try
		{
			PopIllustBook book = PopIllustBook.Pop(null);
			Engine.Run(0.1f);
			// The twin has its own item_id but is the same kind as Karen, so the book counts 2 of
			// its 3 kinds.
			Assert.Equal("2/3", book.m_lblCollect.text);
			GameObject karen = book.m_bookChar.m_ListView.GetItem(0);
			// An ally already held shows no summon button.
			Assert.False(karen.transform.Find("btnSummon").gameObject.activeSelf);

			Click(karen);
			PopAllyInfo info = Open<PopAllyInfo>();
			Assert.Equal("Karen", info.m_SimpleInfo.m_lblName.text);
			Assert.Equal("900", info.m_statusInfo.m_lblHP.text);
			Assert.True(info.m_txtrIllust.gameObject.activeSelf);
			info.OnClickScript();
			Assert.Equal("A swordswoman who leads from the front.", Open<PopStory>().m_lblStory.text);
			// The info popup is destroyed first, so the null check below concerns only the one
			// opened for the unknown ally.
			UnityEngine.Object.Destroy(info.gameObject);
			Engine.Run(0.1f);

			// An ally the server doesn't know opens nothing, and throws nothing.
			bool answered = false;
			List<LogType> logged = new List<LogType>();
			// Unity reports exceptions from callbacks through logMessageReceived as
			// LogType.Exception, so collecting the types catches a throw the test would not
			// otherwise see.
			Application.LogCallback log = (text, stack, type) => logged.Add(type);
			Application.logMessageReceived += log;
			PopAllyInfo.Pop(new AllyCharacterInfo { Id = "nobody" });
			// Waiting for a REQ_BookAlly answer for the same unknown id gives the popup's own
			// request time to come back before the checks.
			ClientNet.webServer.REQ_BookAlly("nobody", (r, d) => answered = true);
			RunUntil(() => answered);
			Application.logMessageReceived -= log;
			Assert.Null(UnityEngine.Object.FindObjectOfType<PopAllyInfo>());
			Assert.DoesNotContain(LogType.Exception, logged);

			// An equipment row opens the item's book card.
			Click(book.m_equipList.GetItem(0));
			Assert.Contains("Iron Sword", Open<PopEquipItemBookInfo>().m_lblTitle.text);

			// Moss is not had: its summon, with its ten stones, plays in the forge.
			GameObject moss = book.m_bookChar.m_ListView.GetItem(2);
			Click(moss.transform.Find("btnSummon"));
			PopAllySummon summon = Open<PopAllySummon>();
			RunUntil(() => ForgeScene.Instance != null);
			Engine.Run(0.5f);
			// 10 stones are held of the 10 needed, so the summon can start.
			Assert.Equal("10/10", summon.m_GridMaterialList.GetComponentInChildren<MaterialIcon>().m_lblCount.text);
			Assert.True(summon.m_btnUpgrade.isEnabled);
			summon.OnClickUpgrade();
			// The forge's finishing animation is signalled by hand, and the success message
			// follows it.
			ForgeScene.Instance.transform.Find("m_Animator").SendMessage("OnAnimationFinish");
			Assert.Equal("SummonComplete!", Open<PopTitleMsgBox>()._msg.text);

			// Lina has no stones: none are held, and the summon can't start.
			PopAllySummon.Pop(AllyCharacterData.GetData("ally_002"));
			PopAllySummon lina = null;
			// Moss's summon popup is still open, so Lina's is found by its title among the GUI
			// root's popups, waiting until it is built.
			RunUntil(() => (lina = NGUIScene.guiRoot.GetComponentsInChildren<PopAllySummon>().FirstOrDefault(p => p.m_lblTitle.text == "Lina")) != null);
			Assert.Equal("0/30", lina.m_GridMaterialList.GetComponentInChildren<MaterialIcon>().m_lblCount.text);
			Assert.False(lina.m_btnUpgrade.isEnabled);

		}
		finally
		{
			SignOut(server);
		}
	}

	// ---- Team setting ----

	static PartyGroup SavedGroup(int groupNum)
	{
		// Rebuilds a saved group from the server's file: each member goes to its idx, with the
		// hero as the player and allies looked up by id.
		JsonNode group = ServerData("character.json")["groups"].AsArray().First(g => (int)g["group_num"] == groupNum);
		PartyGroup saved = new PartyGroup();
		saved.team_skill_id = (string)group["team_skill"];
		foreach (JsonNode member in group["monsters"].AsArray())
			saved.Members[(int)member["idx"]] = (bool)member["is_hero"] ? PlayerHeros.Player : PlayerAllyCharacterList.Find((string)member["id"]);
		return saved;
	}

	[Fact]
	public void TeamSettingDropsSwapAndRemoveMembersAndSetTheTeamSkill()
	{
		// A second team skill is given to the character, so the skill tab has a card beyond the
		// first.
		GameServer.Server server = SignIn(() => EditServerData("character.json", c => c["character"]["team_skills"].AsArray().Add(new JsonObject { ["id"] = "team_water_01", ["level"] = 1, ["mastery"] = 0 })));
		try
		{
			PopMyInfoTeamSetting pop = PopMyInfoTeamSetting.Pop();
			List<TeamSlot3D> slots = pop.m_gridSlots.GetChildList().Select(t => t.GetComponent<TeamSlot3D>()).ToList();
			// Slot 0 is the hero, slot 1 Karen and slot 2 Lina.
			Assert.Equal("Karen", slots[1].m_NameLabel.text);
			Assert.Equal("Lina", slots[2].m_NameLabel.text);

			// Karen dropped on Lina's slot: they change places.
			Drag(slots[1].gameObject, slots[2].gameObject);
			// The saved group is read again on each poll, so the wait ends when the server's file
			// shows the swap.
			RunUntil(() => SavedGroup(1).Members[1] != null && SavedGroup(1).Members[1].Status.NAME == "Lina");
			Assert.Equal("Karen", SavedGroup(1).Members[2].Status.NAME);
			Assert.Equal("Karen", slots[2].m_NameLabel.text);

			// Dropped outside the popup, Lina leaves the team; the leader stays.
			GameObject outside = new GameObject("outside");
			Drag(slots[1].gameObject, outside);
			RunUntil(() => SavedGroup(1).Members[1] == null);
			Drag(slots[0].gameObject, outside);
			// Nothing is awaited for the leader, so a fixed run gives any request time before the
			// check that the hero is still in slot 0.
			Engine.Run(0.5f);
			Assert.True(SavedGroup(1).Members[0] == PlayerHeros.Player);
			// Lina is gone, leaving the hero and Karen listed.
			Assert.Equal("Hero\nKaren", pop.m_lblMembers.text);
			UnityEngine.Object.Destroy(pop.gameObject);
			Engine.Run(0.1f);

			// On the skill tab a card dragged up out of the list onto the team's skill sets it.
			PopMyInfoTeamSetting.m_StartOpenSkill = true;
			pop = PopMyInfoTeamSetting.Pop();
			// Row 1 is the added water skill.
			GameObject water = pop.m_SkillList.GetItem(1);
			Assert.Equal("Healing Rain", water.GetComponent<TeamSkillCard>().m_lblName.text);
			Drag(water, pop.m_TeamSkillArea.gameObject);
			RunUntil(() => SavedGroup(1).team_skill_id == "team_water_01");
			Assert.Equal("Healing Rain", pop.m_TeamSkillCard.m_lblName.text);
		}
		finally
		{
			SignOut(server);
		}
	}

	// ---- Skills ----

	[Fact]
	public void MasteryCostIsTheNextLevelsChargeAndStopsAtItsTarget()
	{
		GameServer.Server server = SignIn(() => AddItem("book", "skill_book", "Material", 5));
		try
		{
			// Skill charge row 2 targets mastery 3, and no row 3 exists. The team table's row 2
			// needs two kinds of material.
			Assert.Equal(3, SkillUpgradeChargeData.GetData(2).TargetMastery);
			Assert.Null(SkillUpgradeChargeData.GetData(3));
			Assert.Equal(2, TeamSkillUpgradeChargeData.GetData(2).MasteryCost.Material.Count);

			CSkill skill = PlayerHeros.Player.Skill.ActiveSkills[1];
			PopMyDetailInfo detail = PopMyDetailInfo.Pop(PlayerHeros.Player);
			Click(detail.m_SkillInfo.m_ListView.GetItem(0));
			PopSkillMinorUpgrade pop = Open<PopSkillMinorUpgrade>();
			MaterialIcon cost = pop.m_GridMaterialList.GetComponentInChildren<MaterialIcon>();
			// 5 books are held of the 1 needed per step, at 100 gold.
			Assert.Equal("5/1", cost.m_lblCount.text);
			Assert.Equal("100", pop.m_lblPrice.text);

			int gold = ServerGold();
			// Three steps from mastery 0 to 3 cost 3 × 100 = 300 gold and 3 of the 5 books. Each
			// step waits for its reply before the next.
			for (int i = 1; i <= 3; ++i)
			{
				Assert.True(pop.m_btnUpgrade.isEnabled);
				pop.OnClickUp();
				RunUntil(() => skill.Mastery == i);
			}
			// At the target of 3 the button is disabled.
			Assert.False(pop.m_btnUpgrade.isEnabled);
			Assert.Equal(gold - 300, ServerGold());
			Assert.Equal(2, (int)ServerItem("book")["count"]);
			Assert.Equal(3, (int)ServerData("character.json")["character"]["skills"][0]["mastery"]);
			Assert.Equal("3/3", detail.m_SkillInfo.m_ListView.GetItem(0).transform.Find("lblMastery").GetComponent<UILabel>().text);

			// A team skill: the team table's cost, from its info.
			TeamSkill team = PlayerTeamSkillList.GetTeamSkill("team_fire_01");
			PopTeamSkillInfo info = PopTeamSkillInfo.Pop(team, detail);
			Click(info.m_btnMastery);
			// The same mastery popup now prices the team skill at 200, from the team table.
			Assert.Equal("200", pop.m_lblPrice.text);
			pop.OnClickUp();
			RunUntil(() => team.Mastery == 1);
			Assert.Equal("1/2", info.m_lblMastery.text);
			// The team step used the last 2 books, so the stack is gone from the server.
			Assert.Null(ServerItem("book"));
		}
		finally
		{
			SignOut(server);
		}
	}

	[Fact]
	public void ReinforceRaisesAFullMasterySkillAndTheLastLevelUpgradesNoMore()
	{
		// Mastery starts full, at 3.
		GameServer.Server server = SignIn(() => EditServerData("character.json", c => c["character"]["skills"][0]["mastery"] = 3));
		try
		{
			CSkill skill = PlayerHeros.Player.Skill.ActiveSkills[1];
			PopSkillUpgrade pop = PopSkillUpgrade.Pop(PlayerHeros.Player, skill, null);
			Assert.Equal("3/3", pop.m_lblMastery.text);
			Sent(() => Click(pop.m_btnReinforce), () => skill.Level == 2);
			// Reaching level 2 resets mastery to 0 and switches the level's effect text.
			Assert.Equal(0, skill.Mastery);
			Assert.Equal("Burns one enemy harder.", skill.LevelEffect.Desc);
			Assert.Equal(2, (int)ServerData("character.json")["character"]["skills"][0]["level"]);
			Assert.Equal("\u2161", Open<PopSkillReinforceResult>().m_level.text);
			// Level 2 is the last level, so reinforcing is disabled.
			Assert.False(pop.m_btnReinforce.isEnabled);

			// Level 2 is the last: the mastery popup shows no cost and upgrades nothing.
			PopSkillMinorUpgrade.Pop(PlayerHeros.Player, skill);
			Assert.False(Open<PopSkillMinorUpgrade>().m_btnUpgrade.isEnabled);
		}
		finally
		{
			SignOut(server);
		}
	}

	[Fact]
	public void AWornItemOpensItsCardWhoseUnequipEmptiesTheSlot()
	{
		GameServer.Server server = SignIn(() => EditServerData("inventory.json", inv =>
		{
			// inv[1] is the server's own weapon, marked as worn by c_101 before the login.
			inv[1]["is_equip"] = true;
			inv[1]["equip_char"] = "c_101";
		}));
		try
		{
			DetailInfo_EquipInfo info = PopMyDetailInfo.Pop(PlayerHeros.Player).m_EquipInfo;
			Click(info.m_EquipInventory.m_Items[0]);
			PopEquipItemInfo card = Open<PopEquipItemInfo>();
			Assert.Equal("Flame Sword", card.m_lblName.text);
			Assert.True(card.m_btnUnEquip.gameObject.activeSelf);
			Sent(() => Click(card.m_btnUnEquip), () => PlayerHeros.Player.GetEquipedItem(EquipSlot.Weapon) == null);
			Assert.False((bool)ServerItem("5850a91af3670fd00dfb2621")["is_equip"]);
			// Once unequipped, the worn slot is hidden.
			Assert.False(info.m_EquipInventory.m_Items[0].gameObject.activeSelf);
		}
		finally
		{
			SignOut(server);
		}
	}

	[Fact]
	public void TheHeroDetailShowsTheGearUnderTheWornCostumeWhileOpen()
	{
		GameServer.Server server = SignIn(() => EditServerData("character.json", c =>
		{
			c["character"]["appearance"]["costume"] = new JsonObject { ["id"] = "costume_summer_01", ["item_id"] = "cos1" };
			c["character"]["appearance"]["armor_helmet"]["id"] = "armor_helmet_01";
		}));
		try
		{
			Transform model = PlayerHeros.Player.ActorModel.transform;
			// With the costume on, the helmet is hidden on the model.
			Assert.False(model.Find("Armor_Helmet").gameObject.activeSelf);
			PopMyDetailInfo detail = PopMyDetailInfo.Pop(PlayerHeros.Player);
			// Opening the detail removes the costume object and shows the helmet. Closing it
			// restores the costume and hides the helmet again.
			Assert.Null(model.Find("Costume"));
			Assert.True(model.Find("Armor_Helmet").gameObject.activeSelf);

			detail.OnClosePopup();
			RunUntil(() => model.Find("Costume") != null);
			Assert.False(model.Find("Armor_Helmet").gameObject.activeSelf);
		}
		finally
		{
			SignOut(server);
		}
	}

	// ---- Long lists ----

	[Fact]
	public void ADragOnTheBagReachesItsLaterRowsAndASaleThereKeepsTheView()
	{
		// Thirty one-ore stacks make a list longer than the rows built at first.
		GameServer.Server server = SignIn(() => { for (int i = 0; i < 30; i++) AddItem("ore" + i, "ore_iron", "Material", 1); });
		try
		{
			PopInvenItemList bag = PopInvenItemList.Pop();
			InvenItemList list = bag.m_InvenList;
			Engine.Run(0.1f);
			Click(bag.m_togMaterial);
			// Row 25 has no object yet, because only rows near the view are built.
			Assert.Null(list.GetItem(25));

			// A row's icon pressed, the touch moved 16 rows' width along the list, let go.
			GameObject row = list.GetItem(0).transform.Find("MaterialIcon").gameObject;
			row.SendMessage("OnPress", true);
			for (int i = 0; i < 16; i++)
				row.SendMessage("OnDrag", new Vector2(-100f, 0f));
			row.SendMessage("OnPress", false);
			// The uid is read before the sale, which removes the item from InvenItems.
			string uid = list.InvenItems[25].UID;
			Click(list.GetItem(25).transform.Find("MaterialIcon"));
			Sent(() => Click(Open<PopSellMaterialItem>().m_btnSell), () => PlayerInventory.GetItemByUID(uid) == null);
			Engine.Run(1f);
			// After the sale refreshes the list, row 25 still has an object, so the view did not
			// jump back to the top.
			Assert.NotNull(list.GetItem(25));
		}
		finally
		{
			SignOut(server);
		}
	}

	[Fact]
	public void ARowOfALongWeaponListDraggedAcrossOntoTheWornWeaponIsPutOn()
	{
		GameServer.Server server = SignIn(() =>
		{
			EditServerData("inventory.json", inv =>
			{
				inv[1]["is_equip"] = true;
				inv[1]["equip_char"] = "c_101";
			});
			// Twelve more weapons make the detail's bag list long enough to scroll.
			for (int i = 0; i < 12; i++)
				AddItem("w" + i, "weapon_sword_01", "Weapon", 1);
		});
		try
		{
			DetailInfo_EquipInfo info = PopMyDetailInfo.Pop(PlayerHeros.Player).m_EquipInfo;
			Engine.Run(0.5f);
			EquipInvenIcon row = info.m_ListView.GetItem(1).GetComponent<EquipInvenIcon>();
			string uid = row.Item.UID;
			// The sideways move takes the row out of the list onto the worn slot, and the test
			// expects that weapon to be equipped.
			Drag(row.gameObject, info.m_EquipInventory.m_Items[0].gameObject, true);
			RunUntil(() => PlayerHeros.Player.GetEquipedItem(EquipSlot.Weapon)?.UID == uid);
			Assert.True((bool)ServerItem(uid)["is_equip"]);
			Assert.Equal(uid, info.m_EquipInventory.m_Items[0].Item.UID);
		}
		finally
		{
			SignOut(server);
		}
	}

	[Fact]
	public void ALongWeaponListOpensAtItsFirstRowAndTheWornOnesCardScrollsToItsRow()
	{
		GameServer.Server server = SignIn(() =>
		{
			for (int i = 0; i < 30; i++)
				AddItem("w" + i, "weapon_sword_01", "Weapon", 1);
			// Index 32 is the last added row, which the test then looks up as w29.
			EditServerData("inventory.json", inv => { inv[32]["is_equip"] = true; inv[32]["equip_char"] = "c_101"; });
		});
		try
		{
			DetailInfo_EquipInfo info = PopMyDetailInfo.Pop(PlayerHeros.Player).m_EquipInfo;
			Engine.Run(0.5f);
			// 30 added weapons plus the server's own, with the worn one included.
			Assert.Equal(31, info.m_ItemList.Count);
			Assert.True(info.m_ListView.GetItem(0).activeSelf);
			// The worn weapon, last in the list: its card, opened from the worn slot, scrolls the list to its row.
			int worn = info.m_ItemList.FindIndex(i => i.UID == "w29");
			// Its row is not built while the list shows its first rows.
			Assert.Null(info.m_ListView.GetItem(worn));
			Click(info.m_EquipInventory.m_Items[0]);
			Engine.Run(1f);
			Assert.NotNull(info.m_ListView.GetItem(worn));
		}
		finally
		{
			SignOut(server);
		}
	}
}
