using UnityEngine;

/// <summary>
/// Where a skill material is got: the material's icon (its count set by the opener), name and
/// where it comes from. MyInfo.ToLobby closes it with the other lobby screens.
/// </summary>
public class PopGetSkillMaterialItem : A2X_PopupBase
{
	public MaterialIcon m_materialIcon;
	public UILabel m_lblName;
	public UILabel m_lblGetDesc;
	public UIButton m_btnClose;

	public static PopGetSkillMaterialItem Pop(MaterialInfo info, GameObject under)
	{
		PopGetSkillMaterialItem ui = AddUI<PopGetSkillMaterialItem>("Prefabs/In_Asset/NGUI/PartyManager/PopGetSkillMaterialItem", true);
		ui.m_materialIcon.SetData(info);
		ui.m_lblName.text = info.Name;
		ui.m_lblGetDesc.text = info.GetDesc;
		UI_Utill.SetPanelDepthUp(under, ui.gameObject, 1, true);
		return ui;
	}

	void Awake()
	{
		EventDelegate.Add(m_btnClose.onClick, OnClosePopup);
	}
}
