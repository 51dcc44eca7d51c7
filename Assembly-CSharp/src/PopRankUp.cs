using UnityEngine;

/// <summary>
/// The account's rank went up: the rank before and after.
/// </summary>
public class PopRankUp : A2X_PopupBase
{
	public UILabel m_lblBefore;
	public UILabel m_lblAfter;
	public UIButton m_btnOk;

	public static PopRankUp Pop(int before, int after)
	{
		PopRankUp ui = AddUI<PopRankUp>("Prefabs/In_Asset/NGUI/Lobby/PopRankUp");
		ui.m_lblBefore.text = before.ToString();
		ui.m_lblAfter.text = after.ToString();
		UI_Utill.SetPanelDepthUp(NGUIScene.guiRoot, ui.gameObject, 1, true);
		return ui;
	}

	void Awake()
	{
		EventDelegate.Add(m_btnOk.onClick, OnClosePopup);
	}
}
