using System.Collections.Generic;
using System.Linq;
using fastJSON;
using UnityEngine;
using Xunit;

// Screens whose prefab content is missing: list rows from the stand-in's sizes, and the buttons, toggles and inputs
// that the prefabs' descriptions wire.
public class PrefabContentTests
{
	static List<GameObject> Rows(CUIListView view)
	{
		return view.GetList().Select(item => item.m_GameObject).Where(go => go.activeSelf).ToList();
	}

	static string Label(GameObject row)
	{
		return UI_Utill.GetComponentRecursively<UILabel>(row).text;
	}

	[Fact]
	public void ServerPickerListsTheServerListAndARowsClickSelectsIt()
	{
		Engine.NewScene();
		ServerSelectDialog.Create();
		EngineLoop.RunFrame();
		ServerSelectDialog dialog = Object.FindObjectOfType<ServerSelectDialog>();

		List<GameObject> rows = Rows(dialog.m_ListView);
		Assert.Equal(new[] { "Live (local stand-in)", "Biz (local stand-in)", "Local dev" }, rows.Select(Label));
		rows[2].SendMessage("OnClick");
		Assert.Equal("btn_square_01", rows[2].GetComponent<UISprite>().spriteName);
		Assert.Equal("btn_brown_square", rows[0].GetComponent<UISprite>().spriteName);
		Engine.NewScene();
	}

	[Fact]
	public void DebugOverlayRunsAClickedEntryAndFollowsALongLog()
	{
		Engine.NewScene();
		try
		{
			PopDebug pop = PopDebug.Pop();
			EngineLoop.RunFrame();
			GameObject postEffect = Rows(pop.m_btnListView).First(row => Label(row) == "Post effect");
			postEffect.SendMessage("OnClick");
			Assert.Contains("Twirl", Rows(pop.m_btnListView).Select(Label));

			// More lines than the log list has rows: each one focuses the newest, as the next does.
			for (int i = 0; i < 60; ++i)
				Debug.Log("line " + i);
			pop.m_logListView.SetFocus(pop.m_logListView.GetItemCount() - 1);
		}
		finally
		{
			ExtendPlayerPrefs.DeleteKey("dbg_menu");
			Engine.NewScene();
		}
	}

	[Fact]
	public void LanguagePickerSavesThePickedButtonsLanguage()
	{
		Engine.NewScene();
		LanguageSelectDialog.Create();
		EngineLoop.RunFrame();
		GameObject.Find("BtnKorean").SendMessage("OnClick");
		GameObject.Find("BtnOK").SendMessage("OnClick");
		Assert.Equal("kor", LocalizeManager.CurrentLanguage);
		Assert.NotNull(Object.FindObjectOfType<AutoFade>());
		Engine.NewScene();
	}

	[Fact]
	public void AccountPopupSendsTheTypedGreeting()
	{
		Engine.NewScene();
		TestServer.LoadTables();
		GameServer.Server server = TestServer.StartServer();
		try
		{
			PlayerHeros.Player = ActorManager.CreateHero<CHero>("Man");
			PlayerHeros.Account = new AccountInfo();
			PlayerHeros.Account.SetData(JSON.Parse(TestServer.ServerData("account.json").ToJsonString()), true);
			PopAccountInfo pop = PopAccountInfo.Pop();
			EngineLoop.RunFrame();

			pop.m_lblMsg.GetComponent<UIInput>().value = "See you in the field";
			pop.OnClosePopup();
			TestServer.RunUntil(() => pop == null);
			Assert.Equal("See you in the field", (string)TestServer.ServerData("account.json")["option"]["hello"]);
		}
		finally
		{
			server.Stop();
			PlayerHeros.Player = null;
			PlayerHeros.Account = null;
			Engine.NewScene();
		}
	}

	[Fact]
	public void FocusOnARowPastTheFirstDozenBuildsThatRow()
	{
		Engine.NewScene();
		try
		{
			PopDebug pop = PopDebug.Pop();
			EngineLoop.RunFrame();
			pop.SetDebug();
			pop.m_btnListView.SetFocus(18);
			Engine.Run(1f);
			Assert.Equal("ServerSelectDialog", Label(Rows(pop.m_btnListView).Single(row => row.name == "18")));
		}
		finally
		{
			ExtendPlayerPrefs.DeleteKey("dbg_menu");
			Engine.NewScene();
		}
	}
}
