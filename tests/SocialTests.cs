using static TestServer;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json.Nodes;
using Dalsanex.Net.Constants;
using Dalsanex.Net.Protobuf;
using fastJSON;
using UnityEngine;
using Xunit;

public class SocialTests
{
	// The client, signed in as usn 1, pointed at the server and in its lobby: that of lobby.json,
	// with Alice standing at (2, 0, 3) and Bruno walking from (-4, 0, 1) to (-1, 0, 5), both loaded.
	static void EnterLobby(GameServer.Server server)
	{
		ClientNet.InitNet();
		// The web API goes to the server's port under /api, while the lobby socket (set below)
		// uses the next port up.
		ClientNet.webServer.BaseURL = "http://127.0.0.1:" + server.Port + "/api";
		UserAccount.USN = "1";
		UserAccount.LobbyIP = "127.0.0.1";
		UserAccount.LobbyPORT = server.Port + 1;
		// Players left from an earlier test's lobby would otherwise satisfy the wait for usn 2 and
		// 3 at the end before this lobby has sent them.
		OtherPlayerManager.instance.ClearOtherUsers();
		// -100 is only a marker that the callback has not run yet, so the wait ends on any reply
		// and the assert then requires 0.
		int rcode = -100;
		ClientNet.webSocket.REQ_EnterService(ServiceTypes.LOBBY, (r, d) => rcode = r);
		TestServer.RunUntil(() => rcode != -100);
		Assert.Equal(0, rcode);
		// RunUntil asserts after fifteen seconds, so a lobby that never sends both users fails
		// here rather than later on a null hero.
		TestServer.RunUntil(() => Hero("2") != null && Hero("3") != null);
	}

	/// <summary>
	/// Reads one array of the server's current data file as strings. For example, after
	/// Follow("4"), ServerList("friends.json", "following") gives ["2", "4"]. An element that is
	/// not a string would throw on the cast.
	/// </summary>
	static List<string> ServerList(string file, string key)
	{
		var list = new List<string>();
		foreach (JsonNode usn in JsonNode.Parse(File.ReadAllText(Path.Combine(TestServer.DataFolder, file)))[key].AsArray())
		{
			list.Add((string)usn);
		}
		return list;
	}

	// ---- Chat ----

	static string ChatLog
	{
		get { return ChatManager.PathForDocumentsFile("Chat_Log.txt"); }
	}

	// A fresh start: no saved log and no history.
	static void StartChat()
	{
		// File.Delete does not throw when the log is absent. Clearing memory first means
		// Initialize finds nothing in memory and nothing on disk.
		File.Delete(ChatLog);
		ChatManager.ms_ChatDataList.Clear();
		ChatManager.Initialize();
	}

	// The history as a restart finds it.
	static void RestartChat()
	{
		// Unlike StartChat, the log file is kept, so whatever Initialize brings back can only come
		// from that file.
		ChatManager.ms_ChatDataList.Clear();
		ChatManager.Initialize();
	}

	/// <summary>
	/// Lines keep their list order, so the asserts compare a whole channel's history in order, not
	/// just its contents.
	/// </summary>
	static List<string> Chat(ChatListType type)
	{
		var lines = new List<string>();
		foreach (ChatData data in ChatManager.ms_ChatDataList[type])
		{
			lines.Add(data.nick_name + ": " + data.msg);
		}
		return lines;
	}

	static JsonObject ChatLine(string type, string usn, string name, string msg)
	{
		// char_id is derived from usn, e.g. "3" gives "c_301", which is the id the reloaded
		// whisper must keep.
		return new JsonObject { ["type"] = type, ["usn"] = usn, ["name"] = name, ["char_id"] = "c_" + usn + "01", ["char_type"] = 0, ["gender"] = 0, ["msg"] = msg };
	}

