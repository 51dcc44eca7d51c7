using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Sort options of the hero's weapon list. FLAG holds the choice for every Sort: 1 by star grade,
/// 2 by build-up level, 4 the hero's own job's weapons first.
/// </summary>
public class PopSortWeapon : A2X_PopupBase
{
	const uint SORT_STAR = 1u;
	const uint SORT_BUILDUP = 2u;
	const uint JOB_FIRST = 4u;

	public static uint FLAG = SORT_STAR | JOB_FIRST;

	public UILabel m_lblCount;
	public UIToggle m_togStar;
	public UIToggle m_togBuildUp;
	public UIToggle m_togJob;
	public UIButton m_btnOk;
	public UIButton m_btnClose;

	List<EquipInvenItem> m_list;
	CAlly m_actor;

	/// <summary>
	/// Opens over under (the UI root when null) with the list shown and the hero whose job counts.
	/// OK stores the choice in FLAG and hands the sorted list to the open hero screen.
	/// </summary>
	public static PopSortWeapon Pop(MonoBehaviour under, List<EquipInvenItem> list, CAlly actor)
	{
		PopSortWeapon ui = AddUI<PopSortWeapon>("Prefabs/In_Asset/NGUI/PartyManager/PopSortWeapon");
		ui.m_list = list;
		ui.m_actor = actor;
		ui.m_lblCount.text = list.Count.ToString();
		ui.m_togStar.value = (FLAG & SORT_BUILDUP) == 0;
		ui.m_togBuildUp.value = (FLAG & SORT_BUILDUP) != 0;
		ui.m_togJob.value = (FLAG & JOB_FIRST) != 0;
		UI_Utill.SetPanelDepthUp(under != null ? under.gameObject : NGUIScene.guiRoot, ui.gameObject, 1, true);
		return ui;
	}

	/// <summary>
	/// Highest first by the chosen key, the other key breaking ties; equal items keep their order.
	/// With the job flag, weapons of that job (or of no job) come before the rest.
	/// </summary>
	public static List<EquipInvenItem> Sort(List<EquipInvenItem> list, string job)
	{
		uint flag = FLAG;
		IOrderedEnumerable<EquipInvenItem> sorted = list.OrderBy(a => (flag & JOB_FIRST) != 0 && IsJobWeapon(a, job) == false ? 1 : 0);
		if ((flag & SORT_BUILDUP) != 0)
			sorted = sorted.ThenByDescending(a => a.ItemLv).ThenByDescending(GetGrade);
		else
			sorted = sorted.ThenByDescending(GetGrade).ThenByDescending(a => a.ItemLv);
		return sorted.ToList();
	}

	static bool IsJobWeapon(EquipInvenItem itm, string job)
	{
		EquipItemBase info = itm.GetStaticInfo();
		return info != null && (string.IsNullOrEmpty(info.JobId) || info.JobId == job);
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
		FLAG = (m_togBuildUp.value ? SORT_BUILDUP : SORT_STAR) | (m_togJob.value ? JOB_FIRST : 0u);
		List<EquipInvenItem> sorted = Sort(m_list, m_actor != null ? m_actor.Status.JOB : string.Empty);
		if (PopMyDetailInfo.m_Instance != null)
			PopMyDetailInfo.m_Instance.m_EquipInfo.SetList(sorted);
		OnClosePopup();
	}
}
