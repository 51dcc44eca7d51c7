/*
 * Shows an achievement popup with five category tabs and a scrolling list. Pop waits for
 * AchievementManager.ReqData to finish before creating the popup. Awake opens the first tab that
 * has a reward waiting, and each tab handler rebuilds m_List through SetData. The list view reads
 * m_List through the OnGetItemCount and OnUpdateItem callbacks, so m_List must be filled before
 * the view is reset. Closing the popup raises the "PopAchievement destroy" event.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class PopAchievement : A2X_PopupBase
{
	public CUIListView m_ListView;
	public UILabel m_lblRefreshTime;
	public UIToggle m_togDaily;
	public UIToggle m_togAlly;
	public UIToggle m_togItem;
	public UIToggle m_togNormal;
	public UIToggle m_togBattle;

	/// <summary>
	/// Category last passed to SetData; UpdateData reuses it to rebuild the same tab.
	/// </summary>
	string m_type;
	List<AchievementInfo> m_List = new List<AchievementInfo>();

	public static void Pop(MonoBehaviour under)
	{
		// The popup is created only inside the callback, after the data request returns. It is
		// layered one depth above under, or above the GUI root when under is null.
		AchievementManager.ReqData(false, () =>
		{
			var inst = A2X_UI_Base.AddUI<PopAchievement>("Prefabs/In_Asset/NGUI/Lobby/PopAchievement");

			if(under != null)
				UI_Utill.SetPanelDepthUp(under.gameObject, inst.gameObject, 1);
			else
				UI_Utill.SetPanelDepthUp(NGUIScene.guiRoot, inst.gameObject, 1);
		});
	}

	[ContextMenu("Test")]
	public virtual void Test()
	{
		SetData("Daily");
	}

	void Awake()
	{
		PlayerHeros.is_achievement_reward = false;

		m_ListView.OnGetItemCount += OnGetItemCount;
		m_ListView.OnUpdateItem += OnUpdateItem;
		m_ListView.Init(-1);

		// Tabs are checked in a fixed order and the first with an unclaimed reward wins; when none
		// has one, Daily opens.
		if(AchievementManager.isHaveReward("Daily"))
			SelectToggle(m_togDaily);
		else if(AchievementManager.isHaveReward("Ally"))
			SelectToggle(m_togAlly);
		else if(AchievementManager.isHaveReward("Item"))
			SelectToggle(m_togItem);
		else if(AchievementManager.isHaveReward("Normal"))
			SelectToggle(m_togNormal);
		else if(AchievementManager.isHaveReward("Battle"))
			SelectToggle(m_togBattle);
		else
			SelectToggle(m_togDaily);
	}

	void SelectToggle(UIToggle selected)
	{
		var toggles = new UIToggle[] { m_togDaily, m_togAlly, m_togItem, m_togNormal, m_togBattle };

		foreach(var tog in toggles)
		{
			if(tog == selected)
			{
				tog.value = true;
				tog.startsActive = true;
			}
			else
			{
				tog.value = false;
			}
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		EventManager.dispatchEvent("PopAchievement destroy", null);
	}

	public void UpdateData()
	{
		SetData(m_type);
	}

	public void SetData(string type)
	{
		if(type == "Daily")
		{
			m_lblRefreshTime.gameObject.SetActive(true);

			var now = System.DateTime.Now;
			// Time left until the next local midnight: at 21:30 this is 2 hours 30 minutes.
			var nextDay = new System.DateTime(now.Year, now.Month, now.Day).AddHours(24);
			var remain = nextDay - now;

			m_lblRefreshTime.text = LM.Tr("KEY_InitAttendanceReward") + " : " + LM.Tr("KEY_RemainHourMinute", remain.Hours, remain.Minutes);
		}
		else
		{
			m_lblRefreshTime.gameObject.SetActive(false);
		}

		m_type = type;
		m_List.Clear();

		var infoList = GameData<AchievementData, AchievementInfo>.InfoList;
		if(infoList != null)
		{
			foreach(var info in infoList)
			{
				if(info.CategoryId == type)
					m_List.Add(info);
			}
		}

		// OrderBy on a bool puts false first. So already rewarded entries sink to the bottom and
		// completed ones rise to the top. Entries without GetData data follow those with it, and
		// Order breaks the remaining ties.
		m_List = m_List
			.OrderBy(a => AchievementManager.CurState(a) == AC_CurType.REWARDED)
			.ThenByDescending(a => AchievementManager.CurState(a) == AC_CurType.COMPLETED)
			.ThenBy(a => AchievementManager.GetData(a.Id) == null)
			.ThenBy(a => a.Order)
			.ToList();

		m_ListView.Reset();
		m_ListView.RefreshInitPanelPos();
	}

	public void IsComplete()
	{
	}

	public void OnToggleDaily()
	{
		A2X.Log("OnToggleDaily");
		// NGUI toggle callbacks fire on both check and uncheck, so only the tab being turned on
		// reloads the list.
		if(UIToggle.current.value)
			SetData("Daily");
	}

	public void OnToggleAlly()
	{
		A2X.Log("OnToggleAlly");
		if(UIToggle.current.value)
			SetData("Ally");
	}

	public void OnToggleItem()
	{
		A2X.Log("OnToggleItem");
		if(UIToggle.current.value)
			SetData("Item");
	}

	public void OnToggleNormal()
	{
		A2X.Log("OnToggleNormal");
		if(UIToggle.current.value)
			SetData("Normal");
	}

	public void OnToggleBattle()
	{
		A2X.Log("OnToggleBattle");
		if(UIToggle.current.value)
			SetData("Battle");
	}

	public void OnUpdateItem(int index, GameObject go)
	{
		var slot = UI_Utill.GetComponentRecursively<AchievementSlot>(go);
		slot.SetData(m_List[index]);
	}

	public int OnGetItemCount()
	{
		return m_List.Count;
	}

	public void OnClickLimitTime()
	{
	}
}
