using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The start area: sign-in through the login screen, the lobby entered again in one run, logout, guest codes, the
// login menu's pages, language, cache, the data tables' load, El's lines and error reports.
public class LoginTests
{
	// ---- A session: the server stand-in, the Player's scenes, the login screen ----

	static readonly string[] Singletons =
	{
		"PlatformService", "BackKeyManager", "GameSecTimer", "TutorialManager", "UI_Utill", "SocialAuth_Guest",
		"SceneHistoryManager", "OtherPlayerManager", "FriendsRoot", "FriendManager", "GameEventManager",
	};

	// The server stand-in with these guest devices registered on its account, and the tables loaded.
	static GameServer.Server StartServer(params string[] guests)
	{
		Engine.NewScene();
		TestServer.LoadTables();
		GameServer.Server server = TestServer.Start();
		JsonArray devices = new JsonArray();
		foreach (string guest in guests)
			devices.Add(new JsonObject { ["platform_id"] = guest, ["platform_type"] = "Guest", ["usn"] = "1", ["grade"] = 0 });
		File.WriteAllText(Path.Combine(TestServer.DataFolder, "devices.json"), devices.ToJsonString());
		return server;
	}

	// The login screen as the Player registers its scenes, with this account saved (none when id is null), its
	// web requests pointed at the server stand-in. A log build, so the login screen asks the server list once.
	static LoginScene OpenLogin(GameServer.Server server, string id)
	{
		PlatformServiceInst.ClearSocialInstance();
		UserAccount.accountID = id;
		UserAccount.accountTYPE = id == null ? null : PLATFORM_ACCOUNT_TYPE.Guest.ToString();
		if (id == null)
			UserAccount.ClearSavingAccount();
		else
			UserAccount.SaveAccount();
		A2X.SetLog(true);
		EngineLoop.RegisterScene("Login", () => EngineLoop.CreatePlaceholder("Login").AddComponent<LoginScene>());
		EngineLoop.RegisterScene("Loading", () => EngineLoop.CreatePlaceholder("LoadingScene").AddComponent<LoadingScene>());
		EngineLoop.RegisterScene("Lobby", () => EngineLoop.CreatePlaceholder("Lobby").AddComponent<LobbyScene>());
		ClientNet.InitNet();
		ClientNet.webServer.BaseURL = "http://127.0.0.1:" + server.Port + "/api";
		// Its server list too (after the settings' one load, which would set it back): the built-in one is the fixed
		// port 8090, where another run's server may answer.
		GameSetting.Init();
		GameSetting.ConnectInitURL = "http://127.0.0.1:" + server.Port + "/init";
		SceneManager.LoadScene("Login");
		EngineLoop.RunFrame();
		Assert.NotNull(LoginScene.Instance);
		// The touch screen or the start buttons come up.
		Engine.Run(0.5f);
		return LoginScene.Instance;
	}

	static void WaitForLobby()
	{
		TestServer.RunUntil(() => EngineLoop.ActiveScene == "Lobby" && LobbyScene.Instance != null && LobbyUIPanel.instance != null);
		Engine.Run(0.5f);
	}

	static void Click(GameObject root, string path)
	{
		Transform button = root.transform.Find(path);
		Assert.NotNull(button);
		button.gameObject.SendMessage("OnClick");
		EngineLoop.RunFrame();
	}

	static T Find<T>() where T : UnityEngine.Object
	{
		return UnityEngine.Object.FindObjectOfType<T>();
	}

	static JsonArray Devices()
	{
		return TestServer.ServerData("devices.json").AsArray();
	}

	// The exceptions logged while it runs.
	static List<string> Exceptions(Action run)
	{
		List<string> seen = new List<string>();
		Application.LogCallback log = (condition, stack, type) =>
		{
			if (type == LogType.Exception)
				seen.Add(condition);
		};
		Application.logMessageReceived += log;
		try
		{
			run();
		}
		finally
		{
			Application.logMessageReceived -= log;
		}
		return seen;
	}

	// What a session leaves past scene loads: the lobby connection, the player, fades, the start's singletons.
	static void CleanUp(GameServer.Server server)
	{
		if (ClientNet.webSocket != null)
			ClientNet.webSocket.Disconnect();
		server.Stop();
		PlayerHeros.ClearHero();
		PlayerAllyCharacterList.Clear();
		PlayerPartyManager.Clear();
		PlayerInventory.Clear();
		PlayerHeros.Account = null;
		PlayerHeros.partyGroup = null;
		Engine.NewScene();
		foreach (GameObject root in new List<GameObject>(EngineLoop.SceneRoots()))
		{
			if (Array.IndexOf(Singletons, root.name) >= 0)
				UnityEngine.Object.DestroyImmediate(root);
		}
		Engine.NewScene();
		PlatformServiceInst.ClearSocialInstance();
		UserAccount.ClearSavingAccount();
		UserAccount.accountID = UserAccount.accountTYPE = UserAccount.USN = UserAccount.AuthToken = null;
		A2X.SetLog(false);
	}

