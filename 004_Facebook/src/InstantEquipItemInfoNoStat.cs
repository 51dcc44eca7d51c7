using UnityEngine;

// An equipment item's name and description, without its stats, shown over the icon that was tapped.
public class InstantEquipItemInfoNoStat : A2X_PopupBase
{
	public UILabel m_lblName;
	public UILabel m_lblDesc;

	public static InstantEquipItemInfoNoStat Pop(EquipInvenItem item, EquipInvenIcon icon, MonoBehaviour under)
	{
		InstantEquipItemInfoNoStat ui = AddUI<InstantEquipItemInfoNoStat>("Prefabs/In_Asset/NGUI/_BaseObj/InstantEquipItemInfoNoStat", true);
		ItemBase info = item.GetStaticInfo();
		ui.m_lblName.text = info.Name;
		ui.m_lblDesc.text = info.Desc;
		UI_Utill.SetPanelDepthUp(under.gameObject, ui.gameObject, 1, true);
		return ui;
	}
}
