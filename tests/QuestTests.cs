/*
 * Runs the quest and open-field flows end to end against a GameServer from TestServer. Each test
 * signs in through SignIn, drives the UI with OnClick messages and engine frames, checks both the
 * client's widgets and the server's JSON read back through ServerData, and calls SignOut in a
 * finally. SignIn registers placeholder scenes for Loading, Lobby and every map, so a scene load
 * builds only the components a run needs; the Lobby scene only sets s_lobby, which BackToLobby
 * polls. SignOut closes the socket, stops the server and clears other players, fades and the
 * static state of QuestManager, the field charge, the field inventory and DungeonScene, so no test
 * sees another's state.
 */
using static TestServer;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using fastJSON;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Quests, story and the open field: the quest lists, a quest into its dungeon and out, the scripts, the field map, its
// charge into the field, the field's bag and exit, and the lobby's way out to the field.
public class QuestTests
{
	/// <summary>
	/// The server SignIn started, kept for SignOut to stop.
	/// </summary>
	static GameServer.Server s_server;
	/// <summary>
	/// Set when the Lobby scene loads; cleared in SignIn and polled by BackToLobby.
	/// </summary>
	static bool s_lobby;

	// The signed-in player of the server's data, built by the character login as the game does, with the socket pointed
	// at the server; the scenes a run goes through are registered as the Player registers them.
	static void SignIn()
	{
		// SignInWithSocket, reached through the static import of TestServer, returns the running
		// server.
		s_server = SignInWithSocket();

		// SignOut leaves this flag alone, so it is cleared here; a flag left by an earlier test
		// would end BackToLobby's wait at once.
		s_lobby = false;
		EngineLoop.RegisterScene("Loading", () => EngineLoop.CreatePlaceholder("LoadingScene").AddComponent<LoadingScene>());
		EngineLoop.RegisterScene("Lobby", () => s_lobby = true);
		// A map without a battle scene name builds a ContinuousBattleScene; one with a name builds
		// RandomTile and DungeonSceneAttacher, and its battle scene gets a bare Battle root.
		foreach (MapInfo map in MapData.InfoList)
		{
			string battleScene = map.BattleSceneName;
			if (string.IsNullOrEmpty(battleScene))
			{
				// map is the foreach variable, which C# 5 and later capture per iteration, so each
				// lambda builds its own map's scene.
				EngineLoop.RegisterScene(map.SceneName, () => EngineLoop.CreatePlaceholder(map.SceneName).AddComponent<ContinuousBattleScene>());
				continue;
			}
			EngineLoop.RegisterScene(map.SceneName, () =>
			{
				GameObject root = EngineLoop.CreatePlaceholder(map.SceneName);
				root.AddComponent<RandomTile>();
				root.AddComponent<DungeonSceneAttacher>();
			});
			EngineLoop.RegisterScene(battleScene, () => EngineLoop.CreatePlaceholder("Battle"));
		}
	}

	static void SignOut()
	{
		ClientNet.webSocket.Disconnect();
		s_server.Stop();
		// AutoFade.instance is null when no fade ran, and then nothing is destroyed.
		if (AutoFade.instance != null)
			UnityEngine.Object.DestroyImmediate(AutoFade.instance.gameObject);
		OtherPlayerManager.instance.ClearOtherUsers();
		// The player's object is still reached after this NewScene, so it outlives the scene and
		// is destroyed on its own.
		Engine.NewScene();
		UnityEngine.Object.DestroyImmediate(PlayerHeros.Player.gameObject);
		PlayerHeros.Player = null;
		PlayerHeros.Account = null;
		QuestManager.m_curQuestInfo = null;
		QuestManager.m_progressQuestInfo = null;
		QuestManager.ClearAllData();
		PopOpenFieldCharge.selectBag = null;
		PopOpenFieldCharge.recvOpenFieldInfo = null;
		BattleGainItemUI.ClearCount();
		PlayerOpenFieldInventory.Clear();
		DungeonScene.ms_MapInfo = null;
		Engine.NewScene();
	}

	static List<GameObject> Rows(CUIListViewMultiSizeMono view)
	{
		// Inactive items are dropped before the projection, leaving the shown rows in list order.
		return view.GetList().Where(item => item.m_GameObject.activeSelf).Select(item => item.m_GameObject).ToList();
	}

	static string Label(GameObject go, string child)
	{
		// Transform.Find takes a slash path below the given object; a missing child throws when
		// GetComponent is called on null.
		return go.transform.Find(child).GetComponent<UILabel>().text;
	}

	static void Click(GameObject go)
	{
		// One frame follows each click, so the click's handlers can open popups or start work
		// before the next check.
		go.SendMessage("OnClick");
		EngineLoop.RunFrame();
	}

	static void Click(Component host, string path)
	{
		Click(host.transform.Find(path).gameObject);
	}

	// Waits for the map's scene to be up and its fade to end.
	static DungeonScene InDungeon()
	{
		RunUntil(() => DungeonScene.Instance != null && DungeonPanel.Instance != null);
		Engine.Run(0.5f);
		return DungeonScene.Instance;
	}