	// ---- Jobs ----

	[Fact]
	public void ReloginAndABattlesReturnEnterTheLobbyAgainWithChatAndNpcProduction()
	{
		GameServer.Server server = StartServer("guest-1");
		try
		{
			LoginScene login = OpenLogin(server, "guest-1");
			login.m_LoginPanel.OnClick_TouchScreen();
			WaitForLobby();
			GameObject firstFriends = FriendManager.FriendsRoot;
			string firstToken = UserAccount.AuthToken;

			List<string> thrown = Exceptions(() =>
			{
				// Relogin: signed in again and the lobby entered again in place.
				UI_Utill.Get().Relogin();
				TestServer.RunUntil(() => FriendManager.FriendsRoot != firstFriends);
				Engine.Run(0.5f);
				Assert.NotEqual(firstToken, UserAccount.AuthToken);
				Assert.True(firstFriends == null);
				// The NPCs' name labels, and the Baker's pickup button, are kept.
				Label_Nickname baker = Label_Nickname.Find(GameObject.Find("NPC_Baker").GetComponent<CNPC>());
				Assert.True(baker != null);
				Assert.Equal("Baker", baker.m_Name.text);
				Assert.True(baker.m_btnProduce.gameObject.activeInHierarchy);

				// The return from a battle or the field loads the lobby anew.
				LobbyScene first = LobbyScene.Instance;
				AutoFade.LoadLevelWithLoadingScene("Lobby", 0, 1, 0, Color.black);
				TestServer.RunUntil(() => LobbyScene.Instance != null && LobbyScene.Instance != first && LobbyUIPanel.instance != null);
				Engine.Run(0.5f);
			});

			Assert.Empty(thrown);
			// The rest of the entry ran: chat's lists, the friend lists, and the new HUD's NPC production timer.
			Assert.True(ChatManager.ms_ChatDataList.ContainsKey(ChatListType.All));
			Assert.Empty(FriendManager.GetList(FriendListType.Follow));
			Assert.True(EventManager.isHaveEventListener("SecTimerUnScaled", "ProduceReset"));
			Assert.Equal("Lobby", EngineLoop.ActiveScene);
		}
		finally
		{
			CleanUp(server);
		}
	}

	[Fact]
	public void LogOutDialogFromTheLobbyMenuSignsOutAndTheNextNewGuestIsANewDevice()
	{
		GameServer.Server server = StartServer("guest-1");
		try
		{
			LoginScene login = OpenLogin(server, "guest-1");
			login.m_LoginPanel.OnClick_TouchScreen();
			WaitForLobby();

			List<string> thrown = Exceptions(() =>
			{
				// The lobby menu's logout: the warning page, then the shown code typed back.
				LobbyUIPanel.instance.OnBtnOption();
				EngineLoop.RunFrame();
				Click(Find<PopMenu>().gameObject, "BtnLogout");
				LogOutDialog dialog = Find<LogOutDialog>();
				Assert.Equal("ログアウトするとゲストデータは利用できなくなります。", dialog.m_Desc1.text);
				Click(dialog.gameObject, "m_Page1/BtnLogout");
				Assert.Matches("^[1-9][0-9]{4}$", dialog.m_RandomCount.text);
				// Another code than the one shown: the error box, still signed in.
				dialog.m_Input.value = dialog.m_RandomCount.text == "12345" ? "54321" : "12345";
				Click(dialog.gameObject, "m_Page2/BtnLogout");
				Assert.Equal(LocalizeManager.Translate("KEY_LogoutInputError"), Find<PopTitleMsgBox>()._msg.text);
				Assert.NotNull(PlayerHeros.Account);
				dialog.m_Input.value = dialog.m_RandomCount.text;
				Click(dialog.gameObject, "m_Page2/BtnLogout");
				TestServer.RunUntil(() => EngineLoop.ActiveScene == "Login" && LoginScene.Instance != null);
				Assert.Null(PlayerHeros.Account);
				Assert.Null(PlatformServiceInst.GetSocial());

				// A new guest: no id, so the server registers a new device.
				Engine.Run(0.5f);
				Assert.True(LoginScene.Instance.IsFirstLogin);
				FirstLoginDialog.GuestLogin();
				WaitForLobby();
			});

			Assert.Empty(thrown);
			JsonArray devices = Devices();
			Assert.Equal(2, devices.Count);
			Assert.StartsWith("guest-", (string)devices[1]["platform_id"]);
			Assert.NotEqual("guest-1", (string)devices[1]["platform_id"]);
			Assert.Equal((string)devices[1]["platform_id"], ExtendPlayerPrefs.GetStringUTF8("accountID", string.Empty));
		}
		finally
		{
			CleanUp(server);
		}
	}

