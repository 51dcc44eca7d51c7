using UnityEngine;

/// <summary>
/// Where the player goes out from the lobby: the quests or the open field.
/// </summary>
public class PopFieldMenu : A2X_PopupBase
{
	public UIButton m_btnQuest;
	public UIButton m_btnOpenField;
	public UIButton m_btnClose;

	public static PopFieldMenu Pop()
	{
		PopFieldMenu ui = AddUI<PopFieldMenu>("Prefabs/In_Asset/NGUI/Lobby/PopFieldMenu", true);
		UI_Utill.SetPanelDepthUp(NGUIScene.guiRoot, ui.gameObject, 1, true);
		return ui;
	}

	void Awake()
	{
		EventDelegate.Add(m_btnQuest.onClick, OnClickQuest);
		EventDelegate.Add(m_btnOpenField.onClick, OnClickOpenField);
		EventDelegate.Add(m_btnClose.onClick, OnClosePopup);
	}

	public void OnClickQuest()
	{
		PopQuest pop = PopQuest.Pop();
		UI_Utill.SetPanelDepthUp(gameObject, pop.gameObject, 1, true);
	}

	// The map takes the screen; closing it opens this menu again.
	public void OnClickOpenField()
	{
		PopOpenField.Pop(this, true, null, () =>
		{
			if (this != null)
				Destroy(gameObject);
		});
	}
}