	// Back to the lobby; a shop offer may show on the way (the result's recommend chance), and the player closes it.
	static void BackToLobby()
	{
		// The first wait ends on the lobby or on an offer; if the lobby came first, no offer is
		// found and the second wait returns at once.
		RunUntil(() => s_lobby || UnityEngine.Object.FindObjectOfType<PopRecommendUnique>() != null);
		PopRecommendUnique offer = UnityEngine.Object.FindObjectOfType<PopRecommendUnique>();
		if (offer != null)
			UnityEngine.Object.Destroy(offer.gameObject);
		RunUntil(() => s_lobby);
	}

	// ---- Quest list and start ----

	[Fact]
	public void QuestMenuListsTheChaptersScenesAndAPickedScenesQuestsAndARowOpensItsDetail()
	{
		SignIn();
		try
		{
			PopQuest pop = PopQuest.Pop();
			// The quest list fills only after the server replies, so rows are waited for before
			// they are read.
			RunUntil(() => Rows(pop.m_questList).Count > 0);
			Assert.Equal("2/2", pop.m_lblOpenScene.text);
			Assert.Equal(new[] { "Village\nGate", "Old Well" }, Rows(pop.m_sceneList.m_ListView).Select(row => Label(row, "m_labelTitle")));
			// The scene to go on with is the first not completed: the gate's quests.
			Assert.Equal(new[] { "First Steps", "Slime\nHunt" }, Rows(pop.m_questList).Select(row => Label(row, "m_lblTitle2")));

			// Picking the Old Well scene reloads the quest list; the wait is for the first row's
			// title to turn to Well Water.
			Click(Rows(pop.m_sceneList.m_ListView)[1].transform.Find("m_btnThis").gameObject);
			RunUntil(() => Label(Rows(pop.m_questList)[0], "m_lblTitle2") == "Well Water");
			Click(Rows(pop.m_questList)[0]);
			PopQuestDetail detail = Open<PopQuestDetail>();
			Assert.Equal("Well Water", detail.m_lblTitle.text);
			// A new quest is confirmed on the server when it is looked at.
			RunUntil(() => (bool)ServerData("quests.json")["scenes"]["scene_0102"][0]["is_new"] == false);
		}
		finally
		{
			SignOut();
		}
	}

	[Fact]
	public void AStartedQuestGoesIntoItsMapsDungeonAndItsExitRetiresItBackToTheLobbyAndInAgainTheHeroStartsAtTheMapsStart()
	{
		SignIn();
		try
		{
			// StartQuest is static and needs no open detail popup.
			PopQuestDetail.StartQuest(QuestData.GetData("Q0102"));
			InDungeon();
			// The hero is moved 3 along z, so the re-entry below shows the position reset to the
			// map's start.
			Vector3 start = PlayerHeros.Player.Position;
			PlayerHeros.Player.Position = start + new Vector3(0f, 0f, 3f);
			Assert.Equal("Dungeon_0101", EngineLoop.ActiveScene);
			// Once inside, the server holds the map in field.json and the quest as current in
			// quests.json.
			Assert.Equal("map_0101", (string)ServerData("field.json")["map_id"]);
			Assert.Equal("Q0102", (string)ServerData("quests.json")["current"]);
			// The map's objects came with the entry, for the field's objects to take.
			Assert.Equal(4, RandomTile.ms_MapDataJson.GetArray("objects").Count);
			Assert.NotNull(RandomTile.ms_MapDataJson.GetArray("traps"));

			Click(DungeonPanel.Instance, "BtnExit");
			PopQuestRetire retire = Open<PopQuestRetire>();
			// Opening the retire popup alone has cleared the current quest on the server.
			Assert.Null(ServerData("quests.json")["current"]);
			Engine.Run(1f);
			// OnClosePopup is called directly after a second, with no button click.
			retire.OnClosePopup();
			BackToLobby();
			// The field's map_id is cleared on the server after the return to the lobby.
			RunUntil(() => ServerData("field.json")["map_id"] == null);

			PopQuestDetail.StartQuest(QuestData.GetData("Q0102"));
			InDungeon();
			Assert.Equal(start, PlayerHeros.Player.Position);
		}
		finally
		{
			SignOut();
		}
	}

	[Fact]
	public void AQuestWithNoMapIsNotStartedAndItsDetailSaysSoAndCanStartAgain()
	{
		SignIn();
		try
		{
			// Start on Q0202 opens a message box instead of a dungeon.
			PopQuestDetail detail = PopQuestDetail.Pop(QuestData.GetData("Q0202"), null);
			Click(detail.m_btnStart.gameObject);
			PopTitleMsgBox box = Open<PopTitleMsgBox>();
			Assert.Equal("まだ行けないクエストです。", UI_Utill.findGameObjectRecursively(box.gameObject, "_msg").GetComponent<UILabel>().text);
			// The detail stays, its Start button enabled again, and half a second later no quest
			// is current on the server.
			Assert.True(detail != null && detail.m_btnStart.isEnabled);
			Engine.Run(0.5f);
			Assert.Null(ServerData("quests.json")["current"]);
		}
		finally
		{
			SignOut();
		}
	}