	[Fact]
	public void AGuestCodeFromTheBackupTakesTheAccountOverOnAnotherDevice()
	{
		GameServer.Server server = StartServer("guest-1");
		try
		{
			// Signed in on the first device, at its login screen.
			LoginScene login = OpenLogin(server, "guest-1");
			bool signed = false;
			ClientNet.webServer.REQ_Auth((rcode, data) =>
			{
				UserAccount.AuthToken = data.GetString("auth_token");
				signed = true;
			});
			TestServer.RunUntil(() => signed);

			// The backup shows the account; its guest code button issues a code.
			login.m_LoginPanel.OnBtnDataBackup();
			AccountLinkDialog link = Find<AccountLinkDialog>();
			Assert.Equal("guest-1", link.m_lblAccountID.text);
			Assert.Equal("Guest", link.m_lblAccountType.text);
			Click(link.gameObject, "BtnGuestCode");
			GuestCodeIssuedDialog issued = Find<GuestCodeIssuedDialog>();
			Click(issued.gameObject, "m_Button");
			TestServer.RunUntil(() => issued.m_GuestCodeLabel.text.Length > 0);
			string code = issued.m_GuestCodeLabel.text;
			Assert.Equal(code, (string)Devices()[0]["guest_code"]);
			Assert.Matches("^[0-9]{4}年[0-9]+月[0-9]+日 [0-9]+:[0-9]{2}$", issued.m_ValidDateLabel.text);

			// Another device, with no account: continue, guest code, the id and code typed in.
			Engine.NewScene();
			login = OpenLogin(server, null);
			login.m_LoginPanel.OnBtnContinueGame();
			ContinueLoginDialog proceed = Find<ContinueLoginDialog>();
			Click(proceed.gameObject, "BtnGuestCode");
			GuestCodeInputDialog input = Find<GuestCodeInputDialog>();
			input.m_UserIDInput.value = "guest-1";
			input.m_GuestCodeInput.value = code;
			LoginScene.CharacterLoginRcode = -100;
			Click(input.gameObject, "BtnGetGameData");
			PopTitleMsgBox box = TestServer.Open<PopTitleMsgBox>();
			Assert.Equal("データ引き継ぎ完了", box._title.text);
			box._btnOk.SendMessage("OnClick");
			TestServer.RunUntil(() => LoginScene.CharacterLoginRcode == 0);

			// Signed in as that guest, saved for the next start; the code is used up.
			Assert.Equal("Hero", PlayerHeros.Account.nick_name);
			Assert.Equal("guest-1", ExtendPlayerPrefs.GetStringUTF8("accountID", string.Empty));
			Assert.Null(Find<ContinueLoginDialog>());
			Assert.Null(Devices()[0]["guest_code"]);
			WaitForLobby();
		}
		finally
		{
			CleanUp(server);
		}
	}

	[Fact]
	public void NoCharacterOnTheAccountStartsTheCharacterTutorial()
	{
		GameServer.Server server = StartServer("guest-1");
		try
		{
			File.WriteAllText(Path.Combine(TestServer.DataFolder, "character.json"), "{}");
			LoginScene login = OpenLogin(server, "guest-1");

			// Signed in while the tables still load, the server gone before the character login: the error box,
			// then the touch screen again.
			ResourceDB.ClearFlag();
			login.m_LoginPanel.OnClick_TouchScreen();
			TestServer.RunUntil(() => ResourceDB.IsLoadedAssets);
			server.Stop();
			TestServer.Open<PopTitleMsgBox>()._btnOk.SendMessage("OnClick");
			Assert.True(login.m_LoginPanel.m_TouchBg.activeSelf);
			server = GameServer.Server.Start(server.Port, TestServer.DataFolder);

			LoginScene.CharacterLoginRcode = -100;
			login.m_LoginPanel.OnClick_TouchScreen();
			TestServer.RunUntil(() => LoginScene.CharacterLoginRcode != -100);
			Assert.Equal(1100, LoginScene.CharacterLoginRcode);

			// A log build asks first; going ahead shows the tutorial's first picture.
			PopTitleMsgBox box = Find<PopTitleMsgBox>();
			Assert.Equal("Tutorial", box._title.text);
			box._btnOk.SendMessage("OnClick");
			TestServer.Open<TutorialImage>();
			Assert.Equal("Login", EngineLoop.ActiveScene);
		}
		finally
		{
			TutorialManager.Stop();
			CleanUp(server);
		}
	}

