using UnityEngine;

/// <summary>
/// What a material is, shown beside its icon: name, description and where it is got. A tap
/// anywhere closes it.
/// </summary>
public class InstantMaterialItemInfo : A2X_PopupBase
{
	public UILabel m_lblName;
	public UILabel m_lblDesc;
	public UILabel m_lblGetDesc;
	public UIButton m_btnClose;

	public static InstantMaterialItemInfo Pop(MaterialInfo info, MaterialIcon icon, MonoBehaviour under)
	{
		InstantMaterialItemInfo ui = AddUI<InstantMaterialItemInfo>("Prefabs/In_Asset/NGUI/_BaseObj/InstantMaterialItemInfo", true);
		ui.m_lblName.text = info.Name;
		ui.m_lblDesc.text = info.Desc;
		ui.m_lblGetDesc.text = info.GetDesc;
		ui.transform.position = icon.transform.position;
		UI_Utill.SetPanelDepthUp(under.gameObject, ui.gameObject, 1, true);
		return ui;
	}

	void Awake()
	{
		EventDelegate.Add(m_btnClose.onClick, OnClosePopup);
	}
}
