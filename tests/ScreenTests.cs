/*
 * End-to-end tests drive the mailbox, achievement, attendance and loading-screen popups against
 * the local game server from StartServer, whose state lives in JSON files under
 * TestServer.DataFolder. Each test starts a fresh scene, loads the tables, seeds server files,
 * signs a player in, opens a popup and then pumps the engine with Engine.Run or RunUntil until the
 * server's replies have landed. The signed-in player lives in static PlayerHeros fields that
 * outlive a test. For that reason every test clears them and stops the server in a finally block.
 */
using static TestServer;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using fastJSON;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ScreenTests
{
	/// <summary>
	/// Replaces the whole data file on disk, so the server reads these records on its next request;
	/// nothing is merged with the old contents.
	/// </summary>
	static void SetServerData(string file, JsonNode node)
	{
		File.WriteAllText(Path.Combine(TestServer.DataFolder, file), node.ToJsonString());
	}

	/// <summary>
	/// Fills the static PlayerHeros fields that the popups read: a fresh hero and an AccountInfo
	/// parsed from the given account JSON text; SignOut must undo this because the statics survive
	/// into the next test.
	/// </summary>
	static void SignIn(string account)
	{
		PlayerHeros.Player = ActorManager.CreateHero<CHero>("Man");
		PlayerHeros.Player.Status.NAME = "Hero";
		PlayerHeros.Player.Status.JOB = "Paladin";
		PlayerHeros.Account = new AccountInfo();
		PlayerHeros.Account.SetData(JSON.Parse(account), true);
	}

	static void SignOut()
	{
		PlayerHeros.Player = null;
		PlayerHeros.Account = null;
	}

	// The rows a list view has bound, in order, as the component T on each.
	static List<T> Rows<T>(CUIListView view) where T : Component
	{
		// Inactive items are skipped, so the result holds only the rows in use, in the order
		// GetList returns them; GetComponentRecursively finds T anywhere under each item.
		var rows = new List<T>();
		foreach (CListViewItem item in view.GetList())
		{
			if (item.m_GameObject.activeSelf)
				rows.Add(UI_Utill.GetComponentRecursively<T>(item.m_GameObject));
		}
		return rows;
	}

	// ---- Mailbox ----

	static JsonObject Mail(string id, string desc, int gold)
	{
		// A gold-only System mail in the shape of the server's mail file; the item block and the
		// other currencies are zero, is_new lights the row's new sprite and limited_time is what
		// the row's time label shows.
		return new JsonObject
		{
			["id"] = id, ["type"] = "System", ["sub_type"] = "", ["desc"] = desc, ["goods_type"] = "Gold",
			["item"] = new JsonObject { ["amount"] = 0, ["quality"] = "", ["id"] = "", ["item_type"] = "" },
			["gold"] = gold, ["crystal"] = 0, ["friend_point"] = 0, ["elite_point"] = 0,
			["limited_time"] = "2099-12-31 23:59:59", ["is_new"] = true, ["metadata"] = new JsonObject(),
		};
	}

	static int Gold(JsonNode account)
	{
		// A missing gold key counts as 0.
		return (int?)account["gold"] ?? 0;
	}

	[Fact]
	public void MailboxPagesThroughTheServersMailAndAReceivedMailLeavesWithItsGold()
	{
		Engine.NewScene();
		LoadTables();
		GameServer.Server server = StartServer();
		try
		{
			// Twelve mails: two pages of ten.
			JsonArray mails = ServerData("mails.json").AsArray();
			// The server file already holds three mails, so adding mail_04 to mail_12 (nine more)
			// makes the twelve the test expects; each gives 10 gold per index, for example mail_07
			// gives 70.
			for (int i = 4; i <= 12; i++)
				mails.Add(Mail("mail_" + i.ToString("00"), "Gift " + i, 10 * i));
			SetServerData("mails.json", mails);
			SignIn(ServerData("account.json").ToJsonString());
			int goldBefore = Gold(ServerData("account.json"));

			PopPost.Pop();
			PopPost pop = Open<PopPost>();
			Assert.Equal(12, pop.OnGetItemCount());
			List<PostSlot> rows = Rows<PostSlot>(pop.m_ListView);
			Assert.NotEmpty(rows);
			Assert.Equal("Welcome gift", rows[0].m_lblDesc.text);
			Assert.Equal("2099-12-31 23:59:59", rows[0].m_lblTime.text);
			Assert.True(rows[0].m_sprNew.gameObject.activeSelf);
			Assert.Equal("mail_01", rows[0].m_noti.id);

			// The receive button of the first row.
			rows[0].m_btnRecv.SendMessage("OnClick");
			// RunUntil pumps the engine until the receive reply has removed the row, taking the
			// count from 12 to 11.
			TestServer.RunUntil(() => pop.OnGetItemCount() == 11);
			Assert.DoesNotContain("mail_01", ServerData("mails.json").AsArray().Select(m => (string)m["id"]));
			// The welcome gift in the server's file carries 1000 gold, credited on the server's
			// account record rather than only on the client.
			Assert.Equal(goldBefore + 1000, Gold(ServerData("account.json")));
			Assert.Equal("Tools for the road", Rows<PostSlot>(pop.m_ListView)[0].m_lblDesc.text);

			// The item mail's three hoes go to the server's inventory.
			int HoeCount() => ServerData("inventory.json").AsArray().Where(i => (string)i["id"] == "hoe").Sum(i => (int?)i["count"] ?? 0);
			int hoes = HoeCount();
			Rows<PostSlot>(pop.m_ListView)[0].m_btnRecv.SendMessage("OnClick");
			TestServer.RunUntil(() => pop.OnGetItemCount() == 10);
			Assert.Equal(hoes + 3, HoeCount());
			Assert.Equal("Thanks for playing", Rows<PostSlot>(pop.m_ListView)[0].m_lblDesc.text);
			// Ten mails are left, so the list's item template is no longer active.
			Assert.False(pop.m_ListView.m_Item.activeSelf);

			// The server gone, the list asked for again fails, and the wait indicator goes.
			server.Stop();
			PopPost.Pop();
			Assert.NotNull(UnityEngine.Object.FindObjectOfType<WaitPrgs>());
			TestServer.RunUntil(() => UnityEngine.Object.FindObjectOfType<WaitPrgs>() == null);
		}
		finally
		{
			SignOut();
			server.Stop();
		}
	}

	// ---- Achievements ----

	// The achievement table with three more Daily rows: Early (Order 0), Streak (Order 2) and
	// Once (Order 3, a single mission of 5).
	static void LoadDailyAchievements()
	{
		// The base table comes from the project's Resources folder; the three added Daily rows are
		// appended and the whole array is reloaded into AchievementData through fastJSON.
		string file = File.ReadAllText(Path.Combine(ResourcesFolder(), "AchievementInfo.json"));
		JsonArray table = JsonNode.Parse(file).AsArray();
		JsonNode Row(string id, int pk, string name, int order, params int[] objectives)
		{
			// Row builds one mission per objective, each titled with the name and objective and
			// rewarding 100 gold, so ac_once gets the single mission "Once 5".
			var missions = new JsonArray();
			foreach (int objective in objectives)
			{
				missions.Add(new JsonObject
				{
					["Title"] = name + " " + objective, ["Objective"] = objective, ["RewardRankExp"] = 0,
					["Reward"] = new JsonObject { ["Type"] = "Gold", ["SubType"] = "", ["Id"] = "gold", ["Amount"] = 100 },
				});
			}
			return new JsonObject { ["Id"] = id, ["PK"] = pk, ["Name"] = name, ["CategoryId"] = "Daily", ["Order"] = order, ["Missions"] = missions };
		}
		table.Add(Row("ac_early", 10, "Early", 0, 1));
		table.Add(Row("ac_streak", 11, "Streak", 2, 3));
		table.Add(Row("ac_once", 12, "Once", 3, 5));
		AchievementData.LoadData(JSON.Parse(table.ToJsonString()));
	}

	static string ResourcesFolder()
	{
		// Climbs from the test binary folder until one holds Game.sln; if none does,
		// GetDirectoryName finally returns null and the next Path.Combine throws.
		string root = AppContext.BaseDirectory;
		while (!File.Exists(Path.Combine(root, "Game.sln")))
			root = Path.GetDirectoryName(root);
		return Path.Combine(root, "Assembly-CSharp", "Resources");
	}

	static List<string> Titles(PopAchievement pop)
	{
		return Rows<AchievementSlot>(pop.m_ListView).Select(s => s.m_lblTitle.text).ToList();
	}

	[Fact]
	public void AchievementsListCompletedFirstAndAClaimedOneIsRewardedAndSinks()
	{
		Engine.NewScene();
		LoadTables();
		GameServer.Server server = StartServer();
		try
		{
			LoadDailyAchievements();
			// A minimal account is enough here; the achievement states come from the server file
			// written below.
			SignIn(@"{""level"": 1, ""exp"": 0}");
			// Regular in progress, Early all claimed, Once done but not claimed, Streak not started.
			SetServerData("achievements.json", JsonNode.Parse(@"[
				{""achievement_id"": ""ac_login_01"", ""count"": 3, ""completed_steps"": [0]},
				{""achievement_id"": ""ac_early"", ""count"": 1, ""completed_steps"": [0]},
				{""achievement_id"": ""ac_once"", ""count"": 5, ""completed_steps"": []}]"));

			PopAchievement.Pop(null);
			PopAchievement pop = Open<PopAchievement>();
			Engine.Run(0.05f);
			// The Daily tab, which has a reward to claim, is open.
			Assert.True(pop.m_togDaily.value);
			// The expected order puts Once (done but not claimed) first, Regular (in progress) and
			// Streak (not started) next, and Early (all claimed) last.
			Assert.Equal(new[] { "Once", "Regular", "Streak", "Early" }, Titles(pop));
			AchievementSlot once = Rows<AchievementSlot>(pop.m_ListView)[0];
			Assert.True(once.m_btnReward.gameObject.activeSelf);
			Assert.False(once.m_sprComplete.gameObject.activeSelf);
			// Regular's row shows its server count of 3 against the objective of its next mission
			// after step 0.
			Assert.Equal("3/7", Rows<AchievementSlot>(pop.m_ListView)[1].m_lblPrgs.text);

			once.OnClickReward();
			// The client state is awaited first, so the server file is read only after the claim
			// reply has arrived.
			TestServer.RunUntil(() => AchievementManager.CurState("ac_once") == AC_CurType.REWARDED);
			Engine.Run(0.05f);
			JsonNode record = ServerData("achievements.json").AsArray().First(a => (string)a["achievement_id"] == "ac_once");
			// Claiming Once's only mission records step 0 as completed.
			Assert.Equal(new[] { 0 }, record["completed_steps"].AsArray().Select(s => (int)s));
			Assert.Equal(new[] { "Regular", "Streak", "Early", "Once" }, Titles(pop));
			AchievementSlot claimed = Rows<AchievementSlot>(pop.m_ListView)[3];
			Assert.True(claimed.m_sprComplete.gameObject.activeSelf);
			Assert.False(claimed.m_btnReward.gameObject.activeSelf);

			// The Ally tab lists its own.
			pop.m_togAlly.SendMessage("OnClick");
			Engine.Run(0.05f);
			Assert.False(pop.m_togDaily.value);
			Assert.Equal("Companions", Titles(pop)[0]);
		}
		finally
		{
			SignOut();
			server.Stop();
			// LoadDailyAchievements replaced the global achievement table, so reloading the tables
			// keeps the extra rows out of later tests.
			LoadTables();
		}
	}

	// ---- Events and attendance ----

	static void FetchEvents()
	{
		// ReqData answers through its callback; pumping until the flag is set makes sure the event
		// data is present before the attendance popup reads it.
		bool received = false;
		GameEventManager.instance.ReqData(() => received = true);
		TestServer.RunUntil(() => received);
	}

	// A reward card of the attendance popup: its name and which stamps show.
	static string Card(Transform card)
	{
		// Joins the card's label with a marker for each visible stamp, for example "Hoe x1 got
		// today", so one assertion covers both labels and stamps.
		string stamps = "";
		if (card.Find("sprGet").gameObject.activeSelf) stamps += " got";
		if (card.Find("sprSelected").gameObject.activeSelf) stamps += " today";
		return card.Find("Label").GetComponent<UILabel>().text + stamps;
	}

	[Fact]
	public void AttendancePopupAttendsTodayAndLaysOutTheCardsRewards()
	{
		Engine.NewScene();
		LoadTables();
		GameServer.Server server = StartServer();
		try
		{
			SignIn(@"{""level"": 1, ""exp"": 0}");
			FetchEvents();
			PopAttendance pop = null;
			bool loaded = false;
			// PopAttendance.Pop is a coroutine and needs a MonoBehaviour to run it; a UIRoot on a
			// bare GameObject serves.
			var root = new GameObject("runner").AddComponent<UIRoot>();
			root.StartCoroutine(PopAttendance.Pop(p => { pop = p; loaded = true; }));
			TestServer.RunUntil(() => loaded);
			Assert.NotNull(pop);
			Assert.Equal("Daily Attendance", pop.m_lblTitle.text);
			Assert.True(pop.m_togFirst.value);

			// Day 2 is marked attended on the server, and its reward mailed.
			JsonNode dailys = ServerData("attendance.json")["ev_daily_01"]["cards"][0]["dailys"];
			// Index 1 of the first card's dailys is day 2, attended by the popup's own request.
			Assert.True((bool)dailys[1]["is_reward"]);
			Assert.Single(ServerData("mails.json").AsArray(), m => (string)m["id"] == "mail_attend_daily_01_2");

			// The first tab, as the prefab wires its toggle, has built the reward cards.
			Engine.Run(1f);
			var cards = new List<string>();
			foreach (Transform card in pop.m_gridReward.transform)
				cards.Add(Card(card));
			// Day 1 was collected earlier, day 2 is collected and is today, and the third card
			// (Lina) is neither.
			Assert.Equal(new[] { "Gold x1000 got", "Hoe x1 got today", "Lina" }, cards);
			Assert.Equal("Log in every day for a reward.", pop.m_lblMsg.text);
			Assert.Equal("2日目の報酬をメールボックスに送りました。", pop.m_lblCurState.text);

			// The tabs are one group: the second turns the first off, and this event has no second card.
			pop.m_togSecond.SendMessage("OnClick");
			Engine.Run(0.1f);
			Assert.False(pop.m_togFirst.value);
			Assert.Equal(0, pop.m_gridReward.transform.childCount);
		}
		finally
		{
			SignOut();
			server.Stop();
		}
	}

	// ---- Loading screen ----

	class TargetScene : Scene
	{
		/// <summary>
		/// The scene instance is built by the registered factory and the test never holds it, so it
		/// reports through static flags, reset at the test's start.
		/// </summary>
		public static bool Started;
		public static bool Opened;

		public override void SceneStart()
		{
			Started = true;
		}

		public override void OnOpen()
		{
			Opened = true;
		}
	}

	class LoadStep : LoadingInterface
	{
		public int Frames;
		public bool Done;

		/// <summary>
		/// Yields for three frames. GetRate reads 1/3 and then 2/3 between them, and reaches 3/3 =
		/// 1 just before Done is set.
		/// </summary>
		public IEnumerator Loading()
		{
			for (int i = 0; i < 3; i++)
			{
				Frames++;
				yield return null;
			}
			Done = true;
		}

		public float GetRate()
		{
			return Done ? 1f : Frames / 3f;
		}
	}

	// AutoFade outlives scenes; a fresh one, so no fade an earlier test left running is in the way.
	static void NewFade()
	{
		// Destroying the AutoFade object at once drops any fade an earlier test left running; it
		// is called again in finally so this test's fade does not leak either.
		UnityEngine.Object.DestroyImmediate(AutoFade.instance.gameObject);
	}

	[Fact]
	public void LoadingSceneRunsItsQueueThenActivatesTheNextScene()
	{
		Engine.NewScene();
		NewFade();
		try
		{
			bool lobbyBuilt = false;
			TargetScene.Started = false;
			TargetScene.Opened = false;
			// Scenes are registered by name with factories, and the Lobby factory flips lobbyBuilt
			// so the test can see when the target scene gets created.
			EngineLoop.RegisterScene("Loading", () => EngineLoop.CreatePlaceholder("LoadingScene").AddComponent<LoadingScene>());
			EngineLoop.RegisterScene("Lobby", () =>
			{
				lobbyBuilt = true;
				EngineLoop.CreatePlaceholder("LobbyScene").AddComponent<TargetScene>();
			});
			var step = new LoadStep();
			LoadingScene.AddLoadingInterface(step);

			AutoFade.LoadLevelWithLoadingScene("Lobby", 0f, 0.1f, 0.1f, Color.black);
			// After 0.3 seconds the loading scene must be active while the lobby has not been
			// built yet, which shows the loading scene runs before the target exists.
			Engine.Run(0.3f);
			Assert.Equal("Loading", EngineLoop.ActiveScene);
			Assert.False(lobbyBuilt);

			// Lobby becomes active only after the queued LoadStep has finished, which the Done
			// assertion then confirms.
			TestServer.RunUntil(() => EngineLoop.ActiveScene == "Lobby");
			Assert.True(step.Done);
			Assert.True(lobbyBuilt);
			TestServer.RunUntil(() => TargetScene.Opened);
			Assert.True(TargetScene.Started);
		}
		finally
		{
			NewFade();
		}
	}
}