	[Fact]
	public void AStartTheServerRefusesIsToldAndTheDetailCanStartAgain()
	{
		SignIn();
		try
		{
			// Q0101's entry cost becomes 99 runes; after Start a message box opens, the button is
			// enabled again and DungeonScene has no map.
			EditServerData("entry_costs.json", costs => costs["quests"]["Q0101"] = JsonNode.Parse("[{\"id\": \"rune\", \"amount\": 99}]"));
			PopQuestDetail detail = PopQuestDetail.Pop(QuestData.GetData("Q0101"), null);
			Click(detail.m_btnStart.gameObject);
			Open<PopTitleMsgBox>();
			Assert.True(detail.m_btnStart.isEnabled);
			Assert.Null(DungeonScene.ms_MapInfo);
		}
		finally
		{
			SignOut();
		}
	}

	// ---- Scripts ----

	[Fact]
	public void AClearedQuestsScriptButtonListsItsLines()
	{
		SignIn();
		try
		{
			PopQuest pop = PopQuest.Pop();
			RunUntil(() => Rows(pop.m_questList).Count > 0);
			// The first row is First Steps, shown cleared with rank S.
			GameObject cleared = Rows(pop.m_questList)[0];
			Assert.Equal("clear_rank_s", cleared.transform.Find("m_sprClear").GetComponent<UISprite>().spriteName);
			Click(cleared.transform.Find("m_btnScript").gameObject);
			PopQuestScript script = Open<PopQuestScript>();
			// One more frame lets the script list build its rows.
			EngineLoop.RunFrame();
			Assert.Equal("FirstSteps", script.m_lblTitle.text);
			GameObject line = Rows(script.m_scrList).Single();
			Assert.Equal("Smith", Label(line, "m_lblName"));
			Assert.Equal("Welcome,\ntraveller.", Label(line, "m_lblLines"));
		}
		finally
		{
			SignOut();
		}
	}

	[Fact]
	public void AQuestsListDialogueTypesItsLinesAndItsSkipStartsTheQuest()
	{
		SignIn();
		try
		{
			PopQuestDetail detail = PopQuestDetail.Pop(QuestData.GetData("Q0102"), null);
			Click(detail.m_btnStart.gameObject);
			PopScenarioScript script = Open<PopScenarioScript>();
			// The line is waited for in full; while the dialogue shows, no quest is current on the
			// server.
			RunUntil(() => script.m_Text.text == "Slimes are at\nthe gate again.");
			Assert.Equal("Smith", script.m_lblTitleLeft.text);
			Assert.Null(ServerData("quests.json")["current"]);

			// After Skip, the server marks Q0102 current and the dungeon loads.
			Click(script, "BtnSkip");
			RunUntil(() => (string)ServerData("quests.json")["current"] == "Q0102");
			InDungeon();
		}
		finally
		{
			SignOut();
		}
	}

	// ---- Open field ----

	[Fact]
	public void FieldMapPicksAFieldShowsItsDetailAndEventsAndItsChargeGoesIntoTheField()
	{
		SignIn();
		try
		{
			PopOpenField.Pop(null, false);
			PopOpenField map = Open<PopOpenField>();
			EngineLoop.RunFrame();
			// Each world button holds an instantiated OpenFieldTag(Clone); the second world's
			// shows its lock icon.
			Assert.Equal("Green Plains", Label(map.m_WorldButtons[0].gameObject, "OpenFieldTag(Clone)/m_FieldName"));
			Assert.True(map.m_WorldButtons[1].transform.Find("OpenFieldTag(Clone)/m_LockIcon").gameObject.activeSelf);

			// A drag on the map scrolls it, the map following the view's bar; let go, it rests there.
			UIProgressBar bar = map.m_scrollView.horizontalScrollBar;
			// A press, then three drags of -100 in x, bring the bar to 0.69; the map's x is then
			// -1280 × 0.69 ≈ -883.2, checked to one decimal, before and after release.
			map.m_ScrollArea.SendMessage("OnPress", true);
			for (int i = 0; i < 3; i++)
				map.m_ScrollArea.SendMessage("OnDrag", new Vector2(-100f, 0f));
			EngineLoop.RunFrame();
			Assert.Equal(0.69f, bar.value, 2);
			Assert.Equal(-1280f * bar.value, map.m_WorldMap.transform.localPosition.x, 1);
			map.m_ScrollArea.SendMessage("OnPress", false);
			Engine.Run(1f);
			Assert.Equal(0.69f, bar.value, 2);
			Assert.Equal(-1280f * bar.value, map.m_WorldMap.transform.localPosition.x, 1);

			Click(map.m_WorldButtons[0].gameObject);
			PopOpenFieldDetail detail = Open<PopOpenFieldDetail>();
			Assert.Equal("A quiet field.\nBeginners welcome.", detail.m_lblDesc.text);
			Assert.Equal("Lv 10", Label(detail.m_gridMonster.transform.GetChild(0).gameObject, "m_lblLevel"));
			// The event detail is open alongside the field detail with no further click.
			PopOpenFieldEventDetail events = Open<PopOpenFieldEventDetail>();
			Assert.Equal("A portal to a treasure room is open.\nGold gained +50%.\n", events.m_lblDesc1.text);
			Assert.Equal(2, events.m_portalGrid.transform.childCount);

			Click(detail.m_btnStart.gameObject);
			PopOpenFieldCharge charge = Open<PopOpenFieldCharge>();
			// The second bag button picks bag_2, which the server then records.
			Click(charge.m_btnBags[1].gameObject);
			Click(charge.m_btnStart.gameObject);
			InDungeon();
			Assert.True(DungeonScene.IsOpenField);
			Assert.Equal("Field_01", EngineLoop.ActiveScene);
			Assert.Equal("bag_2", (string)ServerData("field.json")["bag_id"]);
			// After the charge the server's inventory holds nine runes.
			Assert.Equal(9, (int)ServerData("inventory.json").AsArray().First(item => (string)item["id"] == "rune")["count"]);
			// The field's player stands where the field says.
			OtherPlayer alice = OtherPlayerManager.instance.FindOtherPlayer("2");
			Assert.Equal(new Vector3(3f, 0f, 4f), alice.Actor.transform.position);
		}
		finally
		{
			SignOut();
		}
	}

