/*
 * Unit tests for the framework pieces behind the game screens: the titled message box and its
 * panel depth, the event manager, the table loaders and their indexes, the account saved in
 * PlayerPrefs, the web view popup and the battle log. Tests that build GUI objects call
 * Engine.NewScene first, so nothing carries over from another test. Destroyed objects only
 * disappear after Engine.Run lets the scene advance. The table, event and log tests work directly
 * on static members.
 */
using System.Collections.Generic;
using fastJSON;
using UnityEngine;
using Xunit;

public class FrameworkTests
{
	[Fact]
	public void TitleMessageBoxShowsItsTypeAndRunsItsCallbacks()
	{
		Engine.NewScene();
		object okData = null, cancelData = null;
		// The body is passed with a backslash-n pair, which the box is expected to show as a real
		// line break. "payload" is what either callback receives.
		PopTitleMsgBox box = PopTitleMsgBox.Pop("Title", "line1\\nline2", PopTitleMsgBox.MT_OK_CANCEL, d => okData = d, d => cancelData = d, "payload");
		Assert.Same(NGUIScene.guiRoot.transform, box.transform.parent);
		Assert.Equal("Title", box._title.text);
		Assert.Equal("line1\nline2", box._msg.text);
		Assert.True(box._btnOk.gameObject.activeSelf);
		Assert.True(box._btnCancel.gameObject.activeSelf);

		box.OnCancel();
		Assert.Equal("payload", cancelData);
		Assert.Null(okData);
		Engine.Run(0.01f);
		// The box is gone only after the engine runs. A destroyed Unity object compares equal to
		// null through the overloaded ==, hence this check rather than Assert.Null.
		Assert.True(box == null);

		PopTitleMsgBox ok = PopTitleMsgBox.Pop("T", "text", PopTitleMsgBox.MT_OK, d => okData = d);
		Assert.False(ok._btnCancel.gameObject.activeSelf);
		Assert.Equal(0f, ok._btnOk.transform.localPosition.x);
		// box is already destroyed here, so the left side is "" and this holds for any new box
		// whose name is not empty.
		Assert.NotEqual(box == null ? "" : box.name, ok.name);
		ok.OnClose();
		Assert.Null(okData);
		Engine.Run(0.01f);
		Assert.True(ok == null);

		PopTitleMsgBox notice = PopTitleMsgBox.Pop("T", "wait", PopTitleMsgBox.MT_NO_BTN);
		Assert.False(notice._btnOk.gameObject.activeSelf);
		// A box without buttons also shows no dimmed backdrop.
		Assert.False(notice._dimmed.activeSelf);
	}

	[Fact]
	public void MessageBoxGoesAboveThePanelsUnderIt()
	{
		Engine.NewScene();
		var screen = new GameObject("screen");
		screen.transform.parent = NGUIScene.guiRoot.transform;
		screen.AddComponent<UIPanel>().depth = 7;
		PopTitleMsgBox box = PopTitleMsgBox.Pop("T", "x");
		// Panel 7 is the highest under the GUI root, so the box is expected one depth above it, at
		// 8.
		Assert.Equal(8, box.GetComponent<UIPanel>().depth);
	}

	[Fact]
	public void EventsReachTheirListenersInOrderUntilRemoved()
	{
		var calls = new List<string>();
		ZEvent received = null;
		EventManager.addEventListener("test ev", e => { calls.Add("a" + e._data); received = e; });
		EventManager.addEventListener("test ev", e => calls.Add("b" + e._data), this);
		EventManager.addEventListener("other ev", e => calls.Add("c"));

		EventManager.dispatchEvent("test ev", 1);
		Assert.Equal(new[] { "a1", "b1" }, calls);
		Assert.Equal("test ev", received._eventID);

		// The event handed to a listener identifies that listener's registration, so removing it
		// drops only "a", and "b" still fires with 2.
		EventManager.removeEventListener(received);
		EventManager.dispatchEvent("test ev", 2);
		Assert.Equal(new[] { "a1", "b1", "b2" }, calls);
		EventManager.dispatchEvent("nobody listens");
	}

