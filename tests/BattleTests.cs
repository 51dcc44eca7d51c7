using static TestServer;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json.Nodes;
using Dalsanex.Net.Constants;
using UnityEngine;
using Xunit;

public class BattleTests
{
	// The player signed in as the server's account (its hero, allies and party), its socket on the
	// server's lobby port, and the scenes the battles go through registered as the Player does (the help and PvP
	// battles with their Main Camera), but for an empty lobby.
	static GameServer.Server SignIn()
	{
		GameServer.Server server = SignInWithSocket();
		Program.RegisterScenes();
		EngineLoop.RegisterScene("Lobby", () => EngineLoop.CreatePlaceholder("Lobby"));
		UnityEngine.SceneManagement.SceneManager.LoadScene("Lobby");
		EngineLoop.RunFrame();
		return server;
	}

	static void SignOut(GameServer.Server server)
	{
		ClientNet.webSocket.Disconnect();
		server.Stop();
		UnityEngine.Object.DestroyImmediate(AutoFade.instance.gameObject);
		foreach (CActor actor in new List<CActor>(CActor.AllActorList))
		{
			UnityEngine.Object.DestroyImmediate(actor.gameObject);
		}
		PlayerHeros.Player = null;
		BattleGainItemUI.ClearCount();
		QuestManager.m_curQuestInfo = null;
		QuestManager.m_progressQuestInfo = null;
		QuestManager.ClearAllData();
		DungeonScene.ms_MapInfo = null;
		Engine.NewScene();
	}

	// Slime Hunt into its dungeon (its map scene and battle scene registered as the Player registers them);
	// the hero then walks into the field's slime, whose duel starts.
	static void FightTheSlimeHunt()
	{
		EngineLoop.RegisterScene("Dungeon_0101", () =>
		{
			GameObject root = EngineLoop.CreatePlaceholder("Dungeon_0101");
			root.AddComponent<RandomTile>();
			root.AddComponent<DungeonSceneAttacher>();
		});
		// The battle scene holds Battle/Battle, the field its cells are put in.
		EngineLoop.RegisterScene("Battle_Forest", () => EngineLoop.CreatePlaceholder("Battle").transform.SetParent(EngineLoop.CreatePlaceholder("Battle").transform, false));
		PopQuestDetail.StartQuest(QuestData.GetData("Q0102"));
		RunUntil(() => DungeonScene.Instance != null && UnityEngine.Object.FindObjectOfType<CFieldMonster>() != null);
		CFieldMonster slime = UnityEngine.Object.FindObjectOfType<CFieldMonster>();
		Assert.Equal(5001, slime.BattleObjectId);
		PlayerHeros.Player.Position = slime.Position;
		WaitForBattle();
		Assert.False(slime.IsActive);
	}

	static void Click(Component host, string path)
	{
		host.transform.Find(path).SendMessage("OnClick");
	}

	// The first turn's strikes (the hero's on cell 4, the ally's on cell 1) and the slimes' answers.
	static void StrikeAndTakeTheSlimesBlows()
	{
		Click(BattleCell.TeamTypes.Enemy, 4);
		Click(BattleCell.TeamTypes.Enemy, 1);
		Hit(PlayerHeros.Player);
		Hit(Actor(2));
		Hit(Actor(5101));
		Hit(Actor(5102));
	}

	// A help request is pushed as the lobby is entered; its OK joins the battle.
	static void AcceptHelp()
	{
		File.WriteAllText(Path.Combine(DataFolder, "help_request.json"),
			"{\"usn\": \"2\", \"nick_name\": \"Alice\", \"gender\": \"Woman\", \"job_id\": \"BlackKnight\", \"map_id\": \"map_0101\", \"field_server_key\": \"field_2\", \"field_id\": 2}");
		ClientNet.webSocket.REQ_EnterService(ServiceTypes.LOBBY, null);
		PopTitleMsgBox box = Open<PopTitleMsgBox>();
		Assert.Contains("Alice", box.transform.Find("_msg").GetComponent<UILabel>().text);
		box.transform.Find("_btnOk").SendMessage("OnClick");
		WaitForBattle();
	}

	static void WaitForBattle()
	{
		RunUntil(() => BattleManager.IsBattle && BattleManager.instance.TurnCount == 1);
	}

	static CActor Actor(int objectId)
	{
		return BattleManager.instance.GetBattleMember(objectId).Actor;
	}