	// Into field_01 with bag_2 (8 slots), as the charge does.
	static void EnterField()
	{
		// Skips the UI: asks the server to start field_01 with bag_2, waits for the reply, then
		// sets the client state the charge sets (the picked bag and an emptied field inventory)
		// before loading the field's map.
		bool started = false;
		ClientNet.webServer.REQ_FreeFieldStart("field_01", "bag_2", (rcode, data) => started = true);
		RunUntil(() => started);
		PopOpenFieldCharge.selectBag = InvenBagData.GetData("bag_2").Clone();
		PlayerOpenFieldInventory.Clear();
		LobbyScene.GoToDungeon("map_field_01");
		InDungeon();
	}

	[Fact]
	public void FieldBagShowsItsSlotsAndItsExpansionIsPaidInGold()
	{
		SignIn();
		try
		{
			EnterField();
			Click(DungeonPanel.Instance.m_BattleGainItemUI);
			PopOpenFieldInven bag = Open<PopOpenFieldInven>();
			EngineLoop.RunFrame();
			Assert.Equal("0/8", bag.m_lblBagSize.text);
			Assert.Equal(9, Rows(bag.m_itemList).Count);

			// The expand turns 8 slots into 12; the server's gold and PlayerHeros.Gold both read
			// 900 afterwards, so the client follows the server's figure.
			Click(bag.m_itemList.m_btnExpandRoot);
			RunUntil(() => bag.m_lblBagSize.text == "0/12");
			Assert.Equal(900, (int)ServerData("account.json")["gold"]);
			Assert.Equal(12, (int)ServerData("field.json")["slot_count"]);
			Assert.Equal(900, PlayerHeros.Gold);
		}
		finally
		{
			SignOut();
		}
	}

	[Fact]
	public void FieldExitCollectsTheBagsGoldAndItemsAndMailsWhatDidNotFitThenLeaves()
	{
		SignIn();
		try
		{
			EnterField();
			// Mails are counted before the exit, so the two new ones can be told apart.
			int mails = ServerData("mails.json").AsArray().Count;
			EditServerData("field.json", field =>
			{
				field["gold"] = 250;
				// Nine single hoes and a sword: ten items for eight slots.
				field["items"] = JsonNode.Parse("[" + string.Join(",", Enumerable.Repeat("{\"id\": \"hoe\", \"type\": \"Material\", \"count\": 1}", 9))
					+ ", {\"id\": \"weapon_sword_02\", \"type\": \"Weapon\", \"count\": 1}]");
			});

			Click(DungeonPanel.Instance, "BtnExit");
			PopOpenFieldExit exit = Open<PopOpenFieldExit>();
			// Eight fit the bag (the hoes to their stack); the ninth hoe and the sword go to the mailbox.
			Assert.Equal(5 + 8, (int)ServerData("inventory.json").AsArray().First(item => (string)item["id"] == "hoe")["count"]);
			Assert.Equal(mails + 2, ServerData("mails.json").AsArray().Count);
			Assert.Equal(new[] { "hoe", "weapon_sword_02" }, PlayerInventory.CacheDropItemsToMail.Values.Select(info => info.Id));
			// CacheDropItems counts the eight that went to the inventory; CacheDropItemsToMail
			// holds the two that did not.
			Assert.Equal(8, PlayerInventory.CacheDropItems.Values.Sum());
			// The field's 250 gold is on the account as soon as the exit opens; the exit's own
			// gold label is read only after 3 seconds.
			Assert.Equal(1250, (int)ServerData("account.json")["gold"]);
			Assert.Empty(ServerData("field.json")["items"].AsArray());

			Engine.Run(3f);
			Assert.Equal("250", exit.m_gainGold.m_lblValue.text);
			Click(exit, "BtnClose");
			BackToLobby();
			Assert.Equal(1250, PlayerHeros.Gold);
		}
		finally
		{
			SignOut();
		}
	}

