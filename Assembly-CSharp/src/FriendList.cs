/*
 * Drives a CUIListView of friends for one FriendListType, taking the list from FriendManager and
 * ordering it by the CharSortUI setting. SetData stores the type and receive flag and then sorts;
 * OnSort also runs when the sort UI changes, and it resets the view. For Follower lists the view
 * has one extra row past the last friend, filled with null info and the m_isAllRecv flag. Each
 * friend row's red dot marks new friends or followers.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using fastJSON;

public class FriendList : MonoBehaviour
{
	public CUIListView m_ListView;
	
	public GameObject m_SearchEmptyObj;
	public CharSortUI m_CharSortUI;
	
	protected List<FriendCharInfo> m_FriendList = new List<FriendCharInfo>();
	
	protected FriendListType m_CurListType;
	
	public List<FriendCharInfo> friendList
	{
		get { return m_FriendList;}
	}
	
	public bool m_isAllRecv = false;

	private void Awake()
	{
		m_ListView.OnUpdateItem += UpdateList;
		m_ListView.OnGetItemCount += GetItemCount;
		m_ListView.Init();
		m_CharSortUI.On_ChangeSort = OnSort;
	}
	
	/// <summary>
	/// Unhooks the list view callbacks added in Awake.
	/// </summary>
	private void OnDestroy()
	{
		m_FriendList.Clear();
		m_ListView.OnUpdateItem -= UpdateList;
		m_ListView.OnGetItemCount -= GetItemCount;
	}

	int GetItemCount()
	{
		// Follower lists have one more row than entries; e.g. 5 followers give 6 rows, and row 5
		// is the extra one.
		if(m_CurListType == FriendListType.Follower)
			return m_FriendList.Count+1;
		return m_FriendList.Count;
	}

	protected virtual	void	UpdateList(int idx, GameObject listObj)
	{
		FriendSimpleInfo itemInfo = listObj.GetComponent<FriendSimpleInfo>();
		if(m_CurListType == FriendListType.Follower && idx >= m_FriendList.Count)
		{
			if(m_isAllRecv)
				itemInfo.SetData(null, m_CurListType, m_isAllRecv);
			else 
				itemInfo.SetData(null, m_CurListType, false);
		}
		else
		{
			FriendCharInfo charInfo = m_FriendList[idx];
			
			itemInfo.SetData(charInfo, m_CurListType, false);
		}
		
		UpdateRedDot(idx, listObj);
	}
	
	private void UpdateRedDot(int idx, GameObject listObj)
	{
		Transform redDot = listObj.transform.Find("RedDot");
		if(redDot == null)
			return;
		
		RedDot redDotScr = redDot.GetComponent<RedDot>();
		if(redDotScr == null)
			return;
		
		redDotScr.m_EventType = "FriendSlot";
		// Hidden by default; the extra Follower row, past the friend count, keeps it hidden and
		// skips UpdateData.
		redDotScr.gameObject.SetActive(false);
		if(idx < m_FriendList.Count)
		{
			FriendCharInfo charInfo = m_FriendList[idx];
			if(FriendManager.NewFriendUSN.Contains(charInfo.account.usn) == true
			   || FriendManager.NewFollowerUSN.Contains(charInfo.account.usn) == true)
			{
				redDotScr.gameObject.SetActive(true);
			}
			
			redDotScr.UpdateData();
		}

		
	}
	
	public virtual void SetData(FriendListType type, bool isAllRecv = false)
	{
		m_isAllRecv = isAllRecv;
		m_CurListType = type;
	
		// OnSort replaces this with a new list from ToList, so FriendManager's own list is not
		// reordered.
		m_FriendList = FriendManager.m_FriendList[type];
		OnSort(m_CharSortUI.SortType);
	}


	
	
	protected void OnSort(CharSortUI.SortTypes type)
	{
		m_FriendList = Sort(type, m_FriendList);
		m_ListView.Reset();
		m_ListView.RefreshInitPanelPos();
	}       
	
	/// <summary>
	/// Descending with tie-breaks: grade 5 level 10 comes before grade 5 level 3. Stat sorts have
	/// no tie-break, so equal stats keep input order; unknown types fall back to grade then level.
	/// </summary>
	public static List<FriendCharInfo>	Sort(CharSortUI.SortTypes type, List<FriendCharInfo> lst)
	{
		if (type == CharSortUI.SortTypes.Grade) {
			return lst.OrderByDescending(a => a.Actor.Status.GRADE).ThenByDescending(a => a.account.level).ToList();
		}
		if (type == CharSortUI.SortTypes.Level)
		{
			return lst.OrderByDescending(a => a.account.level).ThenByDescending(a => a.Actor.Status.GRADE).ToList();
		}
		if (type == CharSortUI.SortTypes.Attack)
		{
			return lst.OrderByDescending(a => a.Actor.Stats[Dalsanex.Net.Constants.StatTypes.ST_ATK]).ToList();
		}
		if (type == CharSortUI.SortTypes.HP)
		{
			return lst.OrderByDescending(a => a.Actor.Stats[Dalsanex.Net.Constants.StatTypes.ST_HP]).ToList();
		}
		if (type == CharSortUI.SortTypes.Defence)
		{
			return lst.OrderByDescending(a => a.Actor.Stats[Dalsanex.Net.Constants.StatTypes.ST_DEF]).ToList();
		}
		if (type == CharSortUI.SortTypes.Attribute)
		{
			return lst.OrderByDescending(a => a.Actor.Status.ATTR).ThenByDescending(a => a.Actor.Status.GRADE).ToList();
		}
		return lst.OrderByDescending(a => a.Actor.Status.GRADE).ThenByDescending(a => a.account.level).ToList();
	}
}