	[Fact]
	public void LobbyChatIsKeptPerChannelSavedAndBackAfterARestartAndAnEmptyOneLoads()
	{
		Engine.NewScene();
		GameServer.Server server = TestServer.Start();
		try
		{
			StartChat();
			EnterLobby(server);
			// Lines appended to lobby.json reach the client over the lobby socket, which the next
			// line waits for.
			EditServerData("lobby.json", lobby =>
			{
				JsonArray chat = lobby["chat"].AsArray();
				chat.Add(ChatLine("CHAT_TALK", "2", "Alice", "hello"));
				chat.Add(ChatLine("CHAT_WHISPER", "3", "Bruno", "psst"));
				chat.Add(ChatLine("CHAT_PARTY", "2", "Alice", "go"));
			});
			TestServer.RunUntil(() => ChatManager.ms_ChatDataList[ChatListType.All].Count == 3);
			// All keeps every line in arrival order, and each typed line is also filed in its own
			// channel: talk in Near, whisper in Whisper and party in Party.
			Assert.Equal(new[] { "Alice: hello", "Bruno: psst", "Alice: go" }, Chat(ChatListType.All));
			Assert.Equal(new[] { "Alice: hello" }, Chat(ChatListType.Near));
			Assert.Equal(new[] { "Bruno: psst" }, Chat(ChatListType.Whisper));
			Assert.Equal(new[] { "Alice: go" }, Chat(ChatListType.Party));

			// Going to the background saves it.
			PlayerHeros.Account = new AccountInfo();
			var scene = new GameObject("Lobby").AddComponent<LobbyScene>();
			// SendMessage calls OnApplicationPause(true) on the component, as Unity does when the
			// app goes to the background.
			scene.SendMessage("OnApplicationPause", true);
			Assert.True(File.Exists(ChatLog));

			// Only the file can supply these lines. The whisper keeps its usn and id, and a
			// reloaded line is not flagged as new.
			RestartChat();
			Assert.Equal(new[] { "Alice: hello", "Bruno: psst", "Alice: go" }, Chat(ChatListType.All));
			Assert.Equal(new[] { "Bruno: psst" }, Chat(ChatListType.Whisper));
			Assert.Equal(new[] { "Alice: go" }, Chat(ChatListType.Party));
			ChatData whisper = ChatManager.ms_ChatDataList[ChatListType.Whisper][0];
			Assert.Equal("3", whisper.usn);
			Assert.Equal("c_301", whisper.id);
			Assert.False(whisper.isNew);

			// A quit with no lines saves an empty history, which the next start loads with no error.
			StartChat();
			// The log was just deleted and the lists emptied, so this quit writes a history with
			// no lines.
			scene.SendMessage("OnApplicationQuit");
			var errors = new List<string>();
			// Every message logged during the reload is collected, so any log line at all, not
			// only an exception, fails the test.
			Application.LogCallback log = (condition, stack, type) => errors.Add(condition);
			Application.logMessageReceived += log;
			A2X.SetLog(true);
			RestartChat();
			A2X.SetLog(false);
			// The handler is removed so that messages from later tests do not land in this list.
			Application.logMessageReceived -= log;
			Assert.Empty(errors);
			Assert.Empty(Chat(ChatListType.All));
		}
		finally
		{
			ClientNet.webSocket.Disconnect();
			server.Stop();
		}
	}

	static ZSP_CHAT_EVENT Said(ChatTypes type, string msg)
	{
		// The type enum is narrowed to a byte because the packet's Type field holds it that way.
		return new ZSP_CHAT_EVENT { Type = (byte)type, SourceUSN = "2", SourceName = "Alice", CharId = "c_201", Message = msg };
	}

	[Fact]
	public void GeneralChatIsNotSavedAndDonationsAreNotKept()
	{
		Engine.NewScene();
		StartChat();
		ChatManager.On_RecvChatMsg(Said(ChatTypes.CHAT_CHAT, "sale!"));
		ChatManager.On_RecvChatMsg(Said(ChatTypes.CHAT_SYSTEM, "maintenance"));
		ChatManager.On_RecvChatMsg(Said(ChatTypes.CHAT_DONATE, "gift"));
		// The donation line appears in neither list, while general and system lines show in both
		// All and Near.
		Assert.Equal(new[] { "Alice: sale!", "Alice: maintenance" }, Chat(ChatListType.All));
		Assert.Equal(new[] { "Alice: sale!", "Alice: maintenance" }, Chat(ChatListType.Near));

		ChatManager.SavedChattingMessage();
		RestartChat();
		// After a save and reload only the system line comes back, still flagged as a system
		// message, so general chat is never written to the log.
		Assert.Equal(new[] { "Alice: maintenance" }, Chat(ChatListType.All));
		Assert.True(ChatManager.ms_ChatDataList[ChatListType.Near][0].isSystemMessage);
	}