	// Once the actor plays the server's answer up to its attack clip, the user sends the clip's hit
	// event, as the clip has none.
	static void Hit(CActor actor)
	{
		RunUntil(() => actor.m_CurrentAttack != null && actor.IsPlayingAnimation(actor.m_CurrentAttack.VisualInfo.AnimClip));
		actor.SendMessage("On_Event", "hit1");
	}

	static void Click(BattleCell.TeamTypes team, int cell)
	{
		BattleManager.instance.GetCell(team, cell).SendMessage("OnClick");
	}

	static void WaitForLobby()
	{
		RunUntil(() => EngineLoop.ActiveScene == "Lobby");
	}

	static List<string> DamagePopups()
	{
		var popups = new List<string>();
		foreach (DamageValue value in NGUIScene.guiRoot.GetComponentsInChildren<DamageValue>())
		{
			popups.Add(value.m_Label.text);
		}
		return popups;
	}

	// ---- Jobs ----

	[Fact]
	public void AHelpRequestAcceptedFromTheLobbyIsFoughtToItsRewardAndBackToTheLobby()
	{
		GameServer.Server server = SignIn();
		List<LogType> logged = new List<LogType>();
		Application.LogCallback log = (text, stack, type) => logged.Add(type);
		try
		{
			EditServerData("help_battle.json", battle => battle["mobs"][0]["hp"] = 200);
			AcceptHelp();
			Assert.Equal("Lobby", HelpBattleScene.ms_PrevSceneName);
			Assert.Equal("Woman", HelpBattleScene.ms_HelpRequest.help_gender);
			Assert.True(BattlePanel.Instance.gameObject.activeSelf);

			// Alice, who asked, attacks by herself (200 - 110); the hero's skill (150 * 2 - 10) finishes the slime and
			// ends its camera work.
			Hit(Actor(11));
			Application.logMessageReceived += log;
			BattlePanel.Instance.m_btnSkill.SendMessage("OnClick");
			Click(BattleCell.TeamTypes.Enemy, 4);
			Hit(PlayerHeros.Player);
			RunUntil(() => BattleManager.IsBattleEnd);
			Assert.True(BattleManager.instance.GetBattleMember(2001).IsDied);
			Assert.Contains("290", DamagePopups());
			RunUntil(() => PlayerHeros.Player.m_CurrentAttack == null);
			Assert.DoesNotContain(LogType.Exception, logged);

			// After the win toast, the helper's reward, then the lobby; the server stored it.
			PopHelpResult result = Open<PopHelpResult>();
			Assert.Equal("Hoe x2", result.m_lblReward.text);
			result.m_btnOk.SendMessage("OnClick");
			WaitForLobby();
			Assert.Equal(7, (int)ServerData("inventory.json")[0]["count"]);
			// The socket's leave goes out as the lobby loads; the server stores it on its own thread.
			RunUntil(() => ServerData("field.json")["map_id"] == null);
		}
		finally
		{
			Application.logMessageReceived -= log;
			SignOut(server);
		}
	}

