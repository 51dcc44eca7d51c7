/*
 * Drives the client's lobby end to end against the local test server. Each test signs the player
 * in, loads the Lobby scene and waits for the other users to appear. It then clicks UI, edits the
 * server's JSON data files and pumps engine frames until the client shows the change. The helpers
 * share static client state (socket, account, player, other-player manager), so EnterLobby resets
 * it first and every test calls Leave in a finally. That way the socket and the server never
 * outlive the test. Waits poll observable state with RunUntil, with short Engine.Run pauses only
 * where a screen needs time to settle.
 */
using static TestServer;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using fastJSON;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class LobbyTests
{
	// The server's player (usn 1) signed in and in the Lobby scene as the Player loads it, with the
	// lobby's users (Alice and Bruno, channel 1) loaded.
	static GameServer.Server EnterLobby()
	{
		// Order matters here. The scene and tables come first, the server must be running before
		// any request, and the login must finish before the scene starts, because
		// InitializePlayer's callback is what sets loaded.
		Engine.NewScene();
		LoadTables();
		GameServer.Server server = StartServer();
		// What an earlier test's lobby sent last is dropped, and the channel is not known yet.
		ClientNet.webSocket.Disconnect();
		// One frame lets the disconnect take effect before the channel and account fields are
		// rewritten.
		EngineLoop.RunFrame();
		WebSocket.channelId = 0;
		UserAccount.USN = "1";
		UserAccount.LobbyIP = "127.0.0.1";
		// The lobby socket is reached on the port right after the one the server reports.
		UserAccount.LobbyPORT = server.Port + 1;
		// The hero and the other users are cleared so that nothing left from an earlier test
		// satisfies the final wait for users 2 and 3.
		PlayerHeros.ClearHero();
		OtherPlayerManager.instance.ClearOtherUsers();
		bool loaded = false;
		// Sign-in takes two steps chained through callbacks: the character login reply feeds
		// InitializePlayer, and its completion sets loaded.
		ClientNet.webServer.REQ_CharacterLogin((rcode, data) => PlayerHeros.InitializePlayer(data, () => loaded = true));
		RunUntil(() => loaded);
		// Registering the scene before LoadScene makes the engine build a placeholder holding a
		// LobbyScene.
		EngineLoop.RegisterScene("Lobby", () => EngineLoop.CreatePlaceholder("Lobby").AddComponent<LobbyScene>());
		SceneManager.LoadScene("Lobby");
		// One frame makes the loaded scene's objects findable, and SceneStart is then called by
		// hand. The method returns only once the lobby has pushed users 2 and 3.
		EngineLoop.RunFrame();
		UnityEngine.Object.FindObjectOfType<LobbyScene>().SceneStart();
		RunUntil(() => Hero("2") != null && Hero("3") != null);
		return server;
	}

	static void Leave(GameServer.Server server)
	{
		// The socket is disconnected first and the server stopped second, so neither is left
		// running for the next test.
		ClientNet.webSocket.Disconnect();
		server.Stop();
	}

	static COtherHero Hero(string usn)
	{
		// A null return means the manager has no player for that usn; callers poll it until it is
		// non-null.
		OtherPlayer op = OtherPlayerManager.instance.FindOtherPlayer(usn);
		return op == null ? null : op.Actor;
	}

	static T Find<T>() where T : UnityEngine.Object
	{
		return UnityEngine.Object.FindObjectOfType<T>();
	}

	static void Click(Component c)
	{
		// The click arrives as a Unity message, and one frame then runs so the handler's effects
		// are in place before the next assertion.
		c.SendMessage("OnClick");
		EngineLoop.RunFrame();
	}

	// The rows a list view shows, as the component T on each.
	static List<T> Rows<T>(CUIListViewMultiSizeMono view) where T : Component
	{
		// Inactive rows are dropped and the rest are sorted by m_Index, so the result follows
		// display order whatever order GetList returns.
		return view.GetList().Where(i => i.m_GameObject.activeSelf).OrderBy(i => i.m_Index).Select(i => i.m_GameObject.GetComponent<T>()).ToList();
	}

	static List<string> FriendNames(PopFriends pop)
	{
		// Rows without friend info are skipped, which keeps a row like the followers' more row at
		// index 10 out of the names.
		return Rows<FriendSimpleInfo>(pop.m_FriendList.m_ListView).Where(r => r.GetFriendInfo != null).Select(r => r.m_NickNameLabel.text).ToList();
	}

	static List<string> ServerList(string file, string key)
	{
		// Reads an array of strings from a file in the server's data folder, to check what the
		// server saved.
		return ServerData(file)[key].AsArray().Select(n => (string)n).ToList();
	}

	// ---- HUD and menus ----

	[Fact]
	public void TheHudHidesAndShowsAgain()
	{
		GameServer.Server server = EnterLobby();
		try
		{
			Transform hud = LobbyUIPanel.instance.transform;
			// Hiding must deactivate every direct child of the HUD, not just clear the flag.
			LobbyUIPanel.SetVisible(false);
			Assert.False(LobbyUIPanel.instance.IsVisibleUI);
			Assert.All(hud.Cast<Transform>(), child => Assert.False(child.gameObject.activeSelf));

			// Showing the HUD again restores the user info, still labelled with the signed-in
			// hero's name.
			LobbyUIPanel.SetVisible(true);
			Assert.True(LobbyUIPanel.instance.IsVisibleUI);
			Assert.True(LobbyUIPanel.instance.m_LobbyUserInfo.gameObject.activeSelf);
			Assert.Equal("Hero", LobbyUIPanel.instance.m_LobbyUserInfo.m_IDLabel.text);
		}
		finally
		{
			Leave(server);
		}
	}

	[Fact]
	public void TheMenuButtonsOpenTheirScreens()
	{
		GameServer.Server server = EnterLobby();
		try
		{
			LobbyUIPanel hud = LobbyUIPanel.instance;
			// Each button, and what its screen shows once up (the quest and option menus hold only buttons).
			var buttons = new List<(Action click, Func<object> shown, object expected)>
			{
				(hud.OnBtnGacha, () => Find<PopGacha>()?.m_lblGachaType.text, "Ally"),
				(hud.OnBtnShop, () => Find<PopShop>()?.m_lblTab.text, "Package"),
				(hud.OnBtnQuest, () => Find<PopFieldMenu>() != null, true),
				(hud.OnBtnOption, () => Find<PopMenu>() != null, true),
				(hud.OnBtnFriends, () => Find<PopFriends>() == null ? null : FriendNames(Find<PopFriends>()).FirstOrDefault(), "Alice"),
				(hud.OnBtnInven, () => Find<PopInvenItemList>()?.m_InvenList.InvenItems.Count, 3),
				(hud.OnBtnAttendance, () => Find<PopAttendance>()?.name, "PopAttendance"),
				(hud.OnBtnAchievement, () => Find<PopAchievement>()?.name, "PopAchievement"),
			};
			// Screens are never closed between entries, so each later one opens over the earlier
			// ones.
			foreach (var button in buttons)
			{
				button.click();
				// The probe returns null until its screen exists. The extra half second lets
				// screens that fill in after opening finish before the value is read.
				RunUntil(() => button.shown() != null);
				Engine.Run(0.5f);
				// Values are compared as objects: the inventory's int? count boxes to an int,
				// which equals 3.
				Assert.Equal(button.expected, button.shown());
			}
		}
		finally
		{
			Leave(server);
		}
	}

	// ---- NPC production ----

	[Fact]
	public void APickupBringsTheNpcsGoodsToTheBagAndRestartsItsCount()
	{
		GameServer.Server server = EnterLobby();
		try
		{
			// Both NPCs stand in the lobby with their ready counts over them, and a button each.
			Assert.NotNull(LobbyScene.GetNpc("NPC_Baker"));
			// Before the pickup, the baker's label shows a ready count of 5.
			Assert.Equal("5", Label_Nickname.Find(LobbyScene.GetNpc("NPC_Baker")).m_lblProduceCount.text);
			Transform grid = LobbyUIPanel.instance.m_npcProduceBtnGrid.transform;
			Transform bread = grid.Find("CreateRyeBread");
			Assert.Equal("icon_rye_bread", bread.Find("SpriteMaterial").GetComponent<UISprite>().spriteName);
			Assert.NotNull(grid.Find("CreateEventRun"));

			// The player walks to the baker, and the server hands over the bread.
			Click(bread.GetComponent<UIButton>());
			// Open waits for the item list popup that the pickup ends in. The server's inventory
			// must then hold a stack of 3 rye bread.
			PopItemGetList got = Open<PopItemGetList>();
			JsonNode stack = ServerData("inventory.json").AsArray().First(i => (string)i["id"] == "rye_bread");
			Assert.Equal(3, (int)stack["count"]);

			// Only after the popup closes is the bread button removed and the NPC's produce button
			// hidden, while the other NPC's button stays. The server's last_at must by then be
			// reset to within the last minute.
			Click(got.m_btnClose);
			Engine.Run(0.1f);
			Assert.Null(grid.Find("CreateRyeBread"));
			Assert.NotNull(grid.Find("CreateEventRun"));
			Assert.False(Label_Nickname.Find(LobbyScene.GetNpc("NPC_Baker")).m_btnProduce.gameObject.activeSelf);
			JsonNode produce = ServerData("account.json")["item_produces"].AsArray().First(p => (string)p["produce_id"] == "CreateRyeBread");
			Assert.True(DateTime.Now - DateTime.Parse((string)produce["last_at"]) < TimeSpan.FromMinutes(1));
		}
		finally
		{
			Leave(server);
		}
	}

	[Fact]
	public void AnNpcMakesOneUnitEachGenMinuteUpToItsMax()
	{
		// Only the tables are loaded, with no server, because getProduceCount works from the row
		// and a last_at string.
		LoadTables();
		ItemProduceInfo bread = ItemProduceData.GetData("CreateRyeBread");
		// Ago formats a time the given number of minutes back with the default ToString.
		string Ago(double minutes) => DateTime.Now.AddMinutes(-minutes).ToString();
		int canCount = 0;

		// In every case the returned count and canCount add up to 5. 150 minutes back gives 2 made
		// and 3 to go; 59 minutes gives none made; ten days caps at 5 made and none to go.
		Assert.Equal(2, RedDotMgr.getProduceCount(bread, Ago(150), ref canCount));
		Assert.Equal(3, canCount);
		Assert.Equal(0, RedDotMgr.getProduceCount(bread, Ago(59), ref canCount));
		Assert.Equal(5, canCount);
		Assert.Equal(5, RedDotMgr.getProduceCount(bread, Ago(60 * 24 * 10), ref canCount));
		Assert.Equal(0, canCount);
	}

	// ---- Banners and mail ----

	[Fact]
	public void TheLobbyBannerShowsOneSlideItsClickOpensTheLinkAndANewEventsArtShowsOnceDownloaded()
	{
		// The art is not cached yet: the lobby downloads it.
		File.Delete(Path.Combine(Application.temporaryCachePath, "banner_lobby_01.png"));
		// Both art files are removed, so the lobby must download the first now and the second
		// after the new event is added.
		File.Delete(Path.Combine(Application.temporaryCachePath, "banner_lobby_02.png"));
		GameServer.Server server = EnterLobby();
		try
		{
			LobbyBanner banner = LobbyUIPanel.instance.m_banner;
			// The first wait is for any slide to appear. The 4.5 s that follow cover the banner's
			// 3 s art wait, after which there must still be exactly one slide and one page dot.
			RunUntil(() => banner.m_SliderImageList.GetComponentsInChildren<BannerImage>(true).Length > 0);
			// Past the banner's own wait for its art (3 s): still one slide and one dot.
			Engine.Run(4.5f);
			Assert.Single(banner.m_SliderImageList.GetComponentsInChildren<BannerImage>(true));
			Assert.Equal(1, banner.m_gridDot.transform.childCount);

			// A click on the slide opens the web view on the event's link, whose URL ends in the
			// daily-events path.
			Click(banner.m_SliderImageList);
			Find<PopWebView>();
			Assert.EndsWith("/web/events/daily", GameObject.Find("WebView").GetComponent<UniWebView>().url);

			// A new event when the lobby asks again: its art downloads beside the cached one and shows.
			File.Copy(Path.Combine(DataFolder, "banner_lobby_01.png"), Path.Combine(DataFolder, "banner_lobby_02.png"));
			// The server gets a second art file, and the first event is cloned with only its art
			// name changed and then appended. ReqData asks again, and the wait ends when some
			// slide's info points at the new art.
			EditServerData("events.json", events =>
			{
				JsonNode ev = events[0].DeepClone();
				ev["ribbon_banner"]["bg_img"] = "banner_lobby_02.png";
				events.AsArray().Add(ev);
			});
			GameEventManager.instance.ReqData();
			RunUntil(() => banner.m_SliderImageList.GetComponentsInChildren<BannerImage>(true).Any(img => img.m_info.bg_img.EndsWith("banner_lobby_02.png")));
		}
		finally
		{
			Leave(server);
		}
	}

	[Fact]
	public void ReceiveAllWithTheMailboxClosedLeavesNoEmptyMailbox()
	{
		GameServer.Server server = EnterLobby();
		try
		{
			// Receive-all ends in the item list popup, and the mailbox is closed while that popup
			// is still up.
			LobbyUIPanel.instance.onClickPost();
			PopPost post = Open<PopPost>();
			post.OnClickRecvAll();
			PopItemGetList got = Open<PopItemGetList>();
			post.OnClosePopup();
			Engine.Run(0.1f);

			// Closing the item list must not bring back an empty mailbox. The wait is for the
			// server to hold no mail, then one more second passes before checking that no PopPost
			// exists.
			Click(got.m_btnClose);
			RunUntil(() => ServerData("mails.json").AsArray().Count == 0);
			Engine.Run(1f);
			Assert.Null(Find<PopPost>());
		}
		finally
		{
			Leave(server);
		}
	}

	// ---- Team view ----

	[Fact]
	public void TheTeamViewStepsToTheNextGroupAndBackSavesIt()
	{
		GameServer.Server server = EnterLobby();
		try
		{
			LobbyUIPanel.instance.OnBtnMyInfo();
			MyInfo view = Open<MyInfo>();
			// The view's actor list fills in after the view opens, and its first entry is the
			// signed-in hero.
			RunUntil(() => view.m_ActorInfoParent.GetComponentsInChildren<ActorInfo>().Length > 0);
			Assert.Equal("Hero", view.m_ActorInfoParent.GetComponentsInChildren<ActorInfo>()[0].m_lblName.text);

			// Stepping to the next group changes the party group index to 2 at once. A second
			// later, some ally is active in the view.
			view.OnClickNextGroup();
			Assert.Equal(2, PlayerHeros.partyGroup.Index);
			Engine.Run(1f);
			Assert.Contains(PlayerAllyCharacterList.AllyCharacterList, ally => ally.IsActive);
			// The back hides the view's allies and gives the hero back to the lobby.
			view.OnClickBackBtn();
			// Once the view is gone, no ally is active and the hero is. The server's group_num
			// turns 2 only later, so it is polled rather than asserted.
			RunUntil(() => Find<MyInfo>() == null);
			Assert.DoesNotContain(PlayerAllyCharacterList.AllyCharacterList, ally => ally.IsActive);
			Assert.True(PlayerHeros.Player.IsActive);
			RunUntil(() => (int)ServerData("account.json")["group_num"] == 2);
		}
		finally
		{
			Leave(server);
		}
	}

	// ---- Other players: the tap menu, friends, profiles ----

	[Fact]
	public void ATapOnAnotherPlayerOpensTheMenuAndItsInfoOpensTheProfile()
	{
		GameServer.Server server = EnterLobby();
		try
		{
			// The tap arrives as the OnClick message on user 2's hero and opens the character menu
			// over that player.
			Hero("2").SendMessage("OnClick");
			CharMenu menu = Find<CharMenu>();
			Assert.Equal("Alice", menu.m_TargetName.text);

			// The info button opens the profile, whose name label fills in once the server
			// answers.
			menu.OnPress("Btn_Info");
			PopOtherInfo info = Open<PopOtherInfo>();
			RunUntil(() => info.m_lblName.text == "Alice");
		}
		finally
		{
			Leave(server);
		}
	}

	[Fact]
	public void TheProfileListsThePartyAndShowsTheMemberPicked()
	{
		GameServer.Server server = EnterLobby();
		try
		{
			// The profile opens straight on usn 2, with false as the second argument. Once loaded,
			// its party list shows two members.
			PopOtherInfo.Pop("2", false);
			PopOtherInfo info = Open<PopOtherInfo>();
			RunUntil(() => Rows<CharInvenIcon>(info.m_HeroList).Count == 2);
			Assert.Equal("Alice", info.m_lblCharName.text);
			Assert.Equal("1", info.m_lblParty.text);

			// Picking the second row switches the name and level labels to that member. The first
			// row's actor is an ally whose attribute is FIRE.
			Click(Rows<CharInvenIcon>(info.m_HeroList)[1].GetComponent<UIButton>());
			Assert.Equal("Karen", info.m_lblCharName.text);
			Assert.Equal("10", info.m_lblCharLevel.text);
			Assert.Equal("FIRE", ((CAlly)Rows<CharInvenIcon>(info.m_HeroList)[0].GetActor()).Status.ATTR);
		}
		finally
		{
			Leave(server);
		}
	}

	[Fact]
	public void TheFriendsTabsShowTheirListsAndTheMarksFollowAndUnfollow()
	{
		GameServer.Server server = EnterLobby();
		try
		{
			// Each tab reloads the list, so every switch waits for its expected names; the helper
			// tab also waits for its toggle to be on.
			LobbyUIPanel.instance.OnBtnFriends();
			PopFriends pop = Open<PopFriends>();
			RunUntil(() => FriendNames(pop).SequenceEqual(new[] { "Alice" }));
			Click(pop.m_togFollower);
			RunUntil(() => FriendNames(pop).SequenceEqual(new[] { "Alice", "Bruno" }));
			Click(pop.m_togHelper);
			RunUntil(() => FriendNames(pop).SequenceEqual(new[] { "Alice", "Bruno" }) && pop.m_togHelper.value);

			// Chika is recommended; her mark follows her.
			Click(pop.m_togRecommend);
			RunUntil(() => FriendNames(pop).SequenceEqual(new[] { "Chika", "Daigo" }));
			// In the recommended list the follow mark is the row's first sprite. After the server
			// records usn 4 under following, the same row shows its second sprite.
			Click(Rows<FriendSimpleInfo>(pop.m_FriendList.m_ListView)[0].m_FollowSprite[0].GetComponent<UIButton>());
			RunUntil(() => ServerList("friends.json", "following").Contains("4"));
			RunUntil(() => Rows<FriendSimpleInfo>(pop.m_FriendList.m_ListView)[0].m_FollowSprite[1].gameObject.activeSelf);

			// Alice and the player follow each other; her mark unfollows her.
			Click(pop.m_togFollow);
			// On the follow tab the unfollow mark is the row's fourth sprite. Afterwards only usn
			// 4 is followed, and the list keeps just that player.
			RunUntil(() => FriendNames(pop).Contains("Alice"));
			FriendSimpleInfo alice = Rows<FriendSimpleInfo>(pop.m_FriendList.m_ListView).First(r => r.m_NickNameLabel.text == "Alice");
			Click(alice.m_FollowSprite[3].GetComponent<UIButton>());
			RunUntil(() => FriendNames(pop).SequenceEqual(new[] { "Chika" }));
			Assert.Equal(new[] { "4" }, ServerList("friends.json", "following"));

			// An upper-case query still finds the one matching player, and the empty-search notice
			// stays hidden.
			pop.m_inputSearch.value = "DAI";
			pop.OnClickSearch();
			RunUntil(() => FriendNames(pop).SequenceEqual(new[] { "Daigo" }));
			Assert.False(pop.m_FriendList.m_SearchEmptyObj.activeSelf);
		}
		finally
		{
			Leave(server);
		}
	}

	[Fact]
	public void FollowersComeTenAPageAndTheNextPageAddsToThemFromTheMoreRowThatADragReaches()
	{
		GameServer.Server server = EnterLobby();
		try
		{
			// Thirty followers.
			var usns = new List<string>();
			// Thirty players are cloned from the first entry, with usns 10 to 39 and matching
			// nicknames, and all of them are made followers. The usns are collected in ascending
			// order for the final check.
			EditServerData("players.json", players =>
			{
				for (int i = 10; i < 40; i++)
				{
					JsonNode player = players[0].DeepClone();
					player["account"]["usn"] = i.ToString();
					player["account"]["nick_name"] = "Fan" + i;
					players.AsArray().Add(player);
					usns.Add(i.ToString());
				}
			});
			EditServerData("friends.json", friends => friends["followers"] = new JsonArray(usns.Select(u => (JsonNode)u).ToArray()));
			LobbyUIPanel.instance.OnBtnFriends();
			PopFriends pop = Open<PopFriends>();
			Click(pop.m_togFollower);
			CUIListView list = pop.m_FriendList.m_ListView;
			// The first page shows 10 names and puts the more row at index 10. Its button fetches
			// page 2, for 20 in all.
			RunUntil(() => FriendNames(pop).Count == 10);
			Click(list.GetItem(10).GetComponent<FriendSimpleInfo>().m_btnMoreList);
			RunUntil(() => pop.m_FriendList.friendList.Count == 20);

			// The list's last row, past the rows shown, is reached by a drag along the list; it asks for page 3.
			Assert.Null(list.GetItem(20));
			// Eleven drags of -100 each (1100 in all), made on the first row between a press and a
			// release, move the list far enough that row 20 exists.
			GameObject row = list.GetItem(0);
			row.SendMessage("OnPress", true);
			for (int i = 0; i < 11; i++)
				row.SendMessage("OnDrag", new Vector2(-100f, 0f));
			row.SendMessage("OnPress", false);
			Click(list.GetItem(20).GetComponent<FriendSimpleInfo>().m_btnMoreList);
			RunUntil(() => pop.m_FriendList.m_isAllRecv);
			// All usns have two digits, so ordering them as strings gives the same 10-to-39 order
			// as the list built above.
			Assert.Equal(usns, pop.m_FriendList.friendList.Select(f => f.account.usn).OrderBy(u => u));
		}
		finally
		{
			Leave(server);
		}
	}

	// ---- Channels and other players' looks ----

	[Fact]
	public void TheChannelListMovesThePlayerToAnotherChannelsPlayers()
	{
		GameServer.Server server = EnterLobby();
		try
		{
			// Back from the background, the lobby learns its channel.
			UnityEngine.Object.FindObjectOfType<LobbyScene>().SendMessage("OnApplicationPause", false);
			// EnterLobby left channelId at 0, so reaching 1 shows that the resume asked for the
			// channel.
			RunUntil(() => WebSocket.channelId == 1);

			LobbyUIPanel.instance.m_chatDlg.OnBtnChannel();
			PopChannelList pop = Open<PopChannelList>();
			// Two channels are listed. The first carries the title and the sprite that mark the
			// player's channel; the second uses the plain sprite.
			RunUntil(() => pop.m_grid.transform.childCount == 2);
			ChannelSlot first = pop.m_grid.transform.GetChild(0).GetComponent<ChannelSlot>();
			ChannelSlot second = pop.m_grid.transform.GetChild(1).GetComponent<ChannelSlot>();
			Assert.Equal("Town(1)", first._title.text);
			Assert.Equal("bg_channe_me", first.GetComponent<UISprite>().spriteName);
			Assert.Equal("bg_channel", second.GetComponent<UISprite>().spriteName);

			// Choosing the second channel must bring in usn 5, set channelId to 2, leave usn 5 as
			// the only other player and close the list.
			Click(second.GetComponent<UIButton>());
			RunUntil(() => Hero("5") != null);
			Engine.Run(0.1f);
			Assert.Equal(2, WebSocket.channelId);
			Assert.Equal(new[] { "5" }, OtherPlayerManager.instance.OtherPlayers.Keys);
			Assert.Null(Find<PopChannelList>());
		}
		finally
		{
			Leave(server);
		}
	}

	[Fact]
	public void AfterAChannelChangeOnlyThatChannelsPlayersArePushed()
	{
		GameServer.Server server = EnterLobby();
		try
		{
			// The channel is switched by a direct request. Both lobby entries are then moved, but
			// only user 5, the one in channel 2, is expected to update, while user 2 stays absent.
			ClientNet.webSocket.REQ_ChannelInfo(2);
			RunUntil(() => Hero("5") != null);
			EditServerData("lobby.json", lobby =>
			{
				lobby["users"][0]["pos"]["x"] = 9;
				lobby["users"][2]["pos"]["x"] = 7;
			});
			RunUntil(() => Hero("5").Position.x == 7f);
			Assert.Null(Hero("2"));
		}
		finally
		{
			Leave(server);
		}
	}

	[Fact]
	public void AnotherPlayersNewWeaponAndShownAllyAppearOnTheirHero()
	{
		GameServer.Server server = EnterLobby();
		try
		{
			// users[0] gets a new weapon equip and users[1] a shown ally view. The pushed changes
			// must reach heroes 2 and 3, and the view's weapon level of 2 must become hero 3's
			// WeaponLv.
			EditServerData("lobby.json", lobby =>
			{
				lobby["users"][0]["equip"] = JsonNode.Parse(@"{""char_id"": ""c_201"", ""type"": ""Weapon"", ""is_equip"": true, ""id"": ""weapon_sword_02""}");
				lobby["users"][1]["view"] = JsonNode.Parse(@"{""leader_id"": ""a_3001"", ""id"": ""ally_002"", ""appearance"": {""weapon"": {""id"": """", ""level"": 2}, ""costume"": {""id"": """"}}}");
			});
			RunUntil(() => Hero("2").Feature.WeaponId == "weapon_sword_02");
			RunUntil(() => Hero("3").ViewCharID == "a_3001");
			Assert.Equal(2, Hero("3").WeaponLv);
		}
		finally
		{
			Leave(server);
		}
	}
}
