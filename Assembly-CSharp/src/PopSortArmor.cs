using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Sort options of the hero's armour and accessory list. FLAG holds the choice for every Sort: the
/// SORT_ENUM bits put those slots' items first, 256 sorts by star grade, 512 by build-up level.
/// </summary>
public class PopSortArmor : A2X_PopupBase
{
	public enum SORT_ENUM
	{
		SE_Helmet = 1,
		SE_Top = 2,
		SE_Pants = 4,
		SE_Hand = 8,
		SE_Foot = 16,
		SE_Accessory = 32,
	}

	const uint SORT_STAR = 256u;
	const uint SORT_BUILDUP = 512u;

	public static uint FLAG = SORT_STAR;

	public UILabel m_lblCount;
	public UIToggle m_togHelmet;
	public UIToggle m_togTop;
	public UIToggle m_togPants;
	public UIToggle m_togHand;
	public UIToggle m_togFoot;
	public UIToggle m_togAccessory;
	public UIToggle m_togStar;
	public UIToggle m_togBuildUp;
	public UIButton m_btnOk;
	public UIButton m_btnClose;

	List<EquipInvenItem> m_list;

	/// <summary>
	/// Opens over under (the UI root when null) with the list shown. OK stores the choice in FLAG
	/// and hands the sorted list to the open hero screen.
	/// </summary>
	public static PopSortArmor Pop(MonoBehaviour under, List<EquipInvenItem> list)
	{
		PopSortArmor ui = AddUI<PopSortArmor>("Prefabs/In_Asset/NGUI/PartyManager/PopSortArmor");
		ui.m_list = list;
		ui.m_lblCount.text = list.Count.ToString();
		ui.m_togHelmet.value = HasFlag(SORT_ENUM.SE_Helmet);
		ui.m_togTop.value = HasFlag(SORT_ENUM.SE_Top);
		ui.m_togPants.value = HasFlag(SORT_ENUM.SE_Pants);
		ui.m_togHand.value = HasFlag(SORT_ENUM.SE_Hand);
		ui.m_togFoot.value = HasFlag(SORT_ENUM.SE_Foot);
		ui.m_togAccessory.value = HasFlag(SORT_ENUM.SE_Accessory);
		ui.m_togStar.value = (FLAG & SORT_BUILDUP) == 0;
		ui.m_togBuildUp.value = (FLAG & SORT_BUILDUP) != 0;
		UI_Utill.SetPanelDepthUp(under != null ? under.gameObject : NGUIScene.guiRoot, ui.gameObject, 1, true);
		return ui;
	}

	/// <summary>
	/// Items of the slots set in FLAG first, then highest first by the chosen key, the other key
	/// breaking ties; equal items keep their order.
	/// </summary>
	public static List<EquipInvenItem> Sort(List<EquipInvenItem> list)
	{
		uint flag = FLAG;
		IOrderedEnumerable<EquipInvenItem> sorted = list.OrderBy(a => (flag & (uint)ConvertType(a)) != 0 ? 0 : 1);
		if ((flag & SORT_BUILDUP) != 0)
			sorted = sorted.ThenByDescending(a => a.ItemLv).ThenByDescending(GetGrade);
		else
			sorted = sorted.ThenByDescending(GetGrade).ThenByDescending(a => a.ItemLv);
		return sorted.ToList();
	}

	/// <summary>
	/// The slot bit of an armour piece (from its table Type) or accessory; 0 for anything else.
	/// </summary>
	public static SORT_ENUM ConvertType(EquipInvenItem itm)
	{
		if (itm is AccessoryItem)
			return SORT_ENUM.SE_Accessory;

		EquipItemBase info = itm.GetStaticInfo();
		if (info == null)
			return 0;

		switch (info.Type)
		{
			case "Armor_Helmet":
				return SORT_ENUM.SE_Helmet;
			case "Armor_Body":
				return SORT_ENUM.SE_Top;
			case "Armor_Pants":
				return SORT_ENUM.SE_Pants;
			case "Armor_Hand":
				return SORT_ENUM.SE_Hand;
			case "Armor_Foot":
				return SORT_ENUM.SE_Foot;
		}
		return 0;
	}

	static bool HasFlag(SORT_ENUM type)
	{
		return (FLAG & (uint)type) != 0;
	}

	static int GetGrade(EquipInvenItem itm)
	{
		EquipItemBase info = itm.GetStaticInfo();
		return info != null ? info.Grade : 0;
	}

	void Awake()
	{
		EventDelegate.Add(m_btnOk.onClick, OnClickOk);
		EventDelegate.Add(m_btnClose.onClick, OnClosePopup);
	}

	void OnClickOk()
	{
		uint flag = m_togBuildUp.value ? SORT_BUILDUP : SORT_STAR;
		if (m_togHelmet.value)
			flag |= (uint)SORT_ENUM.SE_Helmet;
		if (m_togTop.value)
			flag |= (uint)SORT_ENUM.SE_Top;
		if (m_togPants.value)
			flag |= (uint)SORT_ENUM.SE_Pants;
		if (m_togHand.value)
			flag |= (uint)SORT_ENUM.SE_Hand;
		if (m_togFoot.value)
			flag |= (uint)SORT_ENUM.SE_Foot;
		if (m_togAccessory.value)
			flag |= (uint)SORT_ENUM.SE_Accessory;
		FLAG = flag;

		List<EquipInvenItem> sorted = Sort(m_list);
		if (PopMyDetailInfo.m_Instance != null)
			PopMyDetailInfo.m_Instance.m_EquipInfo.SetList(sorted);
		OnClosePopup();
	}
}
