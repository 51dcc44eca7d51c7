/*
 * Feeds a CUIListView with the costumes from the costume table that are still on display, and
 * tracks the one the player picked. Awake wires the count and update callbacks before Init, and
 * SetData rebuilds the list and resets the view. OnClickCard records the clicked card's costume,
 * opens PopSelectChar with it, and refreshes rows so the highlight follows the selection.
 */
using UnityEngine;
using System.Collections.Generic;

public class CostumeList : MonoBehaviour
{
	public CUIListView m_ListView;
	
	private List<CostumeInfo> m_List = new List<CostumeInfo>();
	private CostumeInfo m_selectedInfo;
	
	[ContextMenu("Test")]
	virtual public void Test()
	{
		SetData();
	}

	void Awake()
	{
		m_ListView.OnGetItemCount += OnGetItemCount;
		m_ListView.OnUpdateItem += OnUpdateItem;
		m_ListView.Init();
	}

	// Use this for initialization
	void Start () {
		SetData();
	}
	
	void SetData()
    {
		m_List.Clear();
		List<CostumeInfo> list = GameData<CostumeData, CostumeInfo>.InfoList;
		for(int i=0; i<list.Count; ++i)
		{
			// A costume is left out only when it has a sale end, is not flagged to display past
			// it, and CostumeCard reports its season over.
			if( list[i].SaleEnd != null && list[i].SaleEnd != "" && ( list[i].IsOverDisplay == false && CostumeCard.isOverSaleSeason(list[i]) == true ) )
			{
				continue;
			}
			m_List.Add(list[i]);
		}
		
		m_ListView.Reset();		
		m_ListView.RefreshInitPanelPos();
	}
	void OnDestroy() {
	}

	void OnDisable() {
	}

	public void OnUpdateItem(int index, GameObject go) {
		ShopCostumeCard item = UI_Utill.GetComponentRecursively<ShopCostumeCard>(go);
		if(null != m_selectedInfo && m_selectedInfo.Id == m_List[index].Id)
			item.SetSelected(true);
		else 
			item.SetSelected(false);
		
		item.SetData(m_List[index]);
	}

	public int OnGetItemCount() {
		return m_List == null ? 0 : m_List.Count;
	}
	public void Initialize()
	{
		m_selectedInfo = null;
	}
	public void OnClickCard()
	{

		A2X.Log("CostumeList : OnClickCard");

		ShopCostumeCard item = UI_Utill.GetComponentToParent<ShopCostumeCard>(UIButton.current.gameObject);
		m_selectedInfo = item.m_info;
		PopSelectChar popSelectChar = PopSelectChar.Pop(UI_Utill.GetComponentToParent<A2X_UI_Base>(gameObject));
		popSelectChar.SetData(m_selectedInfo);
		m_ListView.Refresh(false);
	}
}