	[Fact]
	public void TestPvpFightsTheServersDuelWhereACellPicksTheMemberToActOrItsTargetAndAnEmptyCellIsNoTargetAndAWinOrALossEndsBackInTheLobby()
	{
		GameServer.Server server = SignIn();
		try
		{
			EditServerData("pvp_battle.json", battle => battle["mobs"][0]["hp"] = 100);
			LobbyScene.TestGoToPvpDungeon();
			WaitForBattle();
			Assert.IsType<PvpTargetGroup>(Actor(3001).m_MyGroup);
			Assert.Equal("Slash", BattlePanel.Instance.m_lblAction.text);

			// Nobody stands on enemy cell 0, and an ally cell is no target for an attack: it picks the ally (waiting on
			// cell 1) to act, which strikes the slime on cell 1.
			Click(BattleCell.TeamTypes.Enemy, 0);
			Click(BattleCell.TeamTypes.Ally, 1);
			Engine.Run(0.5f);
			Assert.Null(Actor(2).m_CurrentAttack);
			Assert.Null(PlayerHeros.Player.m_CurrentAttack);
			Click(BattleCell.TeamTypes.Enemy, 1);
			Hit(Actor(2));
			Assert.Null(PlayerHeros.Player.m_CurrentAttack);

			// The hero's skill aims at the enemies' cells, as its effect is an enemy's (an ally-aimed one would aim at the
			// Ally cells); it fells the slime on cell 4.
			BattlePanel.Instance.m_btnSkill.SendMessage("OnClick");
			Assert.Equal("Flame Burst", BattlePanel.Instance.m_lblAction.text);
			Assert.Equal(BattleCell.TeamTypes.Enemy, PvpTargetGroup.ConvertCellType(PlayerHeros.Player.Skill.GetActiveSkill("skill_fire_01").LevelEffect));
			Assert.Equal(BattleCell.TeamTypes.Ally, PvpTargetGroup.ConvertCellType(TargetTypes.Single_Ally));
			Click(BattleCell.TeamTypes.Enemy, 4);
			Hit(PlayerHeros.Player);
			Assert.Equal("skill_fire_01", PlayerHeros.Player.m_CurrentAttack.ID);
			RunUntil(() => BattleManager.instance.GetBattleMember(3001).IsDied);
			Assert.False(BattleManager.IsBattleEnd);

			// The other slime strikes back; in turn 2 the team skill of both finishes it.
			Hit(Actor(3002));
			RunUntil(() => BattleManager.instance.TurnCount == 2);
			BattlePanel.Instance.m_btnTeamSkill.SendMessage("OnClick");
			Assert.Equal("Fire Blast", BattlePanel.Instance.m_lblAction.text);
			Click(BattleCell.TeamTypes.Enemy, 1);
			Hit(PlayerHeros.Player);
			RunUntil(() => BattleManager.IsBattleEnd);
			WaitForLobby();
			// The fade into the lobby ends.
			Engine.Run(1.5f);

			// A duel lost (the slimes strike too hard) ends in the lobby too.
			EditServerData("pvp_battle.json", battle =>
			{
				battle["mobs"][0]["hp"] = 400;
				battle["mobs"][0]["atk"] = 5000;
				battle["mobs"][1]["atk"] = 5000;
			});
			LobbyScene.TestGoToPvpDungeon();
			WaitForBattle();
			Click(BattleCell.TeamTypes.Enemy, 4);
			Click(BattleCell.TeamTypes.Enemy, 1);
			Hit(PlayerHeros.Player);
			Hit(Actor(2));
			Hit(Actor(3001));
			Hit(Actor(3002));
			RunUntil(() => BattleManager.IsBattleEnd);
			Assert.True(BattleManager.instance.GetBattleMember(1).IsDied);
			WaitForLobby();
		}
		finally
		{
			SignOut(server);
		}
	}

	[Fact]
	public void ADungeonFightWonWithAttacksASkillAndATeamSkillCompletesTheQuestToItsResult()
	{
		GameServer.Server server = SignIn();
		try
		{
			// The quest list, as the quest menu asked for it before the quest.
			bool listed = false;
			QuestManager.GetQuestList("scene_0101", () => listed = true);
			RunUntil(() => listed);
			// The win's exp levels the fighters up.
			EditServerData("maps.json", maps => maps["map_0101"]["mobs"][0]["battle"]["exp"] = 120);
			FightTheSlimeHunt();

			// The hero's skill fells the slime on cell 4 (150 * 2 - 10), its cell showing the range mark as it is cast, then
			// the hit mark; then the ally strikes the other.
			BattleCell target = BattleManager.instance.GetCell(BattleCell.TeamTypes.Enemy, 4);
			Assert.False(target.m_RangeMark.activeSelf);
			BattlePanel.Instance.m_btnSkill.SendMessage("OnClick");
			Click(BattleCell.TeamTypes.Enemy, 4);
			RunUntil(() => target.m_RangeMark.activeSelf);
			Assert.False(BattleManager.instance.GetCell(BattleCell.TeamTypes.Enemy, 1).m_RangeMark.activeSelf);
			Hit(PlayerHeros.Player);
			RunUntil(() => target.m_HitMark.activeSelf);
			Assert.False(target.m_RangeMark.activeSelf);
			RunUntil(() => BattleManager.instance.GetBattleMember(5101).IsDied && PlayerHeros.Player.m_CurrentAttack == null);
			Click(BattleCell.TeamTypes.Enemy, 1);
			Hit(Actor(2));
			Hit(Actor(5102));

			// Turn 2: the team skill of both ((150 + 100) * 1.5 - 10) finishes it.
			RunUntil(() => BattleManager.instance.TurnCount == 2);
			BattlePanel.Instance.m_btnTeamSkill.SendMessage("OnClick");
			Click(BattleCell.TeamTypes.Enemy, 1);
			Hit(PlayerHeros.Player);
			RunUntil(() => BattleManager.IsBattleEnd);

			// The quest completes through its clear dialogue; the result shows the win's exp.
			PopScenarioScript clear = Open<PopScenarioScript>();
			RunUntil(() => clear.m_Text.text == "The gate is safe.");
			Click(clear, "BtnSkip");
			PopQuestResult result = Open<PopQuestResult>();
			RunUntil(() => result.m_charResult.m_lblAccountEXP.text == "20/200");
			RunUntil(() => Array.Exists(result.GetComponentsInChildren<CharResultInfo>(), info => info.m_lblLvUp.text == "レベルアップ+1"));
			// The win's gold, on the HUD, shows in the result's gold row; the account has it.
			RunUntil(() => result.m_gainGold.m_lblValue.text == "50");
			Assert.Equal(1050, (int)ServerData("account.json")["gold"]);
			Assert.True((bool)ServerData("quests.json")["scenes"]["scene_0101"][1]["is_completed"]);
			Assert.Equal(120, (int)ServerData("character.json")["allys"][0]["stats"]["exp"]);
			Assert.Equal(0, (int)ServerData("character.json")["allys"][1]["stats"]["exp"]);

			// Back in the lobby (past the shop offer the result may make), the quest list shows the clear's rank.
			Click(result, "BtnClose");
			RunUntil(() => EngineLoop.ActiveScene == "Lobby" || UnityEngine.Object.FindObjectOfType<PopRecommendUnique>() != null);
			PopRecommendUnique offer = UnityEngine.Object.FindObjectOfType<PopRecommendUnique>();
			if (offer != null)
				UnityEngine.Object.Destroy(offer.gameObject);
			WaitForLobby();
			PopQuest quests = PopQuest.Pop();
			RunUntil(() => quests.m_questList.transform.Find("m_ItemList/1/m_sprClear")?.GetComponent<UISprite>().spriteName == "clear_rank_s");
		}
		finally
		{
			SignOut(server);
		}
	}

