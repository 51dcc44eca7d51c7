/*
 * Checks that the tables load, that localized texts translate and fall back, that the saved server
 * picks the patch and init URLs, and that web and socket requests reach a local TestServer and
 * come back. The networked tests start the server, point ClientNet at its port and wait with
 * TestServer.RunUntil, since the replies arrive asynchronously. Their finally blocks stop the
 * server, after disconnecting the socket where one was opened, even when an assert fails.
 */
using System.Collections.Generic;
using Dalsanex.Net.Constants;
using fastJSON;
using UnityEngine;
using Xunit;

public class DataAndNetworkTests
{
	[Fact]
	public void DownloadLoadsEveryTableFromResources()
	{
		Engine.NewScene();
		ResourceDB.ClearFlag();
		ResourceDB.Download();
		// Download returns before loading is done, so the test waits on IsLoadedFinish; by then
		// DataPrgs is 1.
		TestServer.RunUntil(() => ResourceDB.IsLoadedFinish);
		Assert.Equal(1f, ResourceDB.DataPrgs);
		Assert.Equal("hero_archer", HeroData.GetDataByJob("Gunner").Id);
		Assert.Equal(300, GameVarData.ITEM_COUNT_LIMIT);
		Assert.Equal("A quiet field.\nBeginners welcome.", FreeFieldData.GetData("field_01").Desc);
		Assert.Equal(MonsterTypes.Boss, MonsterEnemyData.GetData("mon_slime").eType);
		Assert.Equal("Welcome!", NPC_Data.GetData("NPC_Smith").RandomTouchSpeech[0]);
	}

	[Fact]
	public void LocalizedTextsTranslateFormatAndFallBack()
	{
		Engine.NewScene();
		// The lookups below follow the current language; the test sets jpn back at its end for the
		// tests after it.
		LocalizeManager.CurrentLanguage = "jpn";
		Assert.Equal("推奨レベル 3~9", LM.Tr("KEY_RecommendLevel", 3, 9));
		Assert.Equal("KEY_Unknown", LM.Tr("KEY_Unknown"));
		Assert.Equal(string.Empty, LM.Tr(""));
		Assert.Equal("KEY_Unknown (5)", LM.Fmt("{0} ({1})", "KEY_Unknown", 5));
		// GetLocalizeText returns this unfilled template, the same text the kor check below fills
		// with 3 and 9, even while jpn is current.
		Assert.Equal("권장 레벨 {0}~{1}", LocalizeManager.GetLocalizeText("KEY_RecommendLevel"));

		Assert.Equal("サーバーに接続できません。", LM.Er(-1));
		Assert.Equal("サーバーに接続できません。(timeout)", LM.Er(9999, "timeout"));

		LocalizeManager.CurrentLanguage = "kor";
		Assert.Equal("권장 레벨 3~9", LM.Tr("KEY_RecommendLevel", 3, 9));
		// Setting the language also stores it under "language" in ExtendPlayerPrefs.
		Assert.Equal("kor", ExtendPlayerPrefs.GetString("language"));
		LocalizeManager.CurrentLanguage = "jpn";
	}

	[Fact]
	public void ServerListPicksTheSavedServersUrls()
	{
		Engine.NewScene();
		GameSetting.Init();
		GameSetting.SaveServerURL(ServerConnect.Service_jp_local_dev);
		// SaveServerURL sets the build option and both URLs, and stores the server by its enum
		// name under "ConnectServer".
		Assert.Equal(ServerConnect.Service_jp_local_dev, EditedBuildOption.ConnectServer);
		Assert.Equal("http://127.0.0.1:8090/cdn/dev/", GameSetting.ConnectPatchURL);
		Assert.Equal("http://127.0.0.1:8090/init", GameSetting.ConnectInitURL);

		GameSetting.SaveServerURL(ServerConnect.Service_jp_biz);
		Assert.Equal("Service_jp_biz", PlayerPrefs.GetString("ConnectServer"));
		Assert.Equal("http://127.0.0.1:8090/cdn/biz/", GameSetting.ConnectPatchURL);
		// LoadConnectURL returns true for a known server and switches both URLs to it.
		Assert.True(GameSetting.LoadConnectURL(ServerConnect.Service_jp_local_dev));
		Assert.Equal("http://127.0.0.1:8090/cdn/dev/", GameSetting.ConnectPatchURL);
		// Live is saved back so the tests after this one start from it.
		GameSetting.SaveServerURL(ServerConnect.Service_jp_live);
	}

