using System;
using UnityEngine;
using fastJSON;

/// <summary>
/// Names the player: OK saves the nickname on the server and shows it; then onEnd runs. The object
/// keeps its prefab name, "PopNickNameInput", which a relogin leaves in place.
/// </summary>
public class PopNickNameInput : A2X_PopupBase
{
	public UIInput m_input;
	public UIButton m_btnOk;
	public UIButton m_btnClose;

	Action m_onEnd;

	public static PopNickNameInput Pop(MonoBehaviour under, Action onEnd)
	{
		PopNickNameInput ui = AddUI<PopNickNameInput>("Prefabs/In_Asset/NGUI/Lobby/PopNickNameInput", true);
		ui.m_onEnd = onEnd;
		ui.m_input.value = PlayerHeros.Account.nick_name;
		UI_Utill.SetPanelDepthUp(under != null ? under.gameObject : NGUIScene.guiRoot, ui.gameObject, 1);
		return ui;
	}

	void Awake()
	{
		EventDelegate.Add(m_btnOk.onClick, OnClickOk);
		EventDelegate.Add(m_btnClose.onClick, OnClosePopup);
	}

	public void OnClickOk()
	{
		string nickName = m_input.value.Trim();
		if (nickName.Length == 0)
			return;

		ClientNet.webServer.REQ_NickNameChange(nickName, (int rcode, JsonData data) =>
		{
			if (rcode != 0)
				return;
			PlayerHeros.Account.nick_name = nickName;
			if (PlayerHeros.Player != null)
			{
				PlayerHeros.Player.Status.NAME = nickName;
				Label_Nickname.UpdateNickName(PlayerHeros.Player);
			}
			if (this != null)
				Destroy(gameObject);
			if (m_onEnd != null)
				m_onEnd();
		});
	}
}
