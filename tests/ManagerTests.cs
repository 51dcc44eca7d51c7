/*
 * Exercises client managers and UI pieces one at a time, mostly without the lobby. It covers
 * achievements, local push scheduling, the splash and login flow, actor building, map tables,
 * account views, the gacha room, camera effects, the character menu and banners. Each test starts
 * a fresh scene; where it needs server replies, it starts the test server and stops it in a
 * finally. Static player state, push flags and the log switch are put back in finally blocks so
 * later tests start clean. Logged builds are imitated by wrapping the calls whose behaviour
 * depends on it in A2X.SetLog(true).
 */
using static TestServer;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json.Nodes;
using fastJSON;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ManagerTests
{
	// A player as the server sends it (players.json's usn "2", Alice, level 12).
	static JsonData FetchPlayer(string usn)
	{
		// The callback fills player from the reply's first element, and RunUntil pumps frames
		// until it arrives.
		JsonData player = null;
		ClientNet.webServer.REQ_CharacterInfo("Summary", usn, false, false, (rcode, data) => player = data[0] as JsonData);
		TestServer.RunUntil(() => player != null);
		return player;
	}

	// The signed-in player: a hero and its account, as the login fills them.
	static void SignIn(string name, string account)
	{
		// The hero gets only a name and a job. The account is filled from the given JSON with
		// SetData's second argument set to true.
		PlayerHeros.Player = ActorManager.CreateHero<CHero>("Man");
		PlayerHeros.Player.Status.NAME = name;
		PlayerHeros.Player.Status.JOB = "Paladin";
		PlayerHeros.Account = new AccountInfo();
		PlayerHeros.Account.SetData(JSON.Parse(account), true);
	}

	static void SignOut()
	{
		// Both statics are cleared so that later tests do not see this player.
		PlayerHeros.Player = null;
		PlayerHeros.Account = null;
	}

	// ---- Achievements ----

	static void FetchAchievements()
	{
		bool received = false;
		// ReqData's callback flags the reply, and the wait pumps frames until it comes.
		AchievementManager.ReqData(true, () => received = true);
		TestServer.RunUntil(() => received);
	}

	[Fact]
	public void AchievementIsJudgedOnTheMissionAfterTheClaimedOnes()
	{
		Engine.NewScene();
		LoadTables();
		GameServer.Server server = StartServer();
		try
		{
			// Missions of ac_login_01: 1, then 7.
			File.WriteAllText(Path.Combine(TestServer.DataFolder, "achievements.json"), @"[
				{""achievement_id"": ""ac_login_01"", ""count"": 1, ""completed_steps"": []}]");
			FetchAchievements();
			Assert.Equal(AC_CurType.COMPLETED, AchievementManager.CurState("ac_login_01"));
			Assert.True(AchievementManager.isHaveReward());

			bool claimed = false;
			// Claiming moves the judgement to the next mission, which a count of 1 does not meet.
			// The state goes back to PROGRESS, and no daily reward remains.
			AchievementManager.Complete("ac_login_01", (rcode, data) => claimed = true);
			TestServer.RunUntil(() => claimed);
			Assert.Equal(AC_CurType.PROGRESS, AchievementManager.CurState("ac_login_01"));
			Assert.False(AchievementManager.isHaveReward("Daily"));
		}
		finally
		{
			server.Stop();
		}
	}

	// ---- Local pushes ----

	// Going to the background schedules the pushes. No notification is recorded on a desktop
	// player (SendNotification is Android only), so they are read from the game's log of them.
	static string PushLog()
	{
		// The pause message goes to a new Scene component while Console output is captured in a
		// StringWriter with logging on.
		var scene = new GameObject("scene").AddComponent<Scene>();
		TextWriter stdout = Console.Out;
		var log = new StringWriter();
		Console.SetOut(log);
		A2X.SetLog(true);
		try
		{
			scene.SendMessage("OnApplicationPause", true);
		}
		finally
		{
			// The finally turns logging off and restores the real Console.Out even if the pause
			// handler throws, so later tests log normally.
			A2X.SetLog(false);
			Console.SetOut(stdout);
		}
		return log.ToString();
	}

	[Fact]
	public void LocalPushSchedulesTheProductionsNotYetFull()
	{
		Engine.NewScene();
		// With these rows, both productions take 60 minutes to fill: 3 × 20 for the bread and 2 ×
		// 30 for the rune.
		ItemProduceData.LoadData(JSON.Parse(@"[
			{""Id"": ""produce_bread"", ""MaterialId"": ""rye_bread"", ""AmountMax"": 3, ""GenMinute"": 20},
			{""Id"": ""produce_rune"", ""MaterialId"": ""event_rune"", ""AmountMax"": 2, ""GenMinute"": 30}]"));
		// last_at uses a fixed pattern. The bread's last_at is 10 minutes back, so 50 minutes
		// remain; the rune's is 2 hours back, so it needs no push.
		string bread = DateTime.Now.AddMinutes(-10).ToString("yyyy-MM-dd HH:mm:ss");
		string rune = DateTime.Now.AddHours(-2).ToString("yyyy-MM-dd HH:mm:ss");
		PlayerHeros.Account = new AccountInfo();
		PlayerHeros.Account.SetData(JSON.Parse(@"{""item_produces"": [
			{""produce_id"": ""produce_bread"", ""last_at"": """ + bread + @"""},
			{""produce_id"": ""produce_rune"", ""last_at"": """ + rune + @"""}]}"), false);
		// Night pushes are switched on here; the finally switches them off and sets the event flag
		// back to true.
		PopGameOptionLobby.enableNightPush = true;
		try
		{
			// Bread is full 60 minutes after last_at; the rune is full already.
			string log = PushLog();
			// Only the bread's line, index 0, may appear. The 49.9 to 50.0 range absorbs the
			// seconds that pass between building last_at and scheduling.
			string line = Array.Find(log.Split('\n'), l => l.Contains("after minutes"));
			Assert.StartsWith("Log: 0 : after minutes ", line);
			Assert.InRange(double.Parse(line.Substring("Log: 0 : after minutes ".Length)), 49.9, 50.0);
			Assert.DoesNotContain("1 : after minutes", log);

			// With event pushes off, no production push is scheduled at all.
			PopGameOptionLobby.enableEventPush = false;
			Assert.DoesNotContain("after minutes", PushLog());
		}
		finally
		{
			PopGameOptionLobby.enableEventPush = true;
			PopGameOptionLobby.enableNightPush = false;
			PlayerHeros.Account = null;
		}
	}

	// ---- Splash ----

	[Fact]
	public void SplashStartsTheGameThenLoadsLogin()
	{
		Engine.NewScene();
		bool login = false;
		// Splash builds a placeholder holding a SplashScene, and loading Login only sets a flag.
		EngineLoop.RegisterScene("Splash", () => EngineLoop.CreatePlaceholder("SplashScene").AddComponent<SplashScene>());
		EngineLoop.RegisterScene("Login", () => login = true);
		SceneManager.LoadScene("Splash");
		// Half a second in, the splash has set the frame rate to 45 but has not left. One more
		// second later, Login has loaded.
		Engine.Run(0.5f);
		Assert.Equal("Splash", EngineLoop.ActiveScene);
		Assert.Equal(45, Application.targetFrameRate);
		Assert.False(login);

		Engine.Run(1f);
		Assert.True(login);
		Assert.Equal("Login", EngineLoop.ActiveScene);
	}

	[Fact]
	public void SplashWaitsForTheUICamera()
	{
		Engine.NewScene();
		UICamera uiCamera = null;
		// The Splash scene also builds a UI Root holding a disabled UICamera.
		EngineLoop.RegisterScene("Splash", () =>
		{
			EngineLoop.CreatePlaceholder("SplashScene").AddComponent<SplashScene>();
			var root = new GameObject("UI Root");
			root.AddComponent<UIRoot>();
			var cam = new GameObject("Camera");
			cam.transform.SetParent(root.transform, false);
			uiCamera = cam.AddComponent<UICamera>();
			uiCamera.enabled = false;
		});
		EngineLoop.RegisterScene("Login", () => { });
		SceneManager.LoadScene("Splash");
		// While the camera is disabled, 3 s pass without leaving the splash. Once it is enabled,
		// 1.1 s is enough to reach Login.
		Engine.Run(3f);
		Assert.Equal("Splash", EngineLoop.ActiveScene);

		uiCamera.enabled = true;
		Engine.Run(1.1f);
		Assert.Equal("Login", EngineLoop.ActiveScene);
	}

	// ---- Actors ----

	[Fact]
	public void AllyIsBuiltFromItsRowWithItsModelAndWeapon()
	{
		Engine.NewScene();
		LoadTables();
		// The ally is built from its table row: the object is named C002, and ActorModel is the
		// component on the model child. Status, hair and weapon come from the row, and the weapon
		// sits under weapon_dummy. An unknown id gives null.
		CAlly lina = ActorManager.CreateAllyCharacter("ally_002");
		Assert.Equal("C002", lina.name);
		Assert.Same(lina.transform.Find("model").GetComponent<CActorModel>(), lina.ActorModel);
		Assert.Equal("Lina", lina.Status.NAME);
		Assert.Equal("Supporter", lina.Status.CLASS);
		Assert.Equal("WATER", lina.Status.ATTR);
		Assert.Equal("hair_blue", lina.Feature.HairColor);
		Assert.Equal("weapon_bow_01", lina.Feature.WeaponId);
		Assert.Equal("weapon_dummy", lina.ActorModel.Weapon.transform.parent.name);
		Assert.Null(ActorManager.CreateAllyCharacter("ally_999"));
	}

	[Fact]
	public void OtherPlayersHeroIsBuiltFromTheServersData()
	{
		Engine.NewScene();
		LoadTables();
		GameServer.Server server = StartServer();
		try
		{
			// Before the server data arrives, the hero has its base name and a CHeroModel.
			// SettingOtherHero then renames it and copies usn, level, rank, job, gender and the
			// helmet flag from the reply.
			COtherHero alice = ActorManager.CreateHero<COtherHero>("Woman");
			Assert.Equal("Base_W", alice.name);
			Assert.IsType<CHeroModel>(alice.ActorModel);
			ActorManager.SettingOtherHero(alice, FetchPlayer("2"));
			Assert.Equal("Alice", alice.name);
			Assert.Equal("2", alice.Status.USN);
			Assert.Equal(12, alice.Status.LV);
			Assert.Equal(12, alice.Status.RANK);
			Assert.Equal("BlackKnight", alice.Status.JOB);
			Assert.Equal("Woman", alice.Feature.Gender);
			Assert.False(alice.Feature.IsHelmet);
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void FriendIsBuiltWithoutAModelUnderTheFriendsRoot()
	{
		Engine.NewScene();
		LoadTables();
		GameServer.Server server = StartServer();
		try
		{
			// Init runs only when no friends root exists yet; the friend is expected to be
			// parented under that root.
			if (FriendManager.FriendsRoot == null)
				FriendManager.instance.Init();
			// The friend is built straight from the server reply, with no model component anywhere
			// beneath it.
			CHeroNoModel friend = ActorManager.CreateNoModelHero(FetchPlayer("2"));
			Assert.Same(FriendManager.FriendsRoot.transform, friend.transform.parent);
			Assert.Null(friend.GetComponentInChildren<CActorModel>());
			Assert.Equal("Alice", friend.Status.NAME);
			Assert.Equal("2", friend.Status.USN);
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void AllyTakesOnlyTheWeaponOfItsBaseEquipment()
	{
		Engine.NewScene();
		LoadTables();
		// ally_003 starts with a sword and a helmet.
		CAlly moss = ActorManager.CreateAllyCharacter("ally_003");
		// Only the weapon is taken from the base equipment, so the armor ids stay empty.
		Assert.Equal("weapon_sword_01", moss.Feature.WeaponId);
		Assert.Equal("weapon", moss.ActorModel.Weapon.name);
		Assert.Empty(moss.Feature.ArmorIds);

		// With false, the ally is created without a model. MakeAllyModel builds it later and still
		// attaches the row's weapon.
		CAlly later = ActorManager.CreateAllyCharacter("ally_001", false);
		Assert.Null(later.ActorModel);
		ActorManager.MakeAllyModel(later);
		Assert.Equal("weapon_sword_01", later.Feature.WeaponId);
		Assert.NotNull(later.ActorModel.Weapon);
	}

	// ---- Maps ----

	[Fact]
	public void MapTableFindsMapsGroupsBossesAndDrops()
	{
		Engine.NewScene();
		LoadTables();
		// CustomData is a JSON string inside the row that holds extra per-group data: here, group
		// 2's X of 4.5 and spawn points 1 and 3.
		MapData.LoadData(JSON.Parse(@"[{
			""Id"": ""map_01"", ""PK"": 1, ""Type"": ""Dungeon"", ""SceneName"": ""Dungeon_01"",
			""CustomData"": ""{\""Groups\"": [{\""GroupId\"": 2, \""X\"": 4.5, \""ItemSpawnPoints\"": [1, 3]}]}"",
			""Groups"": [
				{""GroupId"": 1,
					""Monsters"": [{""Id"": ""m1"", ""BattleMonsters"": [{""Id"": ""mon_slime""}]}],
					""MonsterDropMaterials"": [{""Id"": ""hoe""}, {""Id"": ""leader_soulstone""}],
					""MonsterDropFilters"": [{""ItemType"": ""Weapon"", ""Types"": [""Sword"", ""Bow""]}],
					""MonsterDropEquipGrades"": [{""Grade"": 2}],
					""MonsterDropEquipQualitys"": [{""Quality"": ""Premium""}]},
				{""GroupId"": 2,
					""MonsterDropMaterials"": [{""Id"": ""hoe""}],
					""MonsterDropFilters"": [{""ItemType"": ""Weapon"", ""Types"": [""Bow"", ""Staff""]}, {""ItemType"": ""Armor"", ""Ids"": [""armor_body_01""]}],
					""MonsterDropEquipGrades"": [{""Grade"": 4}, {""Grade"": 3}],
					""MonsterDropEquipQualitys"": [{""Quality"": ""Regular""}]}]}]"));
		MapInfo map = MapData.GetDataBySceneName("Dungeon_01");
		Assert.Equal("map_01", map.Id);
		Assert.Equal(Dalsanex.Net.Constants.MapTypes.Dungeon, map.eType);
		// GetGroupInfo finds a group by GroupId, not by list position: id 2 is the second entry,
		// and id 3 gives null. A filter that has no Ids still yields an empty list.
		Assert.Same(map.Groups[1], MapData.GetGroupInfo("map_01", 2));
		Assert.Null(MapData.GetGroupInfo("map_01", 3));
		Assert.Equal(new[] { 1, 3 }, MapData.GetCustomDataGroupInfo("map_01", 2).ItemSpawnPoints);
		Assert.Equal(4.5f, MapData.GetCustomDataGroupInfo("map_01", 2).X);
		Assert.Empty(map.Groups[0].MonsterDropFilters[0].Ids);

		// The boss id comes from group 1's only battle monster. Drop materials are merged across
		// groups, with the repeated hoe listed once. Equip types merge in first-seen order to
		// Sword, Bow, Staff, and the Armor filter adds no type. The top grade is the largest of 2,
		// 4 and 3, and the expected quality is Premium.
		Assert.Equal("mon_slime", map.FindBossId());
		Assert.Equal(new[] { "hoe", "leader_soulstone" }, map.GetDropItems().ConvertAll(item => item.Id));
		int topGrade;
		Dalsanex.Net.Constants.ItemQualitys topQuality;
		Assert.Equal(new[] { "Sword", "Bow", "Staff" }, map.GetDropEquipItems(out topGrade, out topQuality));
		Assert.Equal(4, topGrade);
		Assert.Equal(Dalsanex.Net.Constants.ItemQualitys.Premium, topQuality);
	}

	// ---- Account ----

	[Fact]
	public void LobbyUserInfoShowsTheLevelAndExpBarAndFollowsTheAccount()
	{
		Engine.NewScene();
		LoadTables();
		// Level 2 with 150 exp fills a quarter of the bar; the popup test shows the same account
		// as 50 of 200.
		SignIn("Hero", @"{""level"": 2, ""exp"": 150}");
		LobbyUserInfo info = EngineLoop.CreatePlaceholder("LobbyUserInfo").GetComponent<LobbyUserInfo>();
		try
		{
			info.Initialize();
			Assert.Equal("Hero", info.m_IDLabel.text);
			Assert.Equal("2", info.m_LevelLabel.text);
			Assert.Equal(0.25f, info.m_sprPrgs.fillAmount);

			// Updating the account alone must refresh the view: 450 exp gives level 3 at half the
			// bar.
			PlayerHeros.Account.SetData(JSON.Parse(@"{""exp"": 450}"), true);
			Assert.Equal("3", info.m_LevelLabel.text);
			Assert.Equal(0.5f, info.m_sprPrgs.fillAmount);

			info.OnClick();
			Assert.NotNull(UnityEngine.Object.FindObjectOfType<PopAccountInfo>());
		}
		finally
		{
			// The view's handler is taken off PlayerHeros.ExpModifier so that later account
			// updates do not reach this view.
			PlayerHeros.ExpModifier -= info.ExpModifier;
			SignOut();
		}
	}

	[Fact]
	public void AccountPopupShowsTheAccountAndSavesANewGreeting()
	{
		Engine.NewScene();
		LoadTables();
		GameServer.Server server = StartServer();
		try
		{
			SignIn("Hero", @"{""level"": 2, ""exp"": 150, ""option"": {""payment"": ""2"", ""hello"": ""Hi""}}");
			// A short run lets the popup fill. While it is open, a second Pop returns null.
			PopAccountInfo pop = PopAccountInfo.Pop();
			Engine.Run(0.05f);
			Assert.Equal("Hero", pop.m_lblID.text);
			Assert.Equal("icon_H002", pop.m_charIcon.m_BaseSprite.spriteName);
			Assert.Equal("User Rank 2", pop.m_lblRank.text);
			Assert.Equal(0.25f, pop.m_prgsBar.value);
			Assert.Equal("50/200", pop.m_lblExpPrgs.text);
			Assert.Equal("Hi", pop.m_lblMsg.text);
			Assert.Null(PopAccountInfo.Pop());

			// Closing with an edited greeting saves it to the server's option block and keeps the
			// payment value. Once the popup is closed, Pop opens again.
			pop.m_lblMsg.text = "Hello all";
			pop.OnClosePopup();
			TestServer.RunUntil(() => pop == null);
			Assert.Equal("Hello all", (string)ServerData("account.json")["option"]["hello"]);
			Assert.Equal("2", (string)ServerData("account.json")["option"]["payment"]);
			Assert.NotNull(PopAccountInfo.Pop());
		}
		finally
		{
			SignOut();
			server.Stop();
		}
	}

	// ---- Login terms ----

	[Fact]
	public void AcceptingTheTermsStartsAGuestLogin()
	{
		Engine.NewScene();
		// The terms start unaccepted, and the account has type gu and an id, so OK's switch to
		// Guest with an empty id can be seen.
		LoginTermsDialog.IsTermsAccept = false;
		UserAccount.accountTYPE = "gu";
		UserAccount.accountID = "device-1";
		LoginTermsDialog.Create();
		var dialog = UnityEngine.Object.FindObjectOfType<LoginTermsDialog>();
		Assert.Same(NGUIScene.guiRoot.transform, dialog.transform.parent);
		// Cancel destroys the dialog, which is checked after a short run because Unity destroys at
		// frame end and the object then compares equal to null. The terms stay unaccepted.
		dialog.OnBtnCancel();
		Engine.Run(0.01f);
		Assert.True(dialog == null);
		Assert.False(LoginTermsDialog.IsTermsAccept);

		// A LoginPanel named m_LoginPanel counts the login starts through On_Touch.
		var panel = new GameObject("m_LoginPanel").AddComponent<LoginPanel>();
		int touched = 0;
		panel.On_Touch = () => touched++;
		LoginTermsDialog.Create();
		dialog = UnityEngine.Object.FindObjectOfType<LoginTermsDialog>();
		// With logging off, OK accepts the terms, switches to a guest account with an empty id and
		// starts exactly one login, without the choice dialog.
		dialog.OnBtnOK();
		Engine.Run(0.01f);
		Assert.True(dialog == null);
		Assert.True(LoginTermsDialog.IsTermsAccept);
		Assert.Equal("Guest", UserAccount.accountTYPE);
		Assert.Equal("", UserAccount.accountID);
		Assert.Equal(1, touched);
		Assert.Null(UnityEngine.Object.FindObjectOfType<FirstLoginDialog>());
	}

	[Fact]
	public void LogBuildsOfferTheLoginChoiceAfterTheTerms()
	{
		Engine.NewScene();
		UserAccount.accountTYPE = "gu";
		int touched = 0;
		new GameObject("m_LoginPanel").AddComponent<LoginPanel>().On_Touch = () => touched++;
		LoginTermsDialog.Create();
		// With logging on, OK offers the FirstLoginDialog instead of logging in, and its guest
		// button then starts the login.
		A2X.SetLog(true);
		try
		{
			UnityEngine.Object.FindObjectOfType<LoginTermsDialog>().OnBtnOK();
		}
		finally
		{
			A2X.SetLog(false);
		}
		// No login yet: the choice is offered, and its guest button starts one.
		Assert.Equal(0, touched);
		UnityEngine.Object.FindObjectOfType<FirstLoginDialog>().OnBtnGuest();
		Assert.Equal(1, touched);
		Assert.Equal("Guest", UserAccount.accountTYPE);
	}

	// ---- Gacha ----

	[Fact]
	public void SummonRoomLoadsOnceAndLaysOneMarblePerResult()
	{
		Engine.NewScene();
		LoadTables();
		EngineLoop.RegisterScene("Summon_02", () => EngineLoop.CreatePlaceholder("Summon_02").AddComponent<GachaScene>());
		int ready = 0;
		// The first call loads the room, so its callback runs only after a frame. Once the room
		// exists, a second call runs its callback at once.
		GachaScene.ExistCheckAndAction(() => ready++);
		Assert.Equal(0, ready);
		Engine.Run(0.1f);
		Assert.Equal(1, ready);
		GachaScene room = GachaScene.Instance;
		Assert.NotNull(room);
		GachaScene.ExistCheckAndAction(() => ready++);
		Assert.Equal(2, ready);

		// One marble is laid under m_dummyForBall per result. For these two allies, the expected
		// clones are Marble_02 followed by Marble_01.
		room.StartGacha(new List<object> { "ally_001", "ally_002" }, "Ally");
		var marbles = new List<string>();
		foreach (Transform ball in room.m_dummyForBall)
			marbles.Add(ball.name);
		Assert.Equal(new[] { "Marble_02(Clone)", "Marble_01(Clone)" }, marbles);

		// Instance is null once the destroy has taken effect in a later frame.
		GachaScene.DestroyRoom();
		Engine.Run(0.05f);
		Assert.Null(GachaScene.Instance);
	}

	// ---- Camera effects ----

	static GameObject MainCamera()
	{
		var cam = new GameObject("Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		return cam;
	}

	[Fact]
	public void GrayscaleGoesOnAndOffBothTheMainAndTheBattleCameras()
	{
		Engine.NewScene();
		GameObject cam = MainCamera();
		// The battle camera is found as BattleCamera under CamDummy. Turning grayscale on and off
		// must toggle the effect on both it and the tagged main camera.
		var camDummy = new GameObject("CamDummy");
		var battleCam = new GameObject("BattleCamera");
		battleCam.transform.SetParent(camDummy.transform, false);
		battleCam.AddComponent<Camera>();

		PostEffectMgr.PostEffectGrayscaleOn();
		Assert.True(cam.GetComponent<GrayscaleEffect>().enabled);
		Assert.True(battleCam.GetComponent<GrayscaleEffect>().enabled);
		PostEffectMgr.PostEffectGrayscaleOff();
		Assert.False(cam.GetComponent<GrayscaleEffect>().enabled);
		Assert.False(battleCam.GetComponent<GrayscaleEffect>().enabled);
	}

	// ---- Lobby taps and banners ----

	[Fact]
	public void CharacterMenuOpensOverTheTappedPlayerAndShowsTheirInfo()
	{
		Engine.NewScene();
		LoadTables();
		GameServer.Server server = StartServer();
		try
		{
			COtherHero alice = ActorManager.CreateHero<COtherHero>("Woman");
			alice.Status.NAME = "Alice";
			alice.Status.USN = "2";
			COtherHero unknown = ActorManager.CreateHero<COtherHero>("Man");
			unknown.Status.NAME = "???";
			// The menu as its prefab wires it: a placeholder leaves its tween array null.
			CharMenu menu = EngineLoop.CreatePlaceholder("CharMenu").AddComponent<CharMenu>();
			menu.m_MoveTweens = new UITweener[0];
			menu.gameObject.SetActive(false);
			// A target named ??? leaves the menu closed.
			CharMenu.Create(unknown.gameObject);
			Assert.False(menu.gameObject.activeSelf);

			CharMenu.Create(alice.gameObject);
			Assert.True(menu.gameObject.activeSelf);
			Assert.Equal("Alice", menu.m_TargetName.text);
			// LostTarget hides the menu only for the shown target's usn: "3" leaves it open, and
			// "2" closes it.
			CharMenu.LostTarget("3");
			Assert.True(menu.gameObject.activeSelf);
			CharMenu.LostTarget("2");
			Assert.False(menu.gameObject.activeSelf);

			CharMenu.Create(alice.gameObject);
			Assert.True(menu.gameObject.activeSelf);
			// The info button hides the menu and opens the profile, which fills in its rank from
			// the server as User Rank 12.
			menu.OnPress("Btn_Info");
			Assert.False(menu.gameObject.activeSelf);
			PopOtherInfo info = UnityEngine.Object.FindObjectOfType<PopOtherInfo>();
			TestServer.RunUntil(() => info.m_lblRank.text == "User Rank 12");
			Assert.Equal("Alice", info.m_lblName.text);
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void BannerShowsItsTextureAndItsLinkOnlyInLogBuilds()
	{
		Engine.NewScene();
		BannerImage banner = EngineLoop.CreatePlaceholder("BannerImage").GetComponent<BannerImage>();
		// The banner art's debug label.
		var label = new GameObject("Label").AddComponent<UILabel>();
		label.transform.SetParent(banner.transform, false);
		var info = new GameBannerInfo { txtr = Resources.Load<Texture2D>("Banner/event_01"), parent = new GameEventInfo { link = "https://example.test/event" } };

		// With logging off, the texture is set and the debug label is hidden. With logging on, the
		// label, activated first, shows the event's link.
		banner.SetData(info);
		Assert.Same(info.txtr, banner.m_Texture.mainTexture);
		Assert.False(label.gameObject.activeSelf);

		A2X.SetLog(true);
		try
		{
			label.gameObject.SetActive(true);
			banner.SetData(info);
		}
		finally
		{
			A2X.SetLog(false);
		}
		Assert.Equal("https://example.test/event", label.text);
	}
}