	// The lobby's way out to the field, 2.5 ahead of its start, as the Player builds it.
	static void LobbysExitToTheField()
	{
		GameObject exit = new GameObject("toOpenWorld");
		exit.transform.position = new Vector3(0f, 0f, 2.5f);
		BoxCollider box = exit.AddComponent<BoxCollider>();
		box.isTrigger = true;
		// A 4 × 2 × 1 box centred at z 2.5 spans z 2 to 3; the kinematic Rigidbody lets Unity
		// raise trigger events with the hero's collider.
		box.size = new Vector3(4f, 2f, 1f);
		exit.AddComponent<Rigidbody>().isKinematic = true;
		exit.AddComponent<Trigger_toOpenWorld>();
	}

	[Fact]
	public void LobbysExitToTheFieldOpensTheMapWhenTheHeroWalksInAndStepsItBack()
	{
		SignIn();
		try
		{
			LobbysExitToTheField();
			// After one MoveBack and half a second, the hero is short of the trigger and no map
			// opens.
			PlayerHeros.Player.SendMessage("MoveBack", "-1");
			Engine.Run(0.5f);
			Assert.Null(UnityEngine.Object.FindObjectOfType<PopOpenField>());
			PlayerHeros.Player.SendMessage("MoveBack", "-1");
			// The map opens, and the hero is stepped back out of the exit, to be moved again.
			Open<PopOpenField>();
			Engine.Run(1f);
			// Stepped back, the hero stands at z 1, before the trigger's near face at z 2, and has
			// control again.
			Assert.Equal(1f, PlayerHeros.Player.Position.z, 3);
			Assert.True(PlayerControlManager.IsControl);
		}
		finally
		{
			SignOut();
		}
	}

	// ---- Rules ----

	[Fact]
	public void SceneSlotShowsCompletionOfAnOpenSceneAndDimsAnUnopenedOrInactiveEventScene()
	{
		SignIn();
		try
		{
			// The first scene of chapter_01 is completed, its second scene's entry removed, and
			// the first event scene turned off while marked completed.
			EditServerData("quests.json", q =>
			{
				q["chapters"]["chapter_01"][0]["is_completed"] = true;
				q["chapters"]["chapter_01"].AsArray().RemoveAt(1);
				q["chapters"]["Event"][0]["is_active"] = false;
				q["chapters"]["Event"][0]["is_completed"] = true;
			});
			bool received = false;
			// The two chapters are fetched one after the other, the Event request started in
			// chapter_01's callback.
			QuestManager.GetSceneOpenInfoList("chapter_01", () => QuestManager.GetSceneOpenInfoList("Event", () => received = true));
			RunUntil(() => received);
			QuestChapterInfo chapter = QuestChapterData.InfoList[0];
			// An Event chapter is built on chapter_01's scene list, so the slot reads those scenes
			// against the Event data.
			QuestChapterInfo events = new QuestChapterInfo { Id = "Event", Scene = chapter.Scene };
			SceneSlot slot = EngineLoop.CreatePlaceholder("slot").AddComponent<SceneSlot>();

			slot.setData(chapter, chapter.Scene[0]);
			Assert.True(slot.m_sprComplete.gameObject.activeSelf);
			Assert.True(slot.m_btnThis.enabled);
			// With its server entry removed, the second scene shows no completion and its button
			// is off.
			slot.setData(chapter, chapter.Scene[1]);
			Assert.False(slot.m_sprComplete.gameObject.activeSelf);
			Assert.False(slot.m_btnThis.enabled);
			// An event scene off shows no completion and is dimmed.
			slot.setData(events, chapter.Scene[1]);
			Assert.False(slot.m_sprComplete.gameObject.activeSelf);
			Assert.True(slot.m_sprDimmed.gameObject.activeSelf);
		}
		finally
		{
			SignOut();
		}
	}

	[Fact]
	public void QuestSlotRanksAClearByItsDeathsAndDimsADeactiveQuest()
	{
		SignIn();
		try
		{
			QuestSlot slot = EngineLoop.CreatePlaceholder("slot").AddComponent<QuestSlot>();
			QuestInfo info = QuestData.GetData("Q0101");
			// dead_count 0 to 4 give S, A, B, B, C: the rank falls with deaths, B covering two and
			// three.
			string[] ranks = { "clear_rank_s", "clear_rank_a", "clear_rank_b", "clear_rank_b", "clear_rank_c" };
			for (int dead = 0; dead < ranks.Length; ++dead)
			{
				slot.setData(info, new RecvQuestInfo { quest_id = "Q0101", status = "Active", is_completed = true, dead_count = dead }, false);
				Assert.Equal(ranks[dead], slot.m_sprClear.spriteName);
			}
			Assert.True(slot.m_btnScript.gameObject.activeSelf);
			Assert.True(slot.GetComponent<UIButton>().enabled);

			// A Deactive quest flagged new still hides its new mark, clear sprite and script
			// button, and its button is off; its difficulty sprite still shows.
			slot.setData(info, new RecvQuestInfo { quest_id = "Q0101", status = "Deactive", is_new = true }, true);
			Assert.False(slot.GetComponent<UIButton>().enabled);
			Assert.False(slot.m_sprNew.gameObject.activeSelf);
			Assert.False(slot.m_sprClear.gameObject.activeSelf);
			Assert.False(slot.m_btnScript.gameObject.activeSelf);
			Assert.Equal("quest_difficulty_1", slot.m_sprDifficulty.spriteName);
		}
		finally
		{
			SignOut();
		}
	}

