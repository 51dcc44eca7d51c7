/*
 * Lists every trade from the trade table in a CUIListView, with trades RedDotMgr reports as
 * exchangeable first, and keeps one selected trade highlighted.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class ExchangeList : MonoBehaviour
{	
	public CUIListView m_ListView;
	
	List<TradeInfo> m_List = new List<TradeInfo>();
	
	[HideInInspector]
	public TradeInfo	m_selected;

	// Use this for initialization
	void Awake ()
	{
		m_ListView.OnGetItemCount += OnGetItemCount;
		m_ListView.OnUpdateItem += OnUpdateItem;
		m_ListView.Init();
		
		setData();
	}
	
	void OnDestroy () {
	}
	public void OnUpdateItem(int index, GameObject go) {
		if (m_List.Count == 0) {
			return;
		}
		
		TradeInfo info = m_List[index];
		ExchangeSlot slot = go.GetComponent<ExchangeSlot>();
		slot.setData(info);
		// With no selection yet, the first row filled becomes selected and is passed to the parent
		// PopExchangeShop.
		if (m_selected == null) {
			m_selected = info;
			slot.setSelected(true);
			PopExchangeShop pop = UI_Utill.GetComponentToParent<PopExchangeShop>(gameObject);
			pop.SetSelected(slot);
		} else if (m_selected.Id == info.Id) {
			m_selected = info;
			slot.setSelected(true);
		} else {
			slot.setSelected(false);
		}
	}

	// select
	public void SetSelected(TradeInfo selected) {
		m_selected = selected;
		m_ListView.Refresh(false);
	}
	
	public int OnGetItemCount() {
		
		return m_List.Count;
	}
	
	public void setData() 
	{
		m_List.Clear();

		m_List = GameData<TradeData, TradeInfo>.InfoList;
		// Descending order on a bool puts true first; LINQ ordering is stable, so table order is
		// kept within each group.
		m_List = m_List.OrderByDescending(item => RedDotMgr.isCanExchangeItem(item, true)).ToList();
		m_ListView.Reset();
		m_ListView.RefreshInitPanelPos();
	}
}