	[Fact]
	public void ADungeonFightLostOpensTheRetryPanelWhoseReviveChargesCrystalsAndWhoseExitRetiresTheQuest()
	{
		GameServer.Server server = SignIn();
		int crystals = -1;
		Action<int> onCrystal = value => crystals = value;
		try
		{
			EditServerData("maps.json", maps =>
			{
				foreach (JsonNode mob in maps["map_0101"]["mobs"][0]["battle"]["mobs"].AsArray())
				{
					mob["hp"] = 2000;
					mob["max_hp"] = 2000;
					mob["atk"] = 5000;
				}
			});
			EditServerData("account.json", account => account["free_crystal"] = 30);
			PlayerHeros.Account.free_crystal = 30;
			PlayerHeros.CrystalModifier += onCrystal;
			FightTheSlimeHunt();
			StrikeAndTakeTheSlimesBlows();
			// Each felled member fades out and leaves its tomb with its name.
			RunUntil(() => Tomb.Find(PlayerHeros.Player) != null && Tomb.Find(Actor(2)) != null);
			Assert.Equal("Hero", HasParent<Tomb, TombTag>.Find(Tomb.Find(PlayerHeros.Player)).transform.Find("m_Name").GetComponent<UILabel>().text);

			// The party down: the revive costs ALL_REVIVE_CRYSTAL_CHARGE; the server takes it, the party stands
			// again and the next turn begins. The HUD's auto button is hidden meanwhile.
			RetryPanel panel = Open<RetryPanel>();
			Assert.Equal("20", panel.m_CrystalLabel.text);
			Assert.False(AutoBtnPanel.instance.gameObject.activeSelf);
			Click(panel, "m_btnRetry");
			RunUntil(() => BattleManager.instance.TurnCount == 2);
			Assert.True(AutoBtnPanel.instance.gameObject.activeSelf);
			Assert.Equal(10, crystals);
			Assert.Equal(10, (int)ServerData("account.json")["free_crystal"]);
			Assert.False(BattleManager.instance.GetBattleMember(1).IsDied);

			// Down again, 10 crystals are too few: the shop is offered, nothing is charged.
			StrikeAndTakeTheSlimesBlows();
			panel = Open<RetryPanel>();
			Assert.Equal(Color.red, panel.m_CrystalLabel.color);
			Click(panel, "m_btnRetry");
			PopTitleMsgBox box = Open<PopTitleMsgBox>();
			Assert.Equal(LM.Tr("KEY_NotEnoughRevivePriceTitle"), box.transform.Find("_title").GetComponent<UILabel>().text);
			Click(box, "_btnOk");
			Open<PopSimpleCrystalShop>();
			Assert.Equal(10, (int)ServerData("account.json")["free_crystal"]);

			// The exit leaves the duel and retires the quest; its result goes back to the lobby.
			Click(panel, "m_btnExit");
			PopQuestRetire retire = Open<PopQuestRetire>();
			Assert.Null(ServerData("quests.json")["current"]);
			Engine.Run(1f);
			retire.OnClosePopup();
			RunUntil(() => EngineLoop.ActiveScene == "Lobby" || UnityEngine.Object.FindObjectOfType<PopRecommendUnique>() != null);
		}
		finally
		{
			PlayerHeros.CrystalModifier -= onCrystal;
			SignOut(server);
		}
	}