	[Fact]
	public void ChargeCostsTheBagsRunesLessARuneSaleAndStartsOnlyWithABagPickedAndTheRunesHeld()
	{
		SignIn();
		try
		{
			RecvFreeFieldinfo field = new RecvFreeFieldinfo { free_field_id = "field_01", is_open = true };
			field.events.Add(new RecvFreeFieldEvent { type = "RunDiscount", percent = 50, sec = 60 });
			// Four runes held and bag_2 set to cost 5; the finally sets the cost back to 1.
			PlayerInventory.GetItemByID("rune").Count = 4;
			InvenBagData.GetData("bag_2").RuneValue = 5;

			PopOpenFieldCharge charge = PopOpenFieldCharge.Pop(null, field);
			EngineLoop.RunFrame();
			// With no bag picked, Start is off.
			Assert.False(charge.m_btnStart.isEnabled);
			Assert.Equal("スロット数 : 8\nRune : 5", charge.m_btnBags[1].transform.Find("LabelDesc").GetComponent<UILabel>().text);

			// 1 × 5 runes, half of it on sale: 2 of the 4 held.
			Click(charge.m_btnBags[1].gameObject);
			// 5 × 50% is 2.5, shown as 2, which the 4 held cover.
			Assert.Equal("5", charge.m_lblNeedMaterial.text);
			Assert.Equal("2", charge.m_lblDiscountMaterial.text);
			Assert.True(charge.m_btnStart.isEnabled);

			// The first bag needs no runes, so Start is on.
			Click(charge.m_btnBags[0].gameObject);
			Assert.Equal("0", charge.m_lblNeedMaterial.text);
			Assert.True(charge.m_btnStart.isEnabled);

			// Without the sale, 5 is more than the 4 held.
			field.events.Clear();
			// Picking the bag again works the cost out anew without the sale; the sale label is
			// emptied.
			Click(charge.m_btnBags[1].gameObject);
			Assert.Equal(string.Empty, charge.m_lblDiscountMaterial.text);
			Assert.False(charge.m_btnStart.isEnabled);
		}
		finally
		{
			InvenBagData.GetData("bag_2").RuneValue = 1;
			SignOut();
		}
	}

	[Fact]
	public void FieldPlayersMoveFightAndLeaveAsTheFieldSays()
	{
		SignIn();
		try
		{
			// A second field player, usn 3, is added before entering, so it is there from the
			// start.
			EditServerData("field_players.json", players => players.AsArray().Add(JsonNode.Parse(
				"{\"usn\": \"3\", \"map_id\": \"map_field_01\", \"object_id\": 202, \"pos\": [-3.0, 0.0, 4.0]}")));
			EnterField();
			OtherPlayer alice = OtherPlayerManager.instance.FindOtherPlayer("2");
			Assert.NotNull(alice);
			CActor aliceActor = alice.Actor;
			CActor bruno = OtherPlayerManager.instance.FindOtherPlayer("3").Actor;
			// Waits until Bruno has a name label.
			RunUntil(() => Label_Nickname.Find(bruno) != null);

			EditServerData("field_players.json", players =>
			{
				// Alice moves and gains a monster id: the client moves her and puts her in battle
				// with that id.
				players[0]["pos"] = JsonNode.Parse("[5.0, 0.0, 6.0]");
				players[0]["monster_object_id"] = 77;
			});
			RunUntil(() => alice.Actor.transform.position == new Vector3(5f, 0f, 6f) && (alice as FieldOtherPlayer).IsBattle);
			Assert.Equal(77, (alice as FieldOtherPlayer).battleMonsterObjectId);

			// Removing the id ends her battle.
			EditServerData("field_players.json", players => players[0].AsObject().Remove("monster_object_id"));
			RunUntil(() => !(alice as FieldOtherPlayer).IsBattle);

			// Alice leaves, her model and name label with her; Bruno, who stays, is untouched.
			EditServerData("field_players.json", players => players.AsArray().RemoveAt(0));
			// aliceActor == null uses Unity's overloaded equality, which is true once the object
			// is destroyed.
			RunUntil(() => OtherPlayerManager.instance.FindOtherPlayer("2") == null && aliceActor == null);
			Assert.Null(Label_Nickname.Find(aliceActor));
			Assert.NotNull(bruno);
			Assert.Equal("Bruno", Label_Nickname.Find(bruno).m_Name.text);
		}
		finally
		{
			SignOut();
		}
	}