	[Fact]
	public void LoginMenuOpensTheNoticeQnATermsAndRightsPages()
	{
		Engine.NewScene();
		A2X.SetLog(false);
		GameSetting.SaveServerURL(ServerConnect.Service_jp_live);
		LoginMenuDialog.Create(false);
		LoginMenuDialog menu = Find<LoginMenuDialog>();
		string[] names = { "お知らせ", "お問い合わせ", "利用規約", "権利表記" };
		string[] pages = { "notices", "inquiry?os=", "rules", "rights" };
		for (int i = 0; i < names.Length; ++i)
		{
			Click(menu.m_Grid.gameObject, names[i]);
			PopWebView pop = Find<PopWebView>();
			Assert.Equal(names[i], pop.m_lblTitle.text);
			Assert.StartsWith(GameSetting.ConnectWebLinkURL + pages[i], GameObject.Find("WebView").GetComponent<UniWebView>().url);
			UnityEngine.Object.DestroyImmediate(pop.gameObject);
		}
		Engine.NewScene();
	}

	[Fact]
	public void CacheClearNeedsBothConfirmationsThenEmptiesTheCacheAndReloadsTheTables()
	{
		Engine.NewScene();
		TestServer.LoadTables();
		string cached = Path.Combine(Application.temporaryCachePath, "bundle.cache");
		File.WriteAllText(cached, "data");
		LoginPanel panel = EngineLoop.CreatePlaceholder("m_LoginPanel").AddComponent<LoginPanel>();
		try
		{
			panel.OnBtnCacheClear();
			PopTitleMsgBox first = Find<PopTitleMsgBox>();
			Assert.Equal("キャッシュクリア", first._title.text);
			Assert.Equal("ダウンロードしたデータを削除します。次回ログイン時に再ダウンロードします。", first._msg.text);
			first._btnOk.SendMessage("OnClick");
			Engine.Run(0.1f);
			// The second box's Close keeps it.
			PopTitleMsgBox second = Find<PopTitleMsgBox>();
			Assert.Equal("本当に削除しますか？", second._msg.text);
			second._btnCancel.SendMessage("OnClick");
			Engine.Run(0.1f);
			Assert.True(File.Exists(cached));
			Assert.True(ResourceDB.IsLoadedFinish);

			panel.OnBtnCacheClear();
			Find<PopTitleMsgBox>()._btnOk.SendMessage("OnClick");
			Engine.Run(0.1f);
			Find<PopTitleMsgBox>()._btnOk.SendMessage("OnClick");
			Engine.Run(0.1f);
			Assert.False(File.Exists(cached));
			Assert.False(ResourceDB.IsLoadedFinish);
		}
		finally
		{
			TestServer.LoadTables();
			Engine.NewScene();
		}
	}

	[Fact]
	public void AllAssetDownloadCountsThePatchListsBundles()
	{
		Engine.NewScene();
		GameServer.Server server = TestServer.Start();
		AssetBundleManager.instance.Clear();
		GameSetting.ConnectPatchURL = "http://127.0.0.1:" + server.Port + "/cdn/dev/";
		try
		{
			LoginPanel panel = EngineLoop.CreatePlaceholder("m_LoginPanel").AddComponent<LoginPanel>();
			panel.OnBtnDownLoad();
			AllAssetDownLoadDialog dialog = Find<AllAssetDownLoadDialog>();
			TestServer.RunUntil(() => dialog.m_lblBundleCount.text != "");
			Assert.Equal("0/3", dialog.m_lblBundleCount.text);
			TestServer.RunUntil(() => dialog.m_lblBundleCount.text == "3/3");
			// Opened again, it has them all at once.
			UnityEngine.Object.DestroyImmediate(dialog.gameObject);
			panel.OnBtnDownLoad();
			Assert.Equal("3/3", Find<AllAssetDownLoadDialog>().m_lblBundleCount.text);
		}
		finally
		{
			AssetBundleManager.instance.Clear();
			server.Stop();
			Engine.NewScene();
		}
	}

