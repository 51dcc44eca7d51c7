/*
 * Checks table lookups for skill scopes and quests, the timing of other players' movement, the
 * monthly purchase limits of the age check with its choice saved to the test server, and the login
 * menu's buttons for each server branch. LoadTables downloads only while ResourceDB has not
 * finished loading, so a later test reuses tables an earlier one loaded. The age check starts
 * TestServer and stops it in finally, even when an assert fails.
 */
using Dalsanex.Net.Constants;
using UnityEngine;
using Xunit;

public class ActorWorldTests
{
	static void LoadTables()
	{
		if (ResourceDB.IsLoadedFinish)
			return;
		ResourceDB.Download();
		TestServer.RunUntil(() => ResourceDB.IsLoadedFinish);
	}

	[Fact]
	public void ScopePatternsGiveTheCellsASkillHits()
	{
		Engine.NewScene();
		LoadTables();
		// Worked: cell 4 with "cross" gives itself first, then 3, 5, 1 and 7, its neighbours in a
		// three-wide grid; corner cell 0 keeps only 0, 1 and 3, dropping the cells off the grid;
		// "single" gives just the cell.
		Assert.Equal(new[] { 4, 3, 5, 1, 7 }, ScopePatternData.GetTargetRange(4, "cross"));
		Assert.Equal(new[] { 0, 1, 3 }, ScopePatternData.GetTargetRange(0, "cross"));
		Assert.Equal(new[] { 8 }, ScopePatternData.GetTargetRange(8, "single"));

		SkillLevelEffect heal = SkillData.GetData("skill_passive_01").GetLevelEffect(1);
		Assert.Equal("scope_single_ally", ScopePatternData.GetScopeIcon(heal));
		Assert.Equal(UIBasicSprite.Flip.Both, ScopePatternData.GetScopIconFilpState(heal));
		SkillLevelEffect burst = SkillData.GetData("skill_fire_01").GetLevelEffect(1);
		Assert.Equal("scope_single_enemy", ScopePatternData.GetScopeIcon(burst));
	}

	[Fact]
	public void OtherPlayersPositionFollowsTheGlobalTime()
	{
		Engine.NewScene();
		ClientNet.InitNet();
		Vector3 start = Vector3.zero, dest = new Vector3(10, 0, 0);
		// 10 units at speed 2 take 5 s. A move that began 3 s before the lobby's GlobalTime has
		// covered 6 units; one begun 30 s before is past its 5 s and sits on dest. The last
		// argument of each Assert.Equal is the number of decimal places compared.
		Assert.Equal(5f, ActorMoveController.GetMoveTime(start, dest, 2f), 3);
		float now = WebSocket.lobbyClient.GlobalTime;
		Vector3 pos = ActorMoveController.CalcPlayerPosition(start, dest, now - 3f, 2f);
		Assert.Equal(6f, pos.x, 2);
		Assert.Equal(dest, ActorMoveController.CalcPlayerPosition(start, dest, now - 30f, 2f));
	}

	[Fact]
	public void QuestTablesLoadAndLinkTheirRows()
	{
		Engine.NewScene();
		LoadTables();
		QuestChapterInfo chapter = QuestChapterData.GetData("chapter_01");
		// The newline in the name is kept as read from the table.
		Assert.Equal("Chapter 1\nThe Village", chapter.Name);
		Assert.Same(chapter, chapter.GetScene("scene_0102").ParentInfo);
		Assert.Equal("chapter_01", QuestChapterData.GetChapterID("scene_0102"));
		// An unknown scene gives an empty string, not null.
		Assert.Equal("", QuestChapterData.GetChapterID("nowhere"));

		Assert.Equal(new[] { "Q0101", "Q0102" }, QuestData.GetSceneQuest("scene_0101").ConvertAll(q => q.Id));
		Assert.Equal("Q0102", QuestData.GetNextQuest("Q0101").Id);
		Assert.True(QuestData.isLastQuestOfScene("scene_0101", "Q0102"));
		Assert.Equal("SlimeHunt", QuestData.GetData("Q0102").OriginalName);
		Assert.Equal(QuestTypes.Event, QuestData.GetData("Q0201").eType);

		DialoguesInfo start = QuestData.GetData("Q0101").GetDialogue("Start", "npc_smith");
		SpeechInfo line = start.GetDialogInfo("Paladin").Speech[0];
		Assert.Equal("Welcome,\ntraveller.", line.Lines);
		Assert.Equal("NPC_Smith", line.npcID);
		// A quest with no "Start" dialogue gives null.
		Assert.Null(QuestData.GetData("Q0102").GetDialogue("Start"));
	}

