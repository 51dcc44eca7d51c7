using UnityEngine;

/// <summary>
/// The illustrated book of allies: the ally list, and how many of the allies the player has.
/// </summary>
public class PopIllustBook : A2X_PopupBase
{
	public UILabel m_lblCollect;
	public IllustBookCharList m_bookChar;
	public UIButton m_btnClose;

	public static PopIllustBook Pop(MonoBehaviour under)
	{
		PopIllustBook ui = AddUI<PopIllustBook>("Prefabs/In_Asset/NGUI/PartyManager/PopIllustBook", true);
		ui.SetData();
		UI_Utill.SetPanelDepthUp(under != null ? under.gameObject : NGUIScene.guiRoot, ui.gameObject, 1, true);
		return ui;
	}

	void Awake()
	{
		EventDelegate.Add(m_btnClose.onClick, OnClosePopup);
	}

	void SetData()
	{
		int total = GameData_EX<AllyCharacterData, AllyCharacterInfo>.InfoList.Count;
		m_lblCollect.text = PlayerAllyCharacterList.AllyCharacterList.Count + "/" + total;
	}
}
