using UnityEngine;

/// <summary>
/// A character's story: its name and the tale of it (AllyCharacterInfo.Desc).
/// </summary>
public class PopStory : A2X_PopupBase
{
	public UILabel m_lblName;
	public UILabel m_lblStory;
	public UIButton m_btnClose;

	public static PopStory Pop(MonoBehaviour under, CAlly ally)
	{
		PopStory ui = AddUI<PopStory>("Prefabs/In_Asset/NGUI/PartyManager/PopStory", true);
		AllyCharacterInfo info = AllyCharacterData.GetData(ally.Status.ID);
		ui.m_lblName.text = info.Name;
		ui.m_lblStory.text = info.Desc;
		UI_Utill.SetPanelDepthUp(under.gameObject, ui.gameObject, 1, true);
		return ui;
	}

	void Awake()
	{
		EventDelegate.Add(m_btnClose.onClick, OnClosePopup);
	}
}
