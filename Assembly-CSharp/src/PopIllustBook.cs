using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The illustrated book: the ally list and how many of the allies the player has, and the
/// equipment of the game (weapons, armour, accessories), whose rows open the item's book card.
/// </summary>
public class PopIllustBook : A2X_PopupBase
{
	public UILabel m_lblCollect;
	public IllustBookCharList m_bookChar;
	public CUIListView m_equipList;
	public UIButton m_btnClose;

	List<EquipItemBase> m_equips = new List<EquipItemBase>();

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
		m_equipList.OnGetItemCount += () => m_equips.Count;
		m_equipList.OnUpdateItem += OnUpdateEquip;
	}

	void SetData()
	{
		List<AllyCharacterInfo> infos = GameData_EX<AllyCharacterData, AllyCharacterInfo>.InfoList;
		// The kinds held, as the ally list marks them: two allies of one kind count once.
		int held = infos.FindAll(info => PlayerAllyCharacterList.AllyCharacterList.Exists(ally => ally != null && ally.Status.ID == info.Id)).Count;
		m_lblCollect.text = held + "/" + infos.Count;

		m_equips.Clear();
		m_equips.AddRange(WeaponData.InfoList);
		m_equips.AddRange(ArmorData.InfoList);
		m_equips.AddRange(AccessoryData.InfoList);
		m_equipList.Init();
	}

	// A row: the item's icon; rows are named after the index they show.
	void OnUpdateEquip(int index, GameObject go)
	{
		go.GetComponent<EquipIcon>().SetData(m_equips[index], "Normal");
		UIEventListener.Get(go).onClick = row => PopEquipItemBookInfo.Pop(m_equips[int.Parse(row.name)], this);
	}
}