	[Fact]
	public void WebRequestsReachTheServerAndComeBack()
	{
		Engine.NewScene();
		GameServer.Server server = TestServer.Start();
		try
		{
			ClientNet.InitNet();
			// BaseURL is cleared so the wait below ends only once GetBaseWebUrl has fetched it
			// from the init URL.
			ClientNet.webServer.BaseURL = null;
			GameSetting.ConnectInitURL = "http://127.0.0.1:" + server.Port + "/init";
			ResourceDB.instance.GetBaseWebUrl(null, null);
			TestServer.RunUntil(() => !string.IsNullOrEmpty(ClientNet.webServer.BaseURL));
			Assert.Equal("http://127.0.0.1:" + server.Port + "/api", ClientNet.webServer.BaseURL);

			bool loaded = false;
			FreeFieldinfoMgr.Load(() => loaded = true);
			TestServer.RunUntil(() => loaded);
			Assert.True(FreeFieldinfoMgr.Get("field_01").is_open);
			Assert.Equal("field_01", FreeFieldinfoMgr.CheckForRedDot().free_field_id);
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void RequestsToNoServerGiveTheErrorPath()
	{
		Engine.NewScene();
		ClientNet.InitNet();
		// Nothing answers on port 1, so every request here fails to connect.
		ClientNet.webServer.BaseURL = "http://127.0.0.1:1/api";
		int rcode = 0;
		// data starts non-null so the Null assert shows that the callback passed null.
		JsonData data = new JsonData();
		ClientNet.webServer.REQ_FreeFieldList((r, d) => { rcode = r; data = d; });
		TestServer.RunUntil(() => rcode != 0);
		Assert.Equal(WebServer.NETWORK_ERROR, rcode);
		Assert.Null(data);

		string error = null;
		GameSetting.ConnectInitURL = "http://127.0.0.1:1/init";
		ResourceDB.instance.GetBaseWebUrl(null, e => error = e);
		TestServer.RunUntil(() => error != null);
		// The request's own error, not "update" (a reply that is not OK).
		Assert.Equal("Connection refused (127.0.0.1:1)", error);
	}

	[Fact]
	public void LobbySocketEntersServicesAndReadsItsChannel()
	{
		Engine.NewScene();
		GameServer.Server server = TestServer.Start();
		try
		{
			ClientNet.InitNet();
			UserAccount.LobbyIP = "127.0.0.1";
			// The test server's socket is reached on the port after its web port.
			UserAccount.LobbyPORT = server.Port + 1;
			// -100 is a start value apart from the 0 success code, so the wait ends on any reply.
			int rcode = -100;
			ClientNet.webSocket.REQ_EnterService(ServiceTypes.LOBBY, (r, d) => rcode = r);
			TestServer.RunUntil(() => rcode != -100);
			Assert.Equal(0, rcode);
			Assert.True(WebSocket.IsEnteredService(ServiceTypes.LOBBY));
			Assert.True(ClientNet.isConnected);

			// channelId is reset to 0 so the wait ends only when the channel read sets it to 1;
			// the NetIdleProcess object is gone by then.
			WebSocket.channelId = 0;
			var idle = new GameObject("idle").AddComponent<NetIdleProcess>();
			idle.Recv_Awake();
			TestServer.RunUntil(() => WebSocket.channelId == 1);
			Assert.True(idle == null);
		}
		finally
		{
			ClientNet.webSocket.Disconnect();
			server.Stop();
		}
	}
}