	[Fact]
	public void OldWellsQuestHasTheDungeonHudWhoseExitRetiresItBackToTheLobby()
	{
		SignIn();
		try
		{
			PopQuestDetail.StartQuest(QuestData.GetData("Q0201"));
			// This quest's scene is a ContinuousBattleScene, waited for in place of DungeonScene.
			RunUntil(() => ContinuousBattleScene.Instance != null && DungeonPanel.Instance != null);
			Engine.Run(0.5f);
			Assert.Equal("Q0201", (string)ServerData("quests.json")["current"]);

			Click(DungeonPanel.Instance, "BtnExit");
			PopQuestRetire retire = Open<PopQuestRetire>();
			Engine.Run(1f);
			Click(retire, "BtnClose");
			BackToLobby();
			Assert.Null(ServerData("quests.json")["current"]);
		}
		finally
		{
			SignOut();
		}
	}

	[Fact]
	public void FieldFightsWonOneAfterAnotherPutTheirGoldOnTheHudTheirGainsInTheFieldBagAndTheirExpOnTheExit()
	{
		SignIn();
		try
		{
			// A second slime stands further on; it gives eight hoes.
			EditServerData("maps.json", maps =>
			{
				// DeepClone keeps the edits off the first mob; the copy differs only in its object
				// id, z and battle items.
				JsonNode mob = maps["map_field_01"]["mobs"][0].DeepClone();
				mob["object_id"] = 6002;
				mob["pos"]["z"] = 6;
				mob["battle"]["items"] = JsonNode.Parse("[" + string.Join(",", Enumerable.Repeat("{\"id\": \"hoe\", \"type\": \"Material\", \"count\": 1}", 8)) + "]");
				maps["map_field_01"]["mobs"].AsArray().Add(mob);
			});
			EnterField();
			CActor hero = PlayerHeros.Player;
			CFieldMonster slime = null;
			// One fight: the hero steps onto a field monster found by FindObjectOfType, recorded
			// in slime; the run waits for turn 1, targets enemy cell 4, waits for the attack
			// animation, sends its hit1 event and waits for the battle's end.
			Action fight = () =>
			{
				slime = UnityEngine.Object.FindObjectOfType<CFieldMonster>();
				hero.Position = slime.Position;
				RunUntil(() => BattleManager.IsBattle && BattleManager.instance.TurnCount == 1);
				BattleManager.instance.GetCell(BattleCell.TeamTypes.Enemy, 4).SendMessage("OnClick");
				RunUntil(() => hero.m_CurrentAttack != null && hero.IsPlayingAnimation(hero.m_CurrentAttack.VisualInfo.AnimClip));
				// The hit1 animation event is sent directly.
				hero.SendMessage("On_Event", "hit1");
				RunUntil(() => BattleManager.IsBattleEnd);
			};
			fight();

			// The first win gives 40 gold and 5 elite points; the bag then holds two items, hoe
			// and rune.
			Assert.Equal("40", DungeonPanel.Instance.m_BattleGainItemUI.GetComponent<BattleGainItemUI>().m_Gold.m_lblValue.text);
			Assert.Equal(5, PlayerOpenFieldInventory.ElitePoint);
			Click(DungeonPanel.Instance.m_BattleGainItemUI);
			PopOpenFieldInven bag = Open<PopOpenFieldInven>();
			EngineLoop.RunFrame();
			Assert.Equal("2/8", bag.m_lblBagSize.text);
			Assert.Equal("40", bag.m_gainGold.m_lblValue.text);
			Assert.Equal(new[] { "hoe", "rune" }, ServerData("field.json")["items"].AsArray().Select(item => (string)item["id"]));
			Assert.Equal(40, (int)ServerData("field.json")["gold"]);
			Click(bag, "BtnClose");

			// The field goes on, its view back: the hero where it stood, the slime gone. The other slime's fight adds to the
			// bag past its slots, which a grow shows; the exit shows the account with both wins' exp.
			RunUntil(() => !BattleManager.IsBattle);
			Assert.False(BattlePanel.Instance.gameObject.activeSelf);
			// hero.Position was set to the slime's before the fight, so equal positions mean the
			// return left the hero in place.
			Assert.Equal(slime.Position, hero.Position);
			Assert.False(slime.IsActive);
			fight();
			RunUntil(() => !BattleManager.IsBattle);
			// 80 gold is 40 per win, and the bag holds 10 items, the 2 from before and the 8 hoes,
			// in 8 slots.
			Assert.Equal("80", DungeonPanel.Instance.m_BattleGainItemUI.GetComponent<BattleGainItemUI>().m_Gold.m_lblValue.text);
			Assert.Equal(10, ServerData("field.json")["items"].AsArray().Count);
			Click(DungeonPanel.Instance.m_BattleGainItemUI);
			bag = Open<PopOpenFieldInven>();
			EngineLoop.RunFrame();
			Assert.Equal("10/8", bag.m_lblBagSize.text);
			Click(bag.m_itemList.m_btnExpandRoot);
			RunUntil(() => bag.m_lblBagSize.text == "10/12");
			Engine.Run(2f);
			// The two items past the old eight slots take new ones; two stay empty.
			Assert.Equal(new[] { true, true, false, false }, Enumerable.Range(8, 4).Select(i => bag.m_itemList.GetItem(i).transform.Find("MaterialIcon").gameObject.activeSelf));
			Click(DungeonPanel.Instance, "BtnExit");
			PopOpenFieldExit exit = Open<PopOpenFieldExit>();
			// The exp of both wins shows as 20/100 on the exit.
			RunUntil(() => exit.m_charResult.m_lblAccountEXP.text == "20/100");

			// Back in the lobby the hero stands at its start, short of its exit to the field: no field map opens.
			EngineLoop.RegisterScene("Lobby", () =>
			{
				// Lobby is registered again to build a LobbyScene and its field exit, so the
				// return exercises the trigger.
				s_lobby = true;
				EngineLoop.CreatePlaceholder("Lobby").AddComponent<LobbyScene>();
				LobbysExitToTheField();
			});
			Click(exit, "BtnClose");
			BackToLobby();
			Engine.Run(1f);
			Assert.Equal(Vector3.zero, hero.Position);
			Assert.Null(UnityEngine.Object.FindObjectOfType<PopOpenField>());
		}
		finally
		{
			SignOut();
		}
	}