	[Fact]
	public void AnExceptionIsReportedToTheServer()
	{
		Engine.NewScene();
		GameServer.Server server = TestServer.StartServer();
		try
		{
			PopDebug.SetWebReportLogger();
			new GameObject("Faulty").AddComponent<Faulty>();
			TestServer.RunUntil(() => File.Exists(Path.Combine(TestServer.DataFolder, "logs.json")));
			Engine.Run(0.2f);
			JsonArray logs = TestServer.ServerData("logs.json").AsArray();
			// Each trace once; the runtime's own frames below Update may differ between calls.
			Assert.InRange(logs.Count, 1, 2);
			Assert.Contains("InvalidOperationException: broken every frame", (string)logs[0]["log"]);
			Assert.Contains("Faulty.Update", (string)logs[0]["log"]);
		}
		finally
		{
			Application.logMessageReceived -= PopDebug.OnWebLogMessage;
			server.Stop();
			Engine.NewScene();
		}
	}

	class Faulty : MonoBehaviour
	{
		void Update()
		{
			throw new InvalidOperationException("broken every frame");
		}
	}

	// ---- The rules the jobs rest on ----

	[Fact]
	public void DownloadLoadsTheTablesOnceUntilTheFlagIsCleared()
	{
		Engine.NewScene();
		TestServer.LoadTables();
		List<HeroInfo> loaded = HeroData.InfoList;

		// Each scene's start asks again: the loaded tables stay.
		ResourceDB.Download();
		Engine.Run(0.5f);
		Assert.Same(loaded, HeroData.InfoList);
		Assert.True(ResourceDB.IsLoadedFinish);

		ResourceDB.ClearFlag();
		ResourceDB.Download();
		TestServer.RunUntil(() => ResourceDB.IsLoadedFinish);
		Assert.NotSame(loaded, HeroData.InfoList);
	}

	[Fact]
	public void LanguageOkWithoutAPickKeepsTheLanguageSoTheNextLoginTranslates()
	{
		Engine.NewScene();
		try
		{
			LocalizeManager.CurrentLanguage = "kor";
			LanguageSelectDialog.Create();
			EngineLoop.RunFrame();
			GameObject.Find("BtnOK").SendMessage("OnClick");
			Assert.Equal("kor", LocalizeManager.CurrentLanguage);
			Assert.Equal("kor", ExtendPlayerPrefs.GetString("language"));
			Assert.Equal("닫기", LM.Tr("KEY_Close"));
		}
		finally
		{
			ExtendPlayerPrefs.DeleteKey("language");
			Engine.NewScene();
		}
	}

	[Fact]
	public void ElSaysALineForTheHourAndForEachPickUp()
	{
		Engine.NewScene();
		TestServer.LoadTables();
		ElNotifyPanel el = ElNotifyPanel.Create(NGUIScene.guiRoot);
		EngineLoop.RunFrame();
		el.onClickEl();
		Assert.True(el.m_goBalloon.activeSelf);
		Assert.NotEmpty(el.m_lblMsg.text);

		ElNotifyPanel.ElNotifyRune();
		Assert.Equal("A rune was picked up!", el.m_lblMsg.text);
		ElNotifyPanel.ElNotifyBread();
		Assert.Equal("Fresh rye bread is ready!", el.m_lblMsg.text);
		Engine.Run(4.1f);
		Assert.False(el.m_goBalloon.activeSelf);
		Engine.NewScene();
	}

	[Fact]
	public void NoCharactersSkipEndsInTheCreateScene()
	{
		GameServer.Server server = StartServer("guest-1");
		try
		{
			File.WriteAllText(Path.Combine(TestServer.DataFolder, "character.json"), "{}");
			LoginScene login = OpenLogin(server, "guest-1");
			// The Player's scenes, its Create scene among them.
			Program.RegisterScenes();
			login.m_LoginPanel.OnClick_TouchScreen();
			TestServer.Open<PopTitleMsgBox>();

			Assert.Empty(Exceptions(() =>
			{
				Find<PopTitleMsgBox>()._btnCancel.SendMessage("OnClick");
				TestServer.RunUntil(() => EngineLoop.ActiveScene == "Create");
				Engine.Run(2f);
			}));
			// The Create scene is the one loaded, rooted by the game's Scene.
			Assert.Equal("Create", EngineLoop.ActiveScene);
			Assert.Equal("Create", Find<Scene>().name);
		}
		finally
		{
			CleanUp(server);
		}
	}
}