	// ---- Rules ----

	[Fact]
	public void ATurnIsThePlayersActionsThenTheEnemiesThenANewTurnWithTheDamageTheAnswersGiveAndALostHelpBattleTellsTheHelperItFellAndReturnsToTheLobby()
	{
		GameServer.Server server = SignIn();
		try
		{
			// The slime strikes too hard: it fells the ally, then next turn the hero; Alice still stands.
			EditServerData("help_battle.json", battle => battle["mobs"][0]["atk"] = 5000);
			AcceptHelp();
			CActor alice = Actor(11), ally = Actor(2), slime = Actor(2001);
			BattleCell heroCell = BattleManager.instance.GetCell(BattleCell.TeamTypes.Ally, 4);
			Assert.True(heroCell.IsShow);

			// Alice's answer plays at once: her 120 attack less the slime's 10 defence.
			Hit(alice);
			Assert.Equal(490, slime.Stats.HP);
			Assert.Contains("110", DamagePopups());

			// The hero's attack goes to the server and its cell waits no more; the ally is next.
			Click(BattleCell.TeamTypes.Enemy, 4);
			Assert.False(heroCell.IsShow);
			Hit(PlayerHeros.Player);
			Assert.Equal(350, slime.Stats.HP);

			// The slime's answer has come with the last player's, but it waits for the players' part.
			Click(BattleCell.TeamTypes.Enemy, 4);
			RunUntil(() => ally.m_CurrentAttack != null);
			Engine.Run(0.5f);
			Assert.Null(slime.m_CurrentAttack);
			Hit(ally);
			Assert.Equal(260, slime.Stats.HP);

			// Then it strikes the first of the players by cell (the ally, felled), and turn 2 begins.
			Hit(slime);
			Assert.Equal(0, ally.Stats.HP);
			RunUntil(() => BattleManager.instance.TurnCount == 2);
			Assert.True(heroCell.IsShow);
			Assert.Equal("2", BattlePanel.Instance.m_lblTurn.text);
			Hit(alice);
			Click(BattleCell.TeamTypes.Enemy, 4);
			Hit(PlayerHeros.Player);
			Hit(slime);
			PopTitleMsgBox box = Open<PopTitleMsgBox>();
			Assert.False(BattleManager.instance.GetBattleMember(11).IsDied);
			Assert.Equal(LM.Tr("KEY_HelperDieMsg"), box.transform.Find("_msg").GetComponent<UILabel>().text);
			box.transform.Find("_btnOk").SendMessage("OnClick");
			WaitForLobby();
		}
		finally
		{
			SignOut(server);
		}
	}

	[Fact]
	public void AMonstersSkillComesRoundEveryRepeatTurnAndItsBarCountsDown()
	{
		Engine.NewScene();
		LoadTables();
		BattleManager manager = new GameObject("battle").AddComponent<BattleManager>();
		CMonster slime = ActorManager.CreateEnemyMonster("mon_slime");
		var skill = new CMonActiveSkill("skill_fire_01", 1, 2);
		slime.Skill.ActiveSkills[0] = skill;
		var monsters = new MonsterGroup();
		monsters.AddMember(slime, false).BattleReady = true;
		slime.ShowBattleHP(true);
		var bar = (BattleHP_Boss)HasParent<CActor, BattleHP>.Find(slime);

		manager.TurnCount = 1;
		monsters.StartBattleTurn();
		Assert.Equal(1, skill.CurrentTurn);
		Assert.Equal("1", bar.m_lblTurn.text);
		slime.m_MyGroup.OnActorTurnComplete(slime);
		Assert.Equal("1", bar.m_SkillGrid.transform.Find("skill_fire_01").GetComponent<UILabel>().text);

		// On the turn it comes round it is used and starts again.
		manager.TurnCount = 2;
		monsters.StartBattleTurn();
		Assert.Equal(0, skill.CurrentTurn);
		Assert.Equal(0, slime.GetFastestSkillTurnCount(2));
		slime.m_MyGroup.OnActorTurnComplete(slime);
		Assert.Equal(2, skill.CurrentTurn);
		Assert.Equal("2", bar.m_SkillGrid.transform.Find("skill_fire_01").GetComponent<UILabel>().text);
		UnityEngine.Object.DestroyImmediate(slime.gameObject);
	}