	[Fact]
	public void AQuestWithNoKillGoalFightsNothingOnAutoAndTheHudsAutoButtonStartsAndStopsTheWalkAndTheAutoQuestFromAQuestsStartWalksToItsSlimeFightsItClearsTheQuestAndGoesIntoTheNextQuestItsHudsGoldAtZero()
	{
		SignIn();
		// A log build: the dungeon HUD has the debug overlay's button.
		A2X.SetLog(true);
		try
		{
			// The slime's battle holds one slime, felled by the hero's first blow.
			EditServerData("maps.json", maps => maps["map_0101"]["mobs"][0]["battle"]["mobs"] = JsonNode.Parse(
				"[{\"object_id\": 5101, \"id\": \"mon_slime\", \"cell\": 4, \"hp\": 100, \"max_hp\": 100, \"atk\": 100, \"def\": 10}]"));
			// First Steps has no kill goal: auto play walks to no monster.
			PopQuestDetail.StartQuest(QuestData.GetData("Q0101"));
			DungeonScene firstSteps = InDungeon();
			CActor hero = PlayerHeros.Player;
			Click(DungeonPanel.Instance, "AutoBtnPanel/autoToggle");
			Engine.Run(3f);
			// Three seconds of auto play leave the hero at z 0 with no battle.
			Assert.Equal(0f, hero.Position.z);
			Assert.False(BattleManager.IsBattle);
			Click(DungeonPanel.Instance, "AutoBtnPanel/autoToggle");

			PopQuestDetail.StartQuest(QuestData.GetData("Q0102"));
			// Starting another quest from inside the dungeon destroys the old DungeonScene first,
			// seen through Unity's null check.
			RunUntil(() => firstSteps == null);
			InDungeon();
			Click(DungeonPanel.Instance, "AutoBtnPanel/autoToggle");
			// Auto play walks the hero past z 1; the second toggle stops it, and QuestManager no
			// longer reports auto.
			RunUntil(() => hero.Position.z > 1f);
			Click(DungeonPanel.Instance, "AutoBtnPanel/autoToggle");
			Assert.False(QuestManager.instance.isNowAuto());

			// The debug overlay's auto quest (DebugBtns, then AutoQuest) walks on to the slime; after the hit, the clear and
			// the result pass on their own and Next starts Well Water, its HUD's gold at 0.
			Click(DebugButton.instance.gameObject);
			PopDebug debug = Open<PopDebug>();
			EngineLoop.RunFrame();
			// Items 0 and 3 are used by position; the label check makes sure index 3 is the auto
			// quest toggle before it is clicked.
			Click(debug.m_btnListView.GetItem(0));
			Assert.Equal("AutoQuest Off", UI_Utill.GetComponentRecursively<UILabel>(debug.m_btnListView.GetItem(3)).text);
			Click(debug.m_btnListView.GetItem(3));
			RunUntil(() => BattleManager.IsBattle && BattleManager.instance.TurnCount == 1);
			BattleManager.instance.GetCell(BattleCell.TeamTypes.Enemy, 4).SendMessage("OnClick");
			RunUntil(() => hero.m_CurrentAttack != null && hero.IsPlayingAnimation(hero.m_CurrentAttack.VisualInfo.AnimClip));
			hero.SendMessage("On_Event", "hit1");
			// The clear, the result and Next run on their own; the wait ends in Continuous_0102
			// with its HUD up.
			RunUntil(() => EngineLoop.ActiveScene == "Continuous_0102" && DungeonPanel.Instance != null);
			Assert.True((bool)ServerData("quests.json")["scenes"]["scene_0101"][1]["is_completed"]);
			Assert.Equal("Q0201", (string)ServerData("quests.json")["current"]);
			Assert.Equal("0", DungeonPanel.Instance.m_BattleGainItemUI.GetComponent<BattleGainItemUI>().m_Gold.m_lblValue.text);
		}
		finally
		{
			// Auto quest, log mode and the debug menu pref are undone before SignOut, so the next
			// test starts without them.
			QuestManager.instance.StopAutoQuest();
			A2X.SetLog(false);
			ExtendPlayerPrefs.DeleteKey("dbg_menu");
			SignOut();
		}
	}
}
