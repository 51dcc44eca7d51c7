using UnityEngine;

// A material's name and where it comes from, shown over the icon that was tapped.
public class InstantMaterialItemInfo : A2X_PopupBase
{
	public UILabel m_lblName;
	public UILabel m_lblDesc;

	public static InstantMaterialItemInfo Pop(MaterialInfo info, MaterialIcon icon, MonoBehaviour under)
	{
		InstantMaterialItemInfo ui = AddUI<InstantMaterialItemInfo>("Prefabs/In_Asset/NGUI/_BaseObj/InstantMaterialItemInfo", true);
		ui.m_lblName.text = info.Name;
		ui.m_lblDesc.text = info.GetDesc;
		UI_Utill.SetPanelDepthUp(under.gameObject, ui.gameObject, 1, true);
		return ui;
	}
}
