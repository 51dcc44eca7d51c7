using UnityEngine;

/// <summary>
/// An equipment item's card. OpenType says where it opened: "MyInfo_Right" (a bag item on the hero
/// screen, with an equip button), "MyInfo_Left" (a worn item, with an unequip button) or "inven"
/// (the bag, neither). Its reinforce button opens the item's reinforce. A left card sends
/// "PopEquipItemInfo destroy left" when it goes.
/// </summary>
public class PopEquipItemInfo : A2X_PopupBase
{
	public UILabel m_lblName;
	public UILabel m_lblType;
	public UILabel m_lblGrade;
	public UILabel m_lblLevel;
	public UIButton m_btnEquip;
	public UIButton m_btnUnEquip;
	public UIButton m_btnReinforce;
	public UIButton m_btnClose;
	// A bag item's card moves along the hero screen's list.
	public UIButton m_btnNext;
	public UIButton m_btnPrev;

	[HideInInspector]
	public string OpenType;

	EquipInvenItem m_item;

	public static PopEquipItemInfo Pop(EquipInvenItem item, string openType, MonoBehaviour under)
	{
		PopEquipItemInfo ui = AddUI<PopEquipItemInfo>("Prefabs/In_Asset/NGUI/PartyManager/PopEquipItemInfo");
		ui.OpenType = openType;
		ui.SetItem(item);
		ui.m_btnEquip.gameObject.SetActive(openType == "MyInfo_Right");
		ui.m_btnUnEquip.gameObject.SetActive(openType == "MyInfo_Left");
		ui.m_btnNext.gameObject.SetActive(openType == "MyInfo_Right");
		ui.m_btnPrev.gameObject.SetActive(openType == "MyInfo_Right");

		UI_Utill.SetPanelDepthUp(under != null ? under.gameObject : NGUIScene.guiRoot, ui.gameObject, 1, true);
		return ui;
	}

	void Awake()
	{
		EventDelegate.Add(m_btnEquip.onClick, OnClickEquip);
		EventDelegate.Add(m_btnUnEquip.onClick, OnClickUnEquip);
		EventDelegate.Add(m_btnReinforce.onClick, () => PopItemReinforce.Pop(m_item, this));
		EventDelegate.Add(m_btnClose.onClick, OnClosePopup);
		EventDelegate.Add(m_btnNext.onClick, () => SetItem(PopMyDetailInfo.m_Instance.m_EquipInfo.GetNext(m_item)));
		EventDelegate.Add(m_btnPrev.onClick, () => SetItem(PopMyDetailInfo.m_Instance.m_EquipInfo.GetPrev(m_item)));
	}

	void SetItem(EquipInvenItem item)
	{
		m_item = item;
		EquipItemBase info = item.GetStaticInfo();
		m_lblName.text = info != null ? info.Name : item.Id;
		m_lblType.text = InvenItem.GetType(item);
		m_lblGrade.text = info != null ? info.Grade.ToString() : "0";
		m_lblLevel.text = item.ItemLv.ToString();

		// A bag item on the hero screen lights the slot it would go into.
		if (OpenType == "MyInfo_Right" && PopMyDetailInfo.m_Instance != null)
			PopMyDetailInfo.m_Instance.m_EquipInfo.m_EquipInventory.SetEffect(item);
	}

	// The card closes once the server has taken the change.
	void OnClickEquip()
	{
		PopMyDetailInfo.m_Instance.m_EquipInfo.EquipItem(m_item, (int rcode, fastJSON.JsonData data) => OnClosePopup());
	}

	void OnClickUnEquip()
	{
		PopMyDetailInfo.m_Instance.m_EquipInfo.UnEquipItem(m_item, (int rcode, fastJSON.JsonData data) => OnClosePopup());
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		if (OpenType == "MyInfo_Right" && PopMyDetailInfo.m_Instance != null)
			PopMyDetailInfo.m_Instance.m_EquipInfo.m_EquipInventory.HideEffect();
		else if (OpenType == "MyInfo_Left")
			EventManager.dispatchEvent("PopEquipItemInfo destroy left");
	}
}