	[Fact]
	public void SavedChatOlderThanSevenDaysIsDroppedAndLoadsOnce()
	{
		Engine.NewScene();
		StartChat();
		// An eight-day-old line is dropped on load, a six-day-old one is kept, and a line without
		// a set messageTime counts as current.
		ChatManager.BackupChatList(new ChatData("2", "Alice", ChatTypes.CHAT_TALK, "too old", false) { messageTime = DateTime.Now.AddDays(-8) });
		ChatManager.BackupChatList(new ChatData("2", "Alice", ChatTypes.CHAT_TALK, "last week", false) { messageTime = DateTime.Now.AddDays(-6) });
		ChatManager.BackupChatList(new ChatData("3", "Bruno", ChatTypes.CHAT_WHISPER, "today", false));
		ChatManager.SavedChattingMessage();

		RestartChat();
		Assert.Equal(new[] { "Alice: last week", "Bruno: today" }, Chat(ChatListType.All));
		Assert.Equal(new[] { "Bruno: today" }, Chat(ChatListType.Whisper));
		// A second Initialize without clearing must not append the file again: the count stays 2
		// instead of becoming 4.
		ChatManager.Initialize();
		Assert.Equal(2, ChatManager.ms_ChatDataList[ChatListType.All].Count);
	}

	// ---- Friends ----

	static GameServer.Server StartFriends()
	{
		GameServer.Server server = TestServer.Start();
		ClientNet.InitNet();
		ClientNet.webServer.BaseURL = "http://127.0.0.1:" + server.Port + "/api";
		// The lists and the new-follower and new-friend sets are static. Clearing them before Init
		// keeps an earlier test's entries out of the lists and the badges.
		FriendManager.m_FriendList.Clear();
		FriendManager.NewFollowerUSN.Clear();
		FriendManager.NewFriendUSN.Clear();
		FriendManager.instance.Init();
		return server;
	}

	static List<string> Friends(FriendListType type)
	{
		var names = new List<string>();
		foreach (FriendCharInfo info in FriendManager.GetList(type))
		{
			names.Add(info.account.nick_name);
		}
		return names;
	}

	static FriendCharInfo Friend(FriendListType type, string usn)
	{
		return FriendManager.GetList(type).Find(info => info.account.usn == usn);
	}

	/// <summary>
	/// Hands the request a completion callback and runs frames until that callback fires. A request
	/// that never completes fails RunUntil's assert after fifteen seconds.
	/// </summary>
	static void Wait(Action<Action> request)
	{
		bool done = false;
		request(() => done = true);
		TestServer.RunUntil(() => done);
	}