	[Fact]
	public void ASkillIconOnTheBattleHudShowsItsTooltipWhilePressedHealingRainsItsScopeOfEveryAllyAndItsCastWithTheSkillCameraGoesOnToTheBattlesEnd()
	{
		GameServer.Server server = SignIn();
		List<LogType> logged = new List<LogType>();
		Application.LogCallback log = (text, stack, type) => logged.Add(type);
		Application.logMessageReceived += log;
		try
		{
			// The party's team skill is Healing Rain (scope "all"), as the character login gives it.
			string path = Path.Combine(DataFolder, "character.json");
			File.WriteAllText(path, File.ReadAllText(path).Replace("team_fire_01", "team_water_01"));
			// The ally hurt, the slimes weak.
			EditServerData("pvp_battle.json", battle => { battle["users"][0]["members"][1]["hp"] = 500; battle["mobs"][0]["hp"] = 100; battle["mobs"][1]["hp"] = 80; });
			bool loaded = false;
			ClientNet.webServer.REQ_CharacterLogin((rcode, data) => PlayerHeros.InitializePlayer(data, () => loaded = true));
			RunUntil(() => loaded);
			LobbyScene.TestGoToPvpDungeon();
			WaitForBattle();

			BattlePanel.Instance.m_SkillIcon.SendMessage("OnPress", true);
			SkillToolTip tooltip = SkillToolTip.Instance;
			Assert.True(tooltip.gameObject.activeSelf);
			Assert.Equal("Flame Burst", tooltip.m_NameLabel.text);
			Assert.Equal("30", tooltip.m_ManaLabel.text);
			BattlePanel.Instance.m_SkillIcon.SendMessage("OnPress", false);
			RunUntil(() => !tooltip.gameObject.activeSelf);
			// The team skill's has no mana cost to show.
			BattlePanel.Instance.m_TeamSkillIcon.SendMessage("OnPress", true);
			Assert.Equal("Healing Rain", tooltip.m_NameLabel.text);
			Assert.Equal("scope_all_ally", tooltip.m_Scope.spriteName);
			Assert.False(tooltip.m_ManaLabel.transform.parent.gameObject.activeSelf);

			// Cast on the party, it plays the skill camera (a non-damage skill's roll, made certain), which ends at
			// the battle's speed; it heals the hurt ally by its power (300) and strikes no enemy.
			CActor.SKILL_CAMERA_PLAY_RATE = 1f;
			BattlePanel.Instance.m_btnTeamSkill.SendMessage("OnClick");
			Click(BattleCell.TeamTypes.Ally, 1);
			RunUntil(() => SkillCameraSrcipt.Instance != null);
			Hit(PlayerHeros.Player);
			RunUntil(() => SkillCameraSrcipt.Instance == null && PlayerHeros.Player.m_CurrentAttack == null);
			Assert.Equal(1f, BattleManager.BattleSpeedRate);
			Assert.Equal(800, Actor(2).Stats.HP);
			Assert.Equal(100, Actor(3001).Stats.HP);
			Assert.Equal(80, Actor(3002).Stats.HP);
			// The slimes answer; in turn 2 the hero's and the ally's strikes fell them: a win.
			Hit(Actor(3001));
			Hit(Actor(3002));
			RunUntil(() => BattleManager.instance.TurnCount == 2);
			Click(BattleCell.TeamTypes.Enemy, 4);
			Click(BattleCell.TeamTypes.Enemy, 1);
			Hit(PlayerHeros.Player);
			Hit(Actor(2));
			RunUntil(() => BattleManager.IsBattleEnd);
			Assert.True(BattleManager.instance.GetBattleMember(3002).IsDied);
			Assert.False(BattleManager.instance.GetBattleMember(1).IsDied);
			Assert.DoesNotContain(LogType.Exception, logged);
		}
		finally
		{
			CActor.SKILL_CAMERA_PLAY_RATE = 0.1f;
			Application.logMessageReceived -= log;
			SignOut(server);
		}
	}

}
