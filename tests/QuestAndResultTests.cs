using static TestServer;
using System;
using System.Text.Json.Nodes;
using fastJSON;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class QuestAndResultTests
{
	static JsonNode ServerQuest(string scene, string questId)
	{
		foreach (JsonNode quest in ServerData("quests.json")["scenes"][scene].AsArray())
		{
			if ((string)quest["quest_id"] == questId)
				return quest;
		}
		return null;
	}

	// The signed-in player: a hero, the account the server holds, and an empty party.
	static void SignIn()
	{
		PlayerHeros.Player = ActorManager.CreateHero<CHero>("Man");
		PlayerHeros.Player.Status.JOB = "Paladin";
		PlayerHeros.Account = new AccountInfo();
		PlayerHeros.Account.SetData(JSON.Parse(ServerData("account.json").ToJsonString()), true);
		PlayerHeros.partyGroup = new PartyGroup { Index = 1 };
	}

	static void SignOut()
	{
		PlayerHeros.Player = null;
		PlayerHeros.Account = null;
		PlayerHeros.partyGroup = null;
		QuestManager.m_curQuestInfo = null;
		QuestManager.m_progressQuestInfo = null;
		QuestManager.ClearAllData();
	}

	static void StartQuest(string questId)
	{
		bool started = false;
		QuestManager.StartQuest(QuestData.GetData(questId), (r, d) => started = true);
		TestServer.RunUntil(() => started);
	}

	// ---- QuestManager ----

	[Fact]
	public void ChapterAndQuestListsAreCachedAndTheStartReplyMergesIntoTheCache()
	{
		Engine.NewScene();
		LoadTables();
		GameServer.Server server = StartServer();
		try
		{
			SignIn();
			QuestManager.ClearAllData();
			Assert.Null(QuestManager.GetSceneOpenInfo("chapter_01", "scene_0101"));

			bool received = false;
			QuestManager.GetSceneOpenInfoList("chapter_01", () => received = true);
			TestServer.RunUntil(() => received);
			Assert.True(QuestManager.GetSceneOpenInfo("chapter_01", "scene_0102").is_active);
			Assert.Null(QuestManager.GetSceneOpenInfo("chapter_01", "scene_0999"));

			// A chapter asked for again answers from the cache at once, without asking the server.
			EditServerData("quests.json", q => q["chapters"]["chapter_01"][1]["is_active"] = false);
			received = false;
			QuestManager.GetSceneOpenInfoList("chapter_01", () => received = true);
			Assert.True(received);
			Assert.True(QuestManager.GetSceneOpenInfo("chapter_01", "scene_0102").is_active);

			received = false;
			QuestManager.GetQuestList("scene_0101", () => received = true, false);
			TestServer.RunUntil(() => received);
			RecvQuestInfo cached = QuestManager.GetQuestInfo("scene_0101", "Q0102");
			Assert.True(cached.is_new);
			Assert.Equal(0, cached.success_count);
			Assert.True(QuestManager.GetQuestInfo("scene_0101", "Q0101").is_completed);

			// Starting: the reply's record replaces the cached one, becomes the progress quest,
			// the last played quest is saved, and a new quest is confirmed.
			EditServerData("quests.json", q => ServerQuestIn(q, "scene_0101", "Q0102")["dead_prog_count"] = 2);
			StartQuest("Q0102");
			Assert.Equal("Q0102", ExtendPlayerPrefs.GetString("lastPlayQuestID", ""));
			Assert.Equal("Q0102", QuestManager.m_curQuestInfo.Id);
			RecvQuestInfo merged = QuestManager.GetQuestInfo("scene_0101", "Q0102");
			Assert.NotSame(cached, merged);
			Assert.Same(QuestManager.m_progressQuestInfo, merged);
			Assert.Equal(2, merged.dead_prog_count);
			Assert.Equal("Q0102", (string)ServerData("quests.json")["current"]);
			TestServer.RunUntil(() => !merged.is_new);
			Assert.False((bool)ServerQuest("scene_0101", "Q0102")["is_new"]);

			// An update counts the objective on the server and hands its reply back.
			JsonData updated = null;
			QuestManager.UpdateQuest(QuestData.GetData("Q0102"), 0, (r, d) => updated = d);
			TestServer.RunUntil(() => updated != null);
			Assert.Equal(1, (int)ServerQuest("scene_0101", "Q0102")["objectives"][0]["count"]);
			Assert.Equal("mon_slime", ((JsonData)((JsonData)updated.GetObject("quest").GetObject("objectives"))[0]).GetString("id"));

			// A forced refresh asks the server again; an unforced one keeps the cache.
			EditServerData("quests.json", q => ServerQuestIn(q, "scene_0101", "Q0101")["success_count"] = 5);
			received = false;
			QuestManager.GetQuestList("scene_0101", () => received = true, false);
			Assert.True(received);
			Assert.Equal(1, QuestManager.GetQuestInfo("scene_0101", "Q0101").success_count);
			received = false;
			QuestManager.GetQuestList("scene_0101", () => received = true, false, true);
			TestServer.RunUntil(() => received);
			Assert.Equal(5, QuestManager.GetQuestInfo("scene_0101", "Q0101").success_count);

			// ClearAllData empties both caches.
			QuestManager.ClearAllData();
			Assert.Null(QuestManager.GetSceneOpenInfo("chapter_01", "scene_0101"));
			Assert.Null(QuestManager.GetQuestInfo("scene_0101", "Q0101"));
		}
		finally
		{
			SignOut();
			server.Stop();
		}
	}

	static JsonNode ServerQuestIn(JsonNode quests, string scene, string questId)
	{
		foreach (JsonNode quest in quests["scenes"][scene].AsArray())
		{
			if ((string)quest["quest_id"] == questId)
				return quest;
		}
		return null;
	}

	// ---- The result popup ----

	[Fact]
	public void QuestResultRevealsExpGoldAndItemsAfterItsTiming()
	{
		Engine.NewScene();
		LoadTables();
		GameServer.Server server = StartServer();
		try
		{
			SignIn();
			QuestManager.ClearAllData();
			StartQuest("Q0102");
			TestServer.RunUntil(() => !QuestManager.m_progressQuestInfo.is_new);
			// The server counts this clear as the second, which pays Q0102's Rewards (100 gold);
			// the account reaches 150 exp.
			EditServerData("quests.json", q => ServerQuestIn(q, "scene_0101", "Q0102")["success_count"] = 1);
			EditServerData("account.json", a => a["exp"] = 150);

			// The dungeon HUD counted 250 gold during the battles.
			var hud = new GameObject("DungeonPanel").AddComponent<DungeonPanel>();
			hud.m_BattleGainItemUI = new GameObject("GainItems");
			var gained = hud.m_BattleGainItemUI.AddComponent<BattleGainItemUnit_Gold>();
			gained.m_lblValue = new GameObject("Value").AddComponent<UILabel>();
			gained.AddValue(250);

			JsonData reply = null;
			ClientNet.webServer.REQ_QuestComplete("Q0102", (r, d) => reply = d);
			TestServer.RunUntil(() => reply != null);
			// Items that did not fit the bag come back as mail.
			reply.Add("mail_items", JSON.Parse("[{\"type\": \"Material\", \"id\": \"leader_soulstone\", \"amount\": 2}]"));

			bool ended = false;
			EventManager.addEventListener("PopQuestResult End", e => { EventManager.removeEventListener(e); ended = true; });
			PopQuestResult pop = null;
			PopQuestResult.Pop(reply, p =>
			{
				// The prefab's four rank effects, hidden as Awake hides them (a placeholder has none).
				p.m_rankEffect = new GameObject[4];
				for (int i = 0; i < 4; i++)
				{
					p.m_rankEffect[i] = new GameObject("rank" + i);
					p.m_rankEffect[i].transform.SetParent(p.transform, false);
					p.m_rankEffect[i].SetActive(false);
				}
				// The guide button's icon.
				new GameObject("SpriteIcon").AddComponent<UISprite>().transform.SetParent(p.m_btnGuid.transform, false);
				pop = p;
			});
			TestServer.RunUntil(() => pop != null);
			Assert.Equal(150, PlayerHeros.EXP);
			Assert.Equal(2, QuestManager.m_progressQuestInfo.success_count);

			// Before its timing nothing is shown.
			Engine.Run(0.5f);
			Assert.False(pop.m_charResult.gameObject.activeSelf);
			Assert.False(pop.m_reward.activeSelf);
			Assert.False(pop.m_btnRoot.activeSelf);
			Assert.Equal(0, pop.m_gridReward.transform.childCount);

			TestServer.RunUntil(() => ended);
			Assert.True(pop.m_rankEffect[0].activeSelf);
			Assert.False(pop.m_rankEffect[1].activeSelf);
			// Account exp: level 2 spans 100..300, so 150 shows 50/200, and the rank label climbed 1 -> 2.
			Assert.True(pop.m_charResult.gameObject.activeSelf);
			Assert.Equal("50/200", pop.m_charResult.m_lblAccountEXP.text);
			Assert.Equal("2", pop.m_charResult.m_lblAccountRank.text);
			Assert.True(pop.m_reward.activeSelf);
			Assert.Equal("250", pop.m_gainGold.m_lblValue.text);
			Assert.False(pop.m_gainElite.gameObject.activeSelf);

			// The gold reward and the mailed item, in order, each a real icon in place of its placeholder.
			Assert.Equal(2, pop.m_gridReward.transform.childCount);
			MaterialIcon gold = pop.m_gridReward.transform.Find("00").GetComponent<MaterialIcon>();
			MaterialIcon mailed = pop.m_gridReward.transform.Find("01").GetComponent<MaterialIcon>();
			Assert.NotNull(gold);
			Assert.NotNull(mailed);
			Assert.True(pop.m_btnRoot.activeSelf);
		}
		finally
		{
			if (DungeonPanel.Instance != null)
				UnityEngine.Object.Destroy(DungeonPanel.Instance.gameObject);
			PlayerInventory.Clear();
			SignOut();
			server.Stop();
		}
	}

	// ---- Login: the auth reply ----

	// The login scene, its server list pointed at the server stand-in.
	static LoginScene OpenLogin(GameServer.Server server)
	{
		ClientNet.InitNet();
		ClientNet.webServer.BaseURL = null;
		// After the settings' one load, which would set it back to the built-in server list.
		GameSetting.Init();
		GameSetting.ConnectInitURL = "http://127.0.0.1:" + server.Port + "/init";
		EngineLoop.RegisterScene("Login", () => EngineLoop.CreatePlaceholder("Login").AddComponent<LoginScene>());
		SceneManager.LoadScene("Login");
		EngineLoop.RunFrame();
		Assert.NotNull(LoginScene.Instance);
		ClientNet.webServer.BaseURL = "http://127.0.0.1:" + server.Port + "/api";
		return LoginScene.Instance;
	}

	[Fact]
	public void AnUnknownDeviceIsCreatedThenSignsInSavesTheAccountAndGoesToTheLobby()
	{
		Engine.NewScene();
		LoadTables();
		GameServer.Server server = TestServer.Start();
		string language = LocalizeManager.CurrentLanguage;
		bool lobby = false;
		EngineLoop.RegisterScene("Loading", () => EngineLoop.CreatePlaceholder("LoadingScene").AddComponent<LoadingScene>());
		EngineLoop.RegisterScene("Lobby", () => lobby = true);
		try
		{
			UserAccount.ClearSavingAccount();
			LoginScene scene = OpenLogin(server);
			LoginScene.IsThisNewAccount = false;
			LoginScene.CharacterLoginRcode = -100;
			UserAccount.accountID = "device-new";
			UserAccount.accountTYPE = "Google";
			UserAccount.USN = "";

			ClientNet.webServer.REQ_Auth(scene.On_Auth);
			TestServer.RunUntil(() => LoginScene.CharacterLoginRcode != -100);

			// 1000 registered the device on the server, then the second auth answered 0.
			JsonNode device = ServerData("devices.json")[0];
			Assert.Equal("device-new", (string)device["platform_id"]);
			Assert.Equal("Google", (string)device["platform_type"]);
			Assert.True(LoginScene.IsThisNewAccount);
			Assert.NotEmpty(UserAccount.AuthToken);
			Assert.Equal(UserAccount.AuthToken, (string)device["auth_token"]);
			Assert.Equal(server.Port + 1, UserAccount.LobbyPORT);

			// The account is saved, as a restart finds it.
			UserAccount.accountID = UserAccount.USN = null;
			UserAccount.LoadAccount();
			Assert.Equal("device-new", UserAccount.accountID);
			Assert.Equal("1", UserAccount.USN);

			// Tables are loaded, so the character login follows, and the finished tutorial leads to the lobby.
			Assert.Equal(0, LoginScene.CharacterLoginRcode);
			Assert.Equal("Hero", PlayerHeros.Account.nick_name);
			TestServer.RunUntil(() => lobby);
			Assert.Equal("Lobby", EngineLoop.ActiveScene);
			Engine.Run(1.1f);
		}
		finally
		{
			ClientNet.webSocket.Disconnect();
			// No fade of this login may go on into later tests.
			UnityEngine.Object.DestroyImmediate(AutoFade.instance.gameObject);
			Engine.NewScene();
			LocalizeManager.CurrentLanguage = language;
			UserAccount.ClearSavingAccount();
			if (PlayerHeros.Player != null)
				UnityEngine.Object.Destroy(PlayerHeros.Player.gameObject);
			SignOut();
			server.Stop();
		}
	}

	[Fact]
	public void AnAuthErrorShowsItsMessage()
	{
		Engine.NewScene();
		LoadTables();
		GameServer.Server server = TestServer.Start();
		string language = LocalizeManager.CurrentLanguage;
		try
		{
			LoginScene scene = OpenLogin(server);
			LocalizeManager.CurrentLanguage = "jpn";
			UserAccount.accountID = "device-1";
			Assert.Null(UnityEngine.Object.FindObjectOfType<PopTitleMsgBox>());

			scene.On_Auth(WebServer.NETWORK_ERROR, null);
			PopTitleMsgBox box = UnityEngine.Object.FindObjectOfType<PopTitleMsgBox>();
			Assert.NotNull(box);
			Assert.Equal("サーバーに接続できません。", box._msg.text);
			Assert.True(box._btnOk.gameObject.activeSelf);
			Assert.False(box._btnCancel.gameObject.activeSelf);
			// Nothing was saved or created.
			Assert.Empty(ServerData("devices.json").AsArray());
		}
		finally
		{
			ClientNet.webSocket.Disconnect();
			// No fade of this login may go on into later tests.
			UnityEngine.Object.DestroyImmediate(AutoFade.instance.gameObject);
			Engine.NewScene();
			LocalizeManager.CurrentLanguage = language;
			server.Stop();
		}
	}
}
