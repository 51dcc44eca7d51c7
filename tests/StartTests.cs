using System;
using System.IO;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

// The program's start: the Player (stubs/Player) with its own scene registry, against the server stand-in on its own
// port.
public class StartTests
{
	static readonly string[] FirstSession =
	{
		"wait 3",
		"send m_LoginPanel OnBtnFirstGame",
		"wait 1",
		"send LoginTermsDialog(Clone) OnBtnOK",
		"wait 5",
	};

	static readonly string[] SecondSession =
	{
		"wait 3",
		"send m_LoginPanel OnClick_TouchScreen",
		"wait 5",
	};

	static string NewFolder(string prefix)
	{
		string folder = Path.Combine(Path.GetTempPath(), prefix + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(folder);
		return folder;
	}

	// The account and server held in memory, as a new process starts with them: earlier tests' must not carry over.
	static void ForgetAccount()
	{
		UserAccount.accountID = null;
		UserAccount.accountTYPE = null;
		UserAccount.USN = null;
		UserAccount.AuthToken = null;
		UserAccount.Platform = null;
		// Nor the server other tests pointed the client at: a new process finds it through ConnectURL.json.
		GameSetting.LoadConnectURL(EditedBuildOption.ConnectServer);
		ResourceDB.ClearFlag();
		if (ClientNet.webServer != null)
			ClientNet.webServer.BaseURL = null;
	}

	static void RunPlayer(GameServer.Server server, string playerData, string[] script)
	{
		ForgetAccount();
		// The server list's entry names the fixed port 8090: this test's server instead (after the settings' one load,
		// which would set it back).
		GameSetting.Init();
		GameSetting.ConnectInitURL = "http://127.0.0.1:" + server.Port + "/init";
		string file = Path.Combine(playerData, "script-" + Guid.NewGuid().ToString("N") + ".txt");
		File.WriteAllLines(file, script);
		Assert.Equal(0, Program.Main(new[] { "--data", playerData, file }));
	}

	static JsonArray Devices()
	{
		return TestServer.ServerData("devices.json").AsArray();
	}

	static void AssertInLobby()
	{
		Assert.Equal("Lobby", EngineLoop.ActiveScene);
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<LobbyScene>());
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<LobbyUIPanel>());
	}

	static readonly string[] StartSingletons =
	{
		"PlatformService", "BackKeyManager", "GameSecTimer", "TutorialManager", "UI_Utill", "SocialAuth_Guest",
		"SceneHistoryManager", "OtherPlayerManager",
	};

	// What a session leaves behind past scene loads: the lobby connection, the signed-in hero, allies, party and
	// inventory, a running fade, the data folder.
	static void CleanUp(string dataFolder)
	{
		if (ClientNet.webSocket != null)
			ClientNet.webSocket.Disconnect();
		PlayerHeros.ClearHero();
		PlayerAllyCharacterList.Clear();
		PlayerPartyManager.Clear();
		PlayerInventory.Clear();
		PlayerHeros.Account = null;
		PlayerHeros.partyGroup = null;
		Engine.NewScene();
		// The start's own DontDestroyOnLoad objects (timers, managers) would go on running into later tests.
		foreach (GameObject root in new System.Collections.Generic.List<GameObject>(EngineLoop.SceneRoots()))
		{
			if (Array.IndexOf(StartSingletons, root.name) >= 0)
				UnityEngine.Object.DestroyImmediate(root);
		}
		Engine.NewScene();
		ForgetAccount();
		EngineLoop.DataFolder = dataFolder;
	}

	[Fact]
	public void ASecondRunWithTheSameDataContinuesTheSavedAccount()
	{
		string dataFolder = EngineLoop.DataFolder;
		string playerData = NewFolder("game-player-");
		GameServer.Server server = TestServer.Start();
		try
		{
			RunPlayer(server, playerData, FirstSession);
			AssertInLobby();
			JsonArray first = Devices();
			Assert.Single(first);
			CleanUp(dataFolder);

			RunPlayer(server, playerData, SecondSession);

			AssertInLobby();
			// No new device: the saved account signed in again.
			JsonArray second = Devices();
			Assert.Single(second);
			Assert.Equal(first[0]["usn"]?.ToJsonString(), second[0]["usn"]?.ToJsonString());
		}
		finally
		{
			server.Stop();
			CleanUp(dataFolder);
		}
	}

	[Fact]
	public void AWrongGuestCodeShowsTheGuestCodeError()
	{
		Engine.NewScene();
		GameServer.Server server = TestServer.Start();
		string language = LocalizeManager.CurrentLanguage;
		try
		{
			// A guest account on the server that has been issued a code.
			File.WriteAllText(Path.Combine(TestServer.DataFolder, "devices.json"), new JsonArray
			{
				new JsonObject
				{
					["platform_id"] = "guest-1",
					["platform_type"] = "Guest",
					["usn"] = 1,
					["guest_code"] = "ABCD2345",
				},
			}.ToJsonString());
			ClientNet.InitNet();
			ClientNet.webServer.BaseURL = "http://127.0.0.1:" + server.Port + "/api";
			LocalizeManager.CurrentLanguage = "jpn";

			// The prefab is missing: its placeholder copy gets the dialog's class as Unity's wiring would give it.
			GuestCodeInputDialog.Create();
			EngineLoop.RunFrame();
			GameObject go = GameObject.Find("GuestCodeInputDialog(Clone)") ?? GameObject.Find("GuestCodeInputDialog");
			Assert.NotNull(go);
			GuestCodeInputDialog dialog = go.GetComponent<GuestCodeInputDialog>();
			dialog.m_UserIDInput.value = "guest-1";
			dialog.m_GuestCodeInput.value = "WRONG999";
			Assert.Null(UnityEngine.Object.FindObjectOfType<PopTitleMsgBox>());

			dialog.OnBtnGetGameData();
			PopTitleMsgBox box = TestServer.Open<PopTitleMsgBox>();
			Assert.Equal("ゲストコードが正しくありません。", box._msg.text);
			Assert.Equal(LocalizeManager.Translate("KEY_GetGameDataFailed"), box._title.text);
			// The dialog stays open for another try, and the code was not used up.
			Assert.NotNull(UnityEngine.Object.FindObjectOfType<GuestCodeInputDialog>());
			JsonNode device = JsonNode.Parse(File.ReadAllText(Path.Combine(TestServer.DataFolder, "devices.json")))[0];
			Assert.Equal("ABCD2345", (string)device["guest_code"]);
		}
		finally
		{
			server.Stop();
			LocalizeManager.CurrentLanguage = language;
			ForgetAccount();
			Engine.NewScene();
		}
	}
}