	[Fact]
	public void AgeCheckKeepsTheMonthlyLimitsAndSavesTheChoice()
	{
		Engine.NewScene();
		GameServer.Server server = TestServer.Start();
		try
		{
			ClientNet.InitNet();
			ClientNet.webServer.BaseURL = "http://127.0.0.1:" + server.Port + "/api";
			PlayerHeros.Account = new AccountInfo();
			PlayerHeros.Account.monthly_reset.accrue_cash = 4800;
			int confirmed = 0;

			// 4800 is already spent this month. For a 300 purchase, the under-16 choice shows the
			// over-limit box, and after its OK the age popup stays open; the 16-19 choice closes
			// the popup and shows a confirmation, and only that box's OK runs the callback and
			// sets payment to "2".
			PopAgeCheck.Pop(null, 300, () => confirmed++);
			var pop = Object.FindObjectOfType<PopAgeCheck>();
			pop.OnClickUnderAge16();
			var over = Object.FindObjectOfType<PopTitleMsgBox>();
			Assert.Equal("今月の購入上限を超えます。", over._msg.text);
			over.OnOK();
			Engine.Run(0.05f);
			Assert.True(pop != null);

			pop.OnClickMidAge16_19();
			var confirm = Object.FindObjectOfType<PopTitleMsgBox>();
			Engine.Run(0.05f);
			Assert.True(pop == null);
			Assert.Equal(0, confirmed);
			confirm.OnOK();
			Assert.Equal(1, confirmed);
			Assert.Equal("2", PlayerHeros.Account.option.payment);
			// The choice reaches the server's account.json asynchronously, hence the wait.
			TestServer.RunUntil(() => System.IO.File.ReadAllText(System.IO.Path.Combine(TestServer.DataFolder, "account.json")).Contains("\"2\""));

			// With the choice saved, a 300 purchase confirms at once, while 16000 does not
			// confirm.
			PopAgeCheck.Pop(null, 300, () => confirmed++);
			Assert.Equal(2, confirmed);
			PopAgeCheck.Pop(null, 16000, () => confirmed++);
			Assert.Equal(2, confirmed);
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void LoginMenuBuildsTheButtonsItsBranchAsksFor()
	{
		Engine.NewScene();
		A2X.SetLog(false);
		GameSetting.SaveServerURL(ServerConnect.Service_jp_live);
		LoginMenuDialog.Create(false);
		var menu = Object.FindObjectOfType<LoginMenuDialog>();
		// With the live server saved, the menu has four buttons.
		Assert.Equal(4, menu.m_Grid.transform.childCount);
		Assert.Equal("お知らせ", menu.m_Grid.transform.GetChild(0).GetComponentInChildren<UILabel>().text);

		GameSetting.SaveServerURL(ServerConnect.Service_jp_local_dev);
		// A new scene drops the first menu, so FindObjectOfType finds only the one created next.
		Engine.NewScene();
		LoginMenuDialog.Create(false);
		menu = Object.FindObjectOfType<LoginMenuDialog>();
		// The dev branch adds a fifth button, ChangeSrv, whose label gains a "[Test]" line;
		// clicking it opens the server selection dialog.
		Transform change = menu.m_Grid.transform.GetChild(4);
		Assert.Equal("ChangeSrv", change.name);
		Assert.Equal("ChangeSrv\n[Test]", change.GetComponentInChildren<UILabel>().text);

		change.gameObject.SendMessage("OnClick");
		Assert.NotNull(Object.FindObjectOfType<ServerSelectDialog>());
	}
}
