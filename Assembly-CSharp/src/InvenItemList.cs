/*
 * Shows the player's inventory as a scrolling list of icons and drives both browsing and bulk
 * selling. SetData(type) picks and sorts the items for a tab; UpdateList then draws each row on
 * demand, choosing an equipment, material or soulstone-piece icon. m_sellType, set through
 * SetType, decides what a click does: open a sell or info popup, or toggle the item's UID in
 * m_selectList, after which UpdatePrice totals the selection into m_lblSellAllPrice. A long press
 * sends a lock/unlock request to the server and mirrors the result locally. The selection persists
 * across redraws and refreshes and is cleared only when the tab type or sell mode changes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using Dalsanex.Net.Constants;

public class InvenItemList : CUIListViewMultiSizeMono {

	/// <summary>
	/// Rebuilt by SetData; indexes here match the idx passed to UpdateList.
	/// </summary>
	List<InvenItem> m_InvenItems = new List<InvenItem>();
	public List<InvenItem> InvenItems {
		get { return m_InvenItems; }
	}

	[HideInInspector]
	List<string> m_selectList = new List<string>();
	public List<string> SelectList {
		get { return m_selectList; }
	}

	public UILabel m_lblSellAllPrice;
	
	string m_sellType;
	string m_listType;

	void Awake()
	{
		Init();
		if(m_lblSellAllPrice != null)
			m_lblSellAllPrice.text = "0";	//초기화
	}

	/// <summary>
	/// Each pooled row carries three icon children; exactly one is activated per item type so a
	/// recycled row never shows a stale icon.
	/// </summary>
	override protected void UpdateList(int idx, GameObject listObj)
	{
		GameObject mat_piece = listObj.transform.FindChild("MaterialIconPiece").gameObject;
		GameObject mat_corpos = listObj.transform.FindChild("MaterialIcon").gameObject;
		GameObject eqip = listObj.transform.FindChild("EquipInvenIcon").gameObject;

		if(m_InvenItems[idx] is MaterialItem)
		{
			MaterialIcon matIcon = null;
			eqip.SetActive(false);

			MaterialItem info = m_InvenItems[idx] as MaterialItem;

			// Leader and ally soulstones use the piece-style icon; every other material uses the
			// regular one.
			if(info.GetStaticInfo<MaterialInfo>().SubType == "LeaderSoulstone"
				|| info.GetStaticInfo<MaterialInfo>().SubType == "AllySoulstone")
			{
				mat_corpos.SetActive(false);
				mat_piece.SetActive(true);
				matIcon = mat_piece.GetComponent<MaterialIconPiece>();
			}
			else{
				mat_corpos.SetActive(true);
				mat_piece.SetActive(false);
				matIcon = mat_corpos.GetComponent<MaterialIcon>();
			}
			matIcon.SetData(info);
			
			// In single-sell mode checkmarks are never shown; in any other mode the checked state
			// is rebuilt from m_selectList because rows are recycled.
			if(m_sellType == "sell_single")
			{
				matIcon.SetSelected(false);
				matIcon.SetChecked(false);
				matIcon.SetCantSell(false);
			}
			else if(m_selectList.IndexOf(info.UID) >= 0)
			{
				matIcon.SetSelected(true);
				matIcon.SetChecked(true);
			}
			else
			{
				matIcon.SetSelected(false);
				matIcon.SetChecked(false);
			}

			matIcon.SetLock(info.is_lock);
		}
		else if(m_InvenItems[idx] is EquipInvenItem)
		{
			eqip.SetActive(true);
			mat_corpos.SetActive(false);
			mat_piece.SetActive(false);

			EquipInvenItem info = m_InvenItems[idx] as EquipInvenItem;

			EquipInvenIcon eqipIcon = eqip.GetComponent<EquipInvenIcon>();
			eqipIcon.SetData(info);

			if(m_sellType == "sell_single")
			{
				eqipIcon.SetSelected(false);
				eqipIcon.SetChecked(false);
				eqipIcon.SetCantSell(false);
			}
			else if(m_selectList.IndexOf(info.UID) >= 0)
			{
				eqipIcon.SetSelected(true);
				eqipIcon.SetChecked(true);
			}
			else
			{
				eqipIcon.SetSelected(false);
				eqipIcon.SetChecked(false);
			}

			eqipIcon.SetLock(info.is_lock);
		}
        else
        {
            TELSAVAN.LogError("!!!!!!!!!!!");
        }

	}

	public override int GetItemCount()
	{
		return m_InvenItems.Count;
	}

	bool isSoulStone( ItemBase mat ){
		MaterialInfo info = (MaterialInfo)mat;
		if(info.SubType == "LeaderSoulstone" || info.SubType == "AllySoulstone"){
			return true;
		}
		return false;
	}

	public void SetData()
	{
		SetData(m_listType, false);
	}

	/// <summary>
	/// Switching to a different tab drops the previous selection, but re-calling with the same type
	/// keeps it. The price label resets to 0 without recomputing, so a caller that keeps a
	/// selection must call UpdatePrice again. An unknown type logs an error and leaves the list
	/// empty after the Clear.
	/// </summary>
	public void SetData(string type, bool rescroll = true)
	{
		if(m_listType != type)
		{
			m_selectList.Clear();
		}

		m_listType = type;

		if(m_lblSellAllPrice != null)
			m_lblSellAllPrice.text = "0";	//초기화
		
		m_InvenItems.Clear();
		// The "all" tab is equipment first, then the material list, then soulstones, appended in
		// that order.
		if(m_listType == "all") {
			m_InvenItems = PlayerInventory.GetEquipItemList();
			IOrderedEnumerable<InvenItem> invenitem = null;
			invenitem = UI_Utill.GetEquipSortList(m_InvenItems, null);
			invenitem = invenitem.ThenByDescending( a => ((EquipItemBase)a.GetStaticInfo()).Grade)
				.ThenByDescending( a => ((EquipInvenItem)a).Quality);
			m_InvenItems = invenitem.ToList();

			//Materials
			List<InvenItem> matItems = PlayerInventory.GetMaterialItemList("Soulstone");
            // OrderByDescending on a bool puts matches first, so the chain ranks Gather, then Dig,
            // BoxKey and onward to Team, and leaves any other type last in its original order.
            matItems = matItems.OrderByDescending( a => a.GetStaticInfo().Type == "Gather")
                        .ThenByDescending(a => a.GetStaticInfo().Type == "Dig")
                        .ThenByDescending(a => a.GetStaticInfo().Type == "BoxKey")
                        .ThenByDescending(a => a.GetStaticInfo().Type == "Exp")
                        .ThenByDescending(a => a.GetStaticInfo().Type == "DungeonCoin")
                        .ThenByDescending(a => a.GetStaticInfo().Type == "Gold")
                        .ThenByDescending(a => a.GetStaticInfo().Type == "Reinforce")
                        .ThenByDescending(a => a.GetStaticInfo().Type == "Skill")
                        .ThenByDescending(a => a.GetStaticInfo().Type == "Team")
                        .ToList()
                        ;
			m_InvenItems.InsertRange(m_InvenItems.Count, matItems);

			List<InvenItem> ssItems = PlayerInventory.GetMaterialItemByType("Soulstone");
			// Highest quality first; among equal quality, larger stacks come first.
			ssItems = ssItems.OrderByDescending(a => (a.GetStaticInfo() as MaterialInfo).Quality.ParseEnum<ItemQualitys>())
				.ThenByDescending(a => a.Count)
				.ToList();
			m_InvenItems.InsertRange(m_InvenItems.Count, ssItems);
		}
		else if(m_listType == "mat_item") {
			m_InvenItems = PlayerInventory.GetMaterialItemList("Soulstone");
            m_InvenItems = m_InvenItems.OrderByDescending(a => a.GetStaticInfo().Type == "Gather")
                        .ThenByDescending(a => a.GetStaticInfo().Type == "Dig")
                        .ThenByDescending(a => a.GetStaticInfo().Type == "BoxKey")
                        .ThenByDescending(a => a.GetStaticInfo().Type == "Exp")
                        .ThenByDescending(a => a.GetStaticInfo().Type == "DungeonCoin")
                        .ThenByDescending(a => a.GetStaticInfo().Type == "Gold")
                        .ThenByDescending(a => a.GetStaticInfo().Type == "Reinforce")
                        .ThenByDescending(a => a.GetStaticInfo().Type == "Skill")
                        .ThenByDescending(a => a.GetStaticInfo().Type == "Team")
                        .ToList();
		}
		else if(m_listType == "soul_stone") {
			m_InvenItems = PlayerInventory.GetMaterialItemByType("Soulstone");
			m_InvenItems = m_InvenItems.OrderByDescending(a => (a.GetStaticInfo() as MaterialInfo).Quality.ParseEnum<ItemQualitys>())
				.ThenByDescending(a => a.Count)
				.ToList();
		}
		else if(m_listType == "equipment") {
			m_InvenItems = PlayerInventory.GetEquipItemList();
			IOrderedEnumerable<InvenItem> invenitem = null;
			invenitem = UI_Utill.GetEquipSortList(m_InvenItems, null);
			invenitem = invenitem.ThenByDescending( a => ((EquipItemBase)a.GetStaticInfo()).Grade)
				.ThenByDescending( a => ((EquipInvenItem)a).Quality);
			m_InvenItems = invenitem.ToList();
		}
		else if(m_listType == "fieldInven")	//<<필드 몬스터 채집 인벤
		{
			// Copies the field inventory into a new list, so later Clear or reassignment here
			// leaves PlayerOpenFieldInventory's collection unchanged.
			m_InvenItems = new List<InvenItem>(PlayerOpenFieldInventory.ItemList);
		}
		else if(m_listType == "fieldOverInven")	//<<필드 몬스터 채집 인벤
		{
			m_InvenItems = new List<InvenItem>(PlayerOpenFieldInventory.OverflowList);
		}
		else {
			TELSAVAN.LogError("type == "+type);
		}

		// rescroll jumps back to the top of the panel; otherwise the rows are redrawn in place,
		// keeping the scroll position.
		if(rescroll)
		{
			Reset();
			RefreshInitPanelPos();
		}
		else
		{
			Refresh(false);
		}
	}

	public void SortSelected()
	{
		// Moves selected items to the front; LINQ ordering is stable, so both groups keep their
		// relative order.
		m_InvenItems = m_InvenItems.OrderByDescending( a => SelectList.Contains(a.UID) ).ToList();
	}

	/// <summary>
	/// Changing the mode always clears the selection and redraws every row with the new mode's
	/// checkmark rules.
	/// </summary>
	public void SetType(string type)
	{
		m_sellType = type;
		m_selectList.Clear();

		if(m_lblSellAllPrice != null)
			m_lblSellAllPrice.text = "0";	//초기화

		Refresh(true);
	}

	/// <summary>
	/// Detects the item type by which icon component the pressed button carries. Only multi-select
	/// modes (neither "sell_single" nor "info") toggle selection, and they skip unsaleable or
	/// locked items, plus, for equipment, any item worn by an ally.
	/// </summary>
	public void OnClickItem()
	{
		MaterialIcon matIcon = UIButton.current.gameObject.GetComponent<MaterialIcon>();
		if(matIcon != null)
		{
			if(m_sellType == "sell_single")
			{
				PopSellMaterialItem.Pop( UI_Utill.GetComponentToParent<TELSAVAN_UI_Base>(this.gameObject), matIcon.m_item );
			}
			else if(m_sellType == "info")
			{
				InstantMaterialItemInfo.Pop(matIcon.m_info, matIcon , this);
			}
			else
			{
				if(!matIcon.m_item.GetStaticInfo().IsSaleable){
					return;
				}

				if(matIcon.m_item.is_lock){
					return;
				}

				
				if(!matIcon.isChecked()) 
				{
					m_selectList.Add(matIcon.m_item.UID);
					matIcon.SetSelected(true);
					matIcon.SetChecked(true);
				}
				else 
				{
					m_selectList.Remove(matIcon.m_item.UID);
					matIcon.SetSelected(false);
					matIcon.SetChecked(false);
				}
				UpdatePrice();
			}
			return;
		}
		
		EquipInvenIcon equipIcon = UIButton.current.gameObject.GetComponent<EquipInvenIcon>();
		if(equipIcon != null) {
			if(m_sellType == "sell_single")
			{
				PopEquipItemInfo.Pop( equipIcon.Item, "inven", this);
			}
			else if(m_sellType == "info")
			{
                InstantEquipItemInfoNoStat info = InstantEquipItemInfoNoStat.Pop(equipIcon.Item, equipIcon , this);
			}
			else
			{
				if(!equipIcon.Item.GetStaticInfo().IsSaleable){
					return;
				}

				if(equipIcon.Item.is_lock){
					return;
				}

				CAlly ally = equipIcon.Item.GetEquipedActor();
				if(ally != null) 
				{
					return;
				}

				if(!equipIcon.isChecked()) 
				{
					m_selectList.Add(equipIcon.Item.UID);
					equipIcon.SetSelected(true);
					equipIcon.SetChecked(true);
				}
				else 
				{
					m_selectList.Remove(equipIcon.Item.UID);
					equipIcon.SetSelected(false);
					equipIcon.SetChecked(false);
				}
				UpdatePrice();
			}
			return;
		}
	}

	/// <summary>
	/// Ignored in info mode and for checked icons, so an item already picked for sale cannot have
	/// its lock toggled. The local is_lock flag flips only after the server replies with success.
	/// </summary>
	public void OnLongClickItem()
	{
		if(m_sellType == "info") return;
		
		MaterialIcon itmIcon = UIButton.current.gameObject.GetComponent<MaterialIcon>();
		if(itmIcon != null) {
			if(itmIcon.isChecked()) return;

			ClientNet.webServer.REQ_ItemLock("Material", itmIcon.m_item.UID, (!itmIcon.m_item.is_lock), (rcode, data) =>
			{
				if(rcode != (int)webCGHandler.ErrorMsg.success) return;

				itmIcon.m_item.is_lock = !itmIcon.m_item.is_lock;

				itmIcon.SetLock(itmIcon.m_item.is_lock);
			});
			return;
		}
		
		EquipInvenIcon equipIcon = UIButton.current.gameObject.GetComponent<EquipInvenIcon>();
		if(equipIcon != null) {
			if(equipIcon.isChecked()) return;

			string type = "";
			// The Accessory category wins over the item's Type string; any Type other than Weapon,
			// Armor or Accessory is logged and no request is sent.
			if(equipIcon.Item.Category == ItemCategory.Accessory)
				type = "Accessory";
			else if(equipIcon.Item.Type == "Weapon")
				type = "Weapon";
			else if(equipIcon.Item.Type == "Armor")
				type = "Armor";
			else if(equipIcon.Item.Type == "Accessory")
				type = "Accessory";
			else {
				TELSAVAN.LogError("type :: "+equipIcon.Item.Type);
				return ;
			}

			ClientNet.webServer.REQ_ItemLock(type, equipIcon.Item.UID, (!equipIcon.Item.is_lock), (rcode, data) =>
			{
				if(rcode != (int)webCGHandler.ErrorMsg.success) return;

				equipIcon.Item.is_lock = !equipIcon.Item.is_lock;

				equipIcon.SetLock(equipIcon.Item.is_lock);
			});
			return;
		}
	}

	public void OnUnClickItem()
	{
	}

	/// <summary>
	/// Looks each selected UID up again and adds price times stack count, skipping UIDs no longer
	/// in the inventory; for example 10 x 3 plus 5 x 1 shows 35.
	/// </summary>
	public void UpdatePrice()
	{
		int price = 0;
		for(int i = 0; i< m_selectList.Count; ++i)
		{
			InvenItem item = PlayerInventory.GetItemByUID(m_selectList[i]);
			if(item != null)
				price += item.GetPrice() * item.Count;
		}

		if(m_lblSellAllPrice != null)
			m_lblSellAllPrice.text = price.ToString();
	}
}
