using UnityEngine;

/// <summary>
/// What a bag's equipment item is, shown beside its icon, without its stats: name, kind, grade,
/// reinforce level and description. A tap anywhere closes it.
/// </summary>
public class InstantEquipItemInfoNoStat : A2X_PopupBase
{
	public UILabel m_lblName;
	public UILabel m_lblType;
	public UILabel m_lblGrade;
	public UILabel m_lblLevel;
	public UILabel m_lblDesc;
	public UIButton m_btnClose;

	public static InstantEquipItemInfoNoStat Pop(EquipInvenItem item, EquipInvenIcon icon, MonoBehaviour under)
	{
		InstantEquipItemInfoNoStat ui = AddUI<InstantEquipItemInfoNoStat>("Prefabs/In_Asset/NGUI/_BaseObj/InstantEquipItemInfoNoStat", true);
		EquipItemBase info = item.GetStaticInfo();
		ui.m_lblName.text = info.Name;
		ui.m_lblType.text = item.Type;
		ui.m_lblGrade.text = info.Grade.ToString();
		ui.m_lblLevel.text = "+" + item.ItemLv;
		ui.m_lblDesc.text = info.Desc;
		ui.transform.position = icon.transform.position;
		UI_Utill.SetPanelDepthUp(under.gameObject, ui.gameObject, 1, true);
		return ui;
	}

	void Awake()
	{
		EventDelegate.Add(m_btnClose.onClick, OnClosePopup);
	}
}