	[Fact]
	public void FriendListsComeFromTheServerAndFollowChangesItsFriends()
	{
		Engine.NewScene();
		GameServer.Server server = StartFriends();
		try
		{
			// With true and nothing cached yet, the list still comes from the server.
			Wait(done => FriendManager.RequestFollowList(0, true, done));
			Assert.Equal(new[] { "Alice" }, Friends(FriendListType.Follow));
			Assert.True(Friend(FriendListType.Follow, "2").friend.is_follower);
			// Each entry gets an actor parented under FriendsRoot, with the nickname set on its
			// status.
			Assert.Same(FriendManager.FriendsRoot.transform, Friend(FriendListType.Follow, "2").Actor.transform.parent);
			Assert.Equal("Alice", Friend(FriendListType.Follow, "2").Actor.Status.NAME);

			bool all = false;
			Wait(done => FriendManager.RequestFollowerList(true, 0, a => { all = a; done(); }));
			Assert.Equal(new[] { "Alice", "Bruno" }, Friends(FriendListType.Follower));
			Assert.True(all);
			// Alice is followed and follows back, but Bruno only follows, so his is_follow stays
			// false.
			Assert.False(Friend(FriendListType.Follower, "3").friend.is_follow);

			Wait(done => FriendManager.RequestFriendRecommendList(true, done));
			Assert.Equal(new[] { "Chika", "Daigo" }, Friends(FriendListType.Recommand));

			// Eleven recommendations are two pages of ten: asking for more brings the last page.
			EditServerData("friends.json", friends => friends["recommends"] = new JsonArray("4", "4", "4", "4", "4", "4", "4", "4", "4", "4", "5"));
			Wait(done => FriendManager.RequestFriendRecommendList(true, done));
			// The first page is ten copies of usn 4 and the second holds usn 5. Chika appears once
			// and Daigo is added after her, so repeated usns collapse and a later page extends the
			// list rather than replacing it.
			Wait(done => FriendManager.RequestFriendRecommendList(false, done));
			Assert.Equal(new[] { "Chika", "Daigo" }, Friends(FriendListType.Recommand));

			Wait(done => FriendManager.Follow("4", done));
			// Follow changes the server's following list, and the Recommand entry for usn 4 is
			// marked followed locally.
			Assert.Equal(new[] { "2", "4" }, ServerList("friends.json", "following"));
			Assert.True(Friend(FriendListType.Recommand, "4").friend.is_follow);

			Wait(done => FriendManager.Unfollow("2", done));
			Assert.Equal(new[] { "4" }, ServerList("friends.json", "following"));

			Wait(done => FriendManager.RequestFollowList(0, false, done));
			// Asking afresh after the follow and unfollow leaves only Chika, and isFollow agrees
			// with that refreshed list.
			Assert.Equal(new[] { "Chika" }, Friends(FriendListType.Follow));
			Assert.True(FriendManager.isFollow("4"));
			Assert.False(FriendManager.isFollow("2"));
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void FollowListAnswersFromItsCacheUntilAskedAfresh()
	{
		Engine.NewScene();
		GameServer.Server server = StartFriends();
		try
		{
			Wait(done => FriendManager.RequestFollowList(0, true, done));
			EditServerData("friends.json", friends => friends["following"].AsArray().Add("3"));

			bool answered = false;
			// With true and a cached list, the callback fires before the call returns, with no
			// frame run, so the server's newly added follow of usn 3 is not seen.
			FriendManager.RequestFollowList(0, true, () => answered = true);
			Assert.True(answered);
			Assert.Equal(new[] { "Alice" }, Friends(FriendListType.Follow));

			Wait(done => FriendManager.RequestFollowList(0, false, done));
			// false refetches, and the added follow now shows.
			Assert.Equal(new[] { "Alice", "Bruno" }, Friends(FriendListType.Follow));
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void SearchAndHelperListsComeFromTheServer()
	{
		Engine.NewScene();
		GameServer.Server server = StartFriends();
		try
		{
			Wait(done => FriendManager.UserSearching("ru", done));
			Assert.Equal(new[] { "Bruno" }, Friends(FriendListType.Search));
			Wait(done => FriendManager.RequestHelpersList("Normal", done));
			Wait(done => FriendManager.RequestHelpersList("Party", done));
			Assert.Equal(new[] { "Alice", "Bruno" }, Friends(FriendListType.Helper_Normal));
			Assert.Equal(new[] { "Chika" }, Friends(FriendListType.Helper_Party));

			Wait(done => FriendManager.Follow("3", done));
			// A follow also updates the matching entry in the search results.
			Assert.True(Friend(FriendListType.Search, "3").friend.is_follow);

			// With the server gone a search and a helper list fail, and their lists stay empty.
			server.Stop();
			var logged = new List<string>();
			Application.LogCallback log = (text, stack, type) => logged.Add(type + " " + text);
			Application.logMessageReceived += log;
			A2X.SetLog(true);
			// Called without callbacks, each failure is expected to log at Error level with its
			// request's tag, and the wait needs both of them.
			FriendManager.UserSearching("ru");
			FriendManager.RequestHelpersList("Normal");
			RunUntil(() => logged.Exists(l => l.StartsWith("Error CharacterSearch")) && logged.Exists(l => l.StartsWith("Error HelperList")));
			A2X.SetLog(false);
			Application.logMessageReceived -= log;
			// The failures must be reported as errors, not thrown, which would log at Exception
			// level.
			Assert.DoesNotContain(logged, l => l.StartsWith("Exception"));
			Assert.Empty(FriendManager.GetList(FriendListType.Search));
			Assert.Empty(FriendManager.GetList(FriendListType.Helper_Normal));
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void NewFollowersFromTheSocketRaiseTheBadgeAndAFollowBackMakesAFriend()
	{
		Engine.NewScene();
		GameServer.Server server = StartFriends();
		try
		{
			EnterLobby(server);
			Wait(done => FriendManager.Follow("4", done));
			Wait(done => FriendManager.RequestFollowList(0, false, done));
			// Following usn 4 first means that when she becomes a follower she counts as a friend
			// rather than only a follower.
			Wait(done => FriendManager.RequestFollowerList(true, 0, a => done()));
			Assert.Equal(new[] { "Alice", "Bruno" }, Friends(FriendListType.Follower));

			EditServerData("friends.json", friends =>
			{
				friends["followers"].AsArray().Add("4");
				friends["followers"].AsArray().Add("5");
			});
			TestServer.RunUntil(() => FriendManager.NewFriendUSN.Contains("4") && FriendManager.NewFollowerUSN.Contains("5"));
			// usn 4 goes only into NewFriendUSN and usn 5 only into NewFollowerUSN.
			Assert.DoesNotContain("4", FriendManager.NewFollowerUSN);
			// Only Chika joins the follower list here, while usn 5 is recorded only in the
			// new-follower set.
			Assert.Equal(new[] { "Alice", "Bruno", "Chika" }, Friends(FriendListType.Follower));
			FriendCharInfo chika = Friend(FriendListType.Follower, "4");
			// One FriendCharInfo object is shared by the Follow and Follower lists, so the
			// is_follower and isNew flags set on it show in both.
			Assert.Same(Friend(FriendListType.Follow, "4"), chika);
			Assert.True(chika.friend.is_follower);
			Assert.True(chika.isNew);
		}
		finally
		{
			ClientNet.webSocket.Disconnect();
			server.Stop();
		}
	}

	// ---- Other players in the lobby ----

	static COtherHero Hero(string usn)
	{
		OtherPlayer op = OtherPlayerManager.instance.FindOtherPlayer(usn);
		// null when the lobby has no such player, otherwise that player's hero.
		return op == null ? null : op.Actor;
	}

	static Vector3 At(float x, float z)
	{
		return new Vector3(x, 0, z);
	}

	static JsonObject Place(float x, float z)
	{
		return new JsonObject { ["x"] = x, ["y"] = 0, ["z"] = z };
	}

	// A lobby user standing at (x, 0, z) facing +z.
	static JsonObject LobbyUser(string usn, string name, float x, float z)
	{
		// With move_type 1, tpos acts as a facing direction. With move_type 0, as set later, it
		// becomes a walk target.
		return new JsonObject { ["usn"] = usn, ["name"] = name, ["pos"] = Place(x, z), ["tpos"] = Place(0, 1), ["move_type"] = 1, ["move_time"] = 0 };
	}

	[Fact]
	public void LobbyPlayersAppearWalkAndLeaveAsTheLobbySays()
	{
		Engine.NewScene();
		GameServer.Server server = TestServer.Start();
		try
		{
			EnterLobby(server);
			COtherHero alice = Hero("2");
			COtherHero bruno = Hero("3");
			Assert.Equal("Alice", Label_Nickname.Find(alice).m_Name.text);
			Assert.Equal("Bruno", bruno.Status.NAME);
			Assert.True(alice.Position == At(2, 3));
			Engine.Run(3f);
			// Three seconds is enough for Bruno to finish the walk given in lobby.json, after
			// which he stands idle.
			Assert.True(bruno.Position == At(-1, 5));
			Assert.True(bruno.isIdle);

			// Alice walks off to (2, 0, 8), five units at five a second.
			EditServerData("lobby.json", lobby =>
			{
				lobby["users"][0]["tpos"] = Place(2, 8);
				lobby["users"][0]["move_type"] = 0;
			});
			// Waiting for the first step means the timing below counts from a walk already under
			// way.
			TestServer.RunUntil(() => alice.Position.z > 3f);
			Engine.Run(0.5f);
			// At five units a second, half a second adds about 2.5 units. The range allows for the
			// frame steps and the start already made.
			Assert.InRange(alice.Position.z, 4.5f, 6.5f);
			Assert.True(alice.IsPlayingAnimation("run_01"));
			Engine.Run(1f);
			// A further second covers the rest of the five units, and arrival lands exactly on the
			// target.
			Assert.True(alice.Position == At(2, 8));
			Assert.True(alice.isIdle);

			// Bruno leaves; Chika comes and stands at (6, 0, -2) facing +x.
			EditServerData("lobby.json", lobby =>
			{
				JsonArray users = lobby["users"].AsArray();
				users.RemoveAt(1);
				JsonObject chika = LobbyUser("4", "Chika", 6, -2);
				chika["tpos"] = Place(1, 0);
				users.Add(chika);
			});
			TestServer.RunUntil(() => Hero("4") != null && OtherPlayerManager.instance.FindOtherPlayer("3") == null);
			Engine.Run(0.1f);
			// Unity's Object equality reports a destroyed object as null while the reference is
			// still set, so this checks that Bruno's hero was destroyed. The 0.1 s run before it
			// lets that destruction happen.
			Assert.True(bruno == null);
			Assert.Null(Label_Nickname.Find(bruno));
			COtherHero chika = Hero("4");
			Assert.Equal("Chika", Label_Nickname.Find(chika).m_Name.text);
			Assert.True(chika.Position == At(6, -2));
			Assert.True(chika.transform.forward == Vector3.right);
			// Key order shows the remaining player first and the newcomer after.
			Assert.Equal(new[] { "2", "4" }, new List<string>(OtherPlayerManager.instance.OtherPlayers.Keys));
		}
		finally
		{
			ClientNet.webSocket.Disconnect();
			server.Stop();
		}
	}

	[Fact]
	public void AMoveOlderThanTheLastOneIsIgnored()
	{
		Engine.NewScene();
		GameServer.Server server = TestServer.Start();
		try
		{
			EnterLobby(server);
			COtherHero alice = Hero("2");
			OtherPlayerManager.instance.On_MoveToTarget("2", At(2, 3), At(7, 3), 50f);
			// The last argument is the move's time. The move at 40 is older than the one at 50, so
			// Alice keeps heading for (7, 3).
			OtherPlayerManager.instance.On_MoveToTarget("2", At(2, 3), At(2, -2), 40f);
			Engine.Run(1.5f);
			Assert.True(alice.Position == At(7, 3));
			// A stop at time 45 is also older than 50, so it is ignored.
			OtherPlayerManager.instance.On_MoveStop("2", At(2, 3), Vector3.forward, 45f);
			Engine.Run(0.5f);
			Assert.True(alice.Position == At(7, 3));
			// A move at 50 again is accepted, so only strictly older moves are dropped.
			OtherPlayerManager.instance.On_MoveToTarget("2", At(7, 3), At(7, 4), 50f);
			Engine.Run(0.5f);
			Assert.True(alice.Position == At(7, 4));
		}
		finally
		{
			ClientNet.webSocket.Disconnect();
			server.Stop();
		}
	}

	[Fact]
	public void AStopSnapsAFarPlayerWalksANearOneAndLeavesACloseOneStanding()
	{
		Engine.NewScene();
		GameServer.Server server = TestServer.Start();
		try
		{
			EnterLobby(server);
			COtherHero alice = Hero("2");
			// Eight units from (2, 3), the stop takes effect at once, placing and turning her
			// without a walk.
			OtherPlayerManager.instance.On_MoveStop("2", At(10, 3), Vector3.left, 1f);
			Assert.True(alice.Position == At(10, 3));
			Assert.True(alice.transform.forward == Vector3.left);

			// Two units away she does not jump. She walks, and is between 10.5 and 11.5 after 0.2
			// s and at the target by 0.7 s.
			OtherPlayerManager.instance.On_MoveStop("2", At(12, 3), Vector3.left, 2f);
			Assert.True(alice.Position == At(10, 3));
			Engine.Run(0.2f);
			Assert.InRange(alice.Position.x, 10.5f, 11.5f);
			Engine.Run(0.5f);
			Assert.True(alice.Position == At(12, 3));

			// Half a unit away she stays where she is and stands idle.
			OtherPlayerManager.instance.On_MoveStop("2", At(12.5f, 3), Vector3.left, 3f);
			Engine.Run(0.5f);
			Assert.True(alice.Position == At(12, 3));
			Assert.True(alice.isIdle);
		}
		finally
		{
			ClientNet.webSocket.Disconnect();
			server.Stop();
		}
	}

	[Fact]
	public void ChannelInfoBringsTheLobbyInLineButLeavesOutTheLocalPlayer()
	{
		Engine.NewScene();
		GameServer.Server server = TestServer.Start();
		try
		{
			EnterLobby(server);
			COtherHero bruno = Hero("3");
			var users = new JsonArray(LobbyUser("1", "Me", 0, 0), LobbyUser("2", "Alice", 5, 5), LobbyUser("5", "Daigo", -3, -3));
			var channel = new JsonObject { ["channel_id"] = 1, ["channel"] = new JsonObject { ["channel_id"] = 1, ["user_list"] = users } };
			// fastJSON's parse yields the form On_ChannelInfo takes. The list names usn 1, the
			// signed-in user, who must not become an other player.
			OtherPlayerManager.instance.On_ChannelInfo(JSON.Parse(channel.ToJsonString()));
			TestServer.RunUntil(() => Hero("5") != null);
			Engine.Run(0.1f);
			Assert.True(bruno == null);
			// Bruno is not in the list, so he is removed; Alice is moved and Daigo is added.
			Assert.Equal(new[] { "2", "5" }, new List<string>(OtherPlayerManager.instance.OtherPlayers.Keys));
			Assert.True(Hero("2").Position == At(5, 5));
			Assert.True(Hero("5").Position == At(-3, -3));
		}
		finally
		{
			ClientNet.webSocket.Disconnect();
			server.Stop();
		}
	}
}