	[Fact]
	public void GameVarRowsSetTheNamedStaticFields()
	{
		// A row of another ValueType leaves its field as it was.
		int lose = GameVarData.RECOMMEND_PRODUCT_LOSE;
		// Each row writes the static field named by its Id, taking the value from the column named
		// by its ValueType.
		GameVarData.LoadData(JSON.Parse(@"[
			{""Id"":""TURN_MANA_RISE"",""ValueType"":""Single"",""Single"":1.5},
			{""Id"":""ITEM_COUNT_LIMIT"",""ValueType"":""Int32"",""Int32"":300},
			{""Id"":""STORE_APPLE_URL"",""ValueType"":""String"",""String"":""https://store.example""},
			{""Id"":""RECOMMEND_PRODUCT_LOSE"",""ValueType"":""Other"",""Int32"":9}]"));
		Assert.Equal(1.5f, GameVarData.TURN_MANA_RISE);
		Assert.Equal(300, GameVarData.ITEM_COUNT_LIMIT);
		Assert.Equal("https://store.example", GameVarData.STORE_APPLE_URL);
		Assert.Equal(lose, GameVarData.RECOMMEND_PRODUCT_LOSE);
	}

	[Fact]
	public void TableIndexFindsRowsByIdAndPk()
	{
		Assert.Null(ItemUpgradeConstData.GetData("anything"));
		InvenBagData.LoadData(JSON.Parse(@"[
			{""Id"":""Bag 2"",""PK"":2,""SlotCount"":40},
			{""Id"":""Bag1"",""PK"":1,""SlotCount"":20},
			{""Id"":""Bag1"",""PK"":3,""SlotCount"":60}]"));
		// The Id index ignores spaces: "Bag 2" is stored and found as "Bag2", and the spaced form
		// finds nothing.
		Assert.Equal(40, InvenBagData.GetData("Bag2").SlotCount);
		Assert.Null(InvenBagData.GetData("Bag 2"));
		// Of the two rows with Id "Bag1", the first one loaded keeps the Id, and the later one
		// stays reachable by its PK, 3.
		Assert.Equal(20, InvenBagData.GetData("Bag1").SlotCount);
		Assert.Equal(20, InvenBagData.GetData(1).SlotCount);
		Assert.Equal(60, InvenBagData.GetData(3).SlotCount);
		Assert.Equal(new[] { 20, 40, 60 }, InvenBagData.InfoList.ConvertAll(i => i.SlotCount));
		Assert.Null(InvenBagData.GetData(""));
	}

	[Fact]
	public void AccountIsSavedAndLoadedThroughPlayerPrefs()
	{
		Engine.NewScene();
		UserAccount.accountID = "devíce-1";
		UserAccount.accountTYPE = "gu";
		UserAccount.USN = "u100";
		UserAccount.SaveAccount();
		UserAccount.accountID = UserAccount.USN = null;
		UserAccount.LoadAccount();
		Assert.Equal("devíce-1", UserAccount.accountID);
		Assert.Equal("u100", UserAccount.USN);

		PlayerPrefs.SetString("guest_code", "123");
		// Clearing also deletes the guest_code key, and a load afterwards yields empty strings,
		// not null.
		UserAccount.ClearSavingAccount();
		Assert.False(PlayerPrefs.HasKey("guest_code"));
		UserAccount.LoadAccount();
		Assert.Equal("", UserAccount.accountID);
		Assert.Equal("", UserAccount.accountTYPE);
	}

	[Fact]
	public void WebViewPopupOpensItsPageOnce()
	{
		Engine.NewScene();
		PopWebView pop = PopWebView.Pop("https://example.test/notice", "Notice", null);
		Assert.Equal("Notice", pop.m_lblTitle.text);
		UniWebView view = GameObject.Find("WebView").GetComponent<UniWebView>();
		Assert.Equal("https://example.test/notice", view.url);
		Assert.False(pop.m_btnBack.isEnabled);
		Assert.False(pop.m_btnFoward.isEnabled);

		pop.Load("https://example.test/other", "Other");
		Assert.Equal("Notice", pop.m_lblTitle.text);

		int closed = 0;
		EventManager.addEventListener("PopWebView_OnDestroy", e => closed++);
		// Closing destroys both the popup and its web view object and dispatches
		// PopWebView_OnDestroy exactly once.
		pop.OnClosePopup();
		Engine.Run(0.05f);
		Assert.True(pop == null);
		Assert.True(view == null);
		Assert.Equal(1, closed);
	}
}

public class TableTests
{
	[Fact]
	public void TablesFillTheirRowsAndRunTheirPrepareSteps()
	{
		// TouchSpeech is split at commas into RandomTouchSpeech, and lookup ignores case
		// ("npc_smith").
		NPC_Data.LoadData(JSON.Parse(@"[{""Id"":""NPC_Smith"",""Name"":""Smith"",""TouchSpeech"":""Hi,Bye""}]"));
		Assert.Equal(new[] { "Hi", "Bye" }, NPC_Data.GetData("npc_smith").RandomTouchSpeech);
		Assert.Null(NPC_Data.GetData("nobody"));

		NPCTalkData.Load(JSON.Parse(@"{""talk_info_lists"":[{""Id"":""t1"",""Name"":""Smith"",""SpeechList"":[""Hello""],""Functions"":[{""Id"":""f1""}]}]}"));
		Assert.Equal("Hello", NPCTalkData.GetData("t1").GetRandomTalk());
		Assert.Equal("f1", NPCTalkData.GetData("t1").Functions[0].Id);

		El_IntroData.LoadData(JSON.Parse(@"[
			{""Id"":""a"",""Type"":""Touch"",""SetTimeMin"":24,""SetTimeMax"":24,""Scripts"":[{""Desc"":""night""}]},
			{""Id"":""a"",""Type"":""Lobby"",""SetTimeMin"":0,""SetTimeMax"":0,""Scripts"":[{""Desc"":""hello""}]}]"));
		// Both rows with Id "a" are kept, and InfoList puts the row with SetTimeMin 0 first
		// although it was loaded second.
		Assert.Equal(2, El_IntroData.InfoContents.Count);
		Assert.Equal(0, El_IntroData.InfoList[0].SetTimeMin);
		Assert.Equal("hello", El_IntroData.GetCustomScript("Lobby").Desc);
		Assert.Null(El_IntroData.GetCustomScript("Battle"));
	}
}

public class LogToolTests
{
	[Fact]
	public void LogsKeepTheLastThousandWhileLoggingIsOn()
	{
		A2X.SetLog(false);
		Assert.Null(BattleStateTool.Log("off"));
		A2X.SetLog(true);
		try
		{
			BattleStateTool.ms_Logs.Clear();
			Assert.Equal("hp 3", BattleStateTool.Log("hp {0}", 3).m_Log);
			// FieldStateTool writes into the same list as BattleStateTool, hence a count of 2.
			FieldStateTool.Log("field");
			Assert.Equal(2, BattleStateTool.ms_Logs.Count);
			for (int i = 0; i < 1000; ++i)
				BattleStateTool.Log("x");
			// The list holds at most 1000 entries and drops the oldest first, so "field" is gone.
			Assert.Equal(1000, BattleStateTool.ms_Logs.Count);
			Assert.DoesNotContain(BattleStateTool.ms_Logs, l => l.m_Log == "field");
			Assert.Equal(Color.red, BattleStateTool.Log(Color.red, "{0}", 1).m_Color);
		}
		finally
		{
			// Logging is turned off again so that later tests start with it off.
			A2X.SetLog(false);
		}
	}
}
