/*
 * Drives prefab-built screens through Unity OnClick messages and engine frames, then checks what
 * they show and save: the server picker's rows and pick, the debug overlay's post-effect entries,
 * the language picker and a list view focusing a far row. Each test starts with Engine.NewScene
 * and ends with it. Tests that open the debug menu delete its dbg_menu pref in a finally, so the
 * next test gets a fresh menu.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Screens whose prefab content is missing: list rows from the stand-in's sizes, and the buttons that the prefabs'
// descriptions wire.
public class PrefabContentTests
{
	/// <summary>
	/// Inactive items are skipped, so the result holds only the shown rows, in list order.
	/// </summary>
	static List<GameObject> Rows(CUIListView view)
	{
		return view.GetList().Select(item => item.m_GameObject).Where(go => go.activeSelf).ToList();
	}

	/// <summary>
	/// Reads the first UILabel found anywhere under the row.
	/// </summary>
	static string Label(GameObject row)
	{
		return UI_Utill.GetComponentRecursively<UILabel>(row).text;
	}

	[Fact]
	public void ServerPickerListsTheServerListAndARowsClickSelectsIt()
	{
		Engine.NewScene();
		ClientNet.InitNet();
		ServerSelectDialog.Create();
		EngineLoop.RunFrame();
		ServerSelectDialog dialog = Object.FindObjectOfType<ServerSelectDialog>();

		List<GameObject> rows = Rows(dialog.m_ListView);
		Assert.Equal(new[] { "Live (local stand-in)", "Biz (local stand-in)", "Local dev" }, rows.Select(Label));
		// Clicking the third row gives it one sprite and the first row another, and the address
		// field shows that server's URL.
		rows[2].SendMessage("OnClick");
		Assert.Equal("btn_square_01", rows[2].GetComponent<UISprite>().spriteName);
		Assert.Equal("btn_brown_square", rows[0].GetComponent<UISprite>().spriteName);
		Assert.Equal("http://127.0.0.1:8090/init", dialog.server.text);
		GameObject.Find("BtnOK").SendMessage("OnClick");
		Assert.Equal("Service_jp_local_dev", PlayerPrefs.GetString("ConnectServer"));
		// Sets the saved server back to the live one, so the ConnectServer pref written by OK does
		// not carry into other tests.
		GameSetting.SaveServerURL(ServerConnect.Service_jp_live);
		Engine.NewScene();
	}

	[Fact]
	public void DebugOverlayRunsAClickedEntry()
	{
		Engine.NewScene();
		try
		{
			// The world camera the post effects go on.
			GameObject cam = new GameObject("Main Camera");
			cam.tag = "MainCamera";
			cam.AddComponent<Camera>();
			PopDebug pop = PopDebug.Pop();
			EngineLoop.RunFrame();
			System.Action<string> click = entry => Rows(pop.m_btnListView).First(row => Label(row) == entry).SendMessage("OnClick");
			click("Post effect");

			// Twirl turns the camera half way round in 0.7 s and goes off; clicked again, it is on again.
			click("Twirl");
			TwirlEffect twirl = cam.GetComponent<TwirlEffect>();
			Assert.Equal("TELSAVAN/Twirl Effect Shader", twirl.shader.name);
			Assert.Equal(new Vector2(0.6f, 0.6f), twirl.radius);
			// Half of the 0.7 s: the angle is part way and the effect still on.
			Engine.Run(0.35f);
			Assert.True(twirl.enabled);
			Assert.InRange(twirl.angle, 1f, 179f);
			Engine.Run(0.5f);
			Assert.Equal(180f, twirl.angle);
			Assert.False(twirl.enabled);
			click("Twirl");
			Assert.True(twirl.enabled);

			click("Motion blur on");
			MotionBlur blur = cam.GetComponent<MotionBlur>();
			Assert.True(blur.enabled);
			Assert.Equal(1f, blur.blurAmount);
			Assert.Equal("Hidden/MotionBlur", blur.shader.name);
			click("Motion blur off");
			Assert.False(blur.enabled);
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
		Assert.Equal("kor", ExtendPlayerPrefs.GetString("language"));
		Assert.NotNull(Object.FindObjectOfType<AutoFade>());
		Engine.NewScene();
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
			// After a second of scrolling to index 18, the row named 18 must exist and carry its
			// entry's label.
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
