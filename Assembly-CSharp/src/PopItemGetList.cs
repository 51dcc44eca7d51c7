using System;
using System.Collections.Generic;
using UnityEngine;
using fastJSON;

/// <summary>
/// What a reply gave (items, allies, currencies), one row each. The static part turns reply JSON into
/// items and applies them to the player.
/// </summary>
public class PopItemGetList : A2X_PopupBase
{
	// A currency a reply gave, shown as a row like an item.
	public class GoodsItem
	{
		public string Type;
		public int Amount;
	}

	// Item entries are {item_id, id, type, count}; replies carry them under these keys.
	static readonly string[] ITEM_KEYS = { "items", "list" };

	public UILabel m_lblTitle;
	public UIGrid m_gridItem;
	public GameObject m_itemTemplate;
	public UIButton m_btnClose;

	Action<int> m_onEnd;
	int m_nCount;

	public static PopItemGetList pop(string title, GameObject under)
	{
		PopItemGetList ui = AddUI<PopItemGetList>("Prefabs/In_Asset/NGUI/Lobby/PopItemGetList");
		ui.m_lblTitle.text = title;
		UI_Utill.SetPanelDepthUp(under, ui.gameObject, 1, true);
		return ui;
	}

	void Awake()
	{
		m_itemTemplate.SetActive(false);
		EventDelegate.Add(m_btnClose.onClick, OnClosePopup);
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		EventManager.dispatchEvent("PopItemGetList_Close");
		if (m_onEnd != null)
			m_onEnd(m_nCount);
	}

	/// <summary>
	/// Shows the rows of a reply and applies what it gave.
	/// </summary>
	public void SetDataAndRecv(JsonData data)
	{
		List<object> itemList = new List<object>();
		MakeItemList(data, ITEM_KEYS, ref itemList);
		MaterialCountSubFromInven(itemList);

		List<object> recvList = new List<object>();
		SetDataAndRecv(data, itemList, recvList);
		ShowStart(recvList, null);
	}

	/// <summary>
	/// Shows a row per entry of recvList (see SetDataAndRecv). onEnd gets the number of rows when the
	/// popup closes.
	/// </summary>
	public void ShowStart(List<object> recvList, Action<int> onEnd)
	{
		m_onEnd = onEnd;
		for (int i = 0; i < recvList.Count; ++i)
		{
			GameObject row = NGUITools.AddChild(m_gridItem.gameObject, m_itemTemplate);
			row.name = m_nCount.ToString("00");
			row.SetActive(true);
			UI_Utill.GetComponentRecursively<UILabel>(row).text = GetRowText(recvList[i]);
			++m_nCount;
		}
		m_gridItem.Reposition();
	}

	/// <summary>
	/// Applies a reply: its account (each currency it raised becomes a row), then each item and ally
	/// of itemList that the player does not hold yet. recvList gets the rows to show.
	/// </summary>
	public static void SetDataAndRecv(JsonData data, List<object> itemList, List<object> recvList)
	{
		JsonData account = data.GetObject("account");
		if (account != null)
		{
			MakeGoodsList(account, recvList);
			PlayerHeros.Account.SetData(account, true);
		}

		for (int i = 0; i < itemList.Count; ++i)
		{
			object obj = itemList[i];
			if (obj is InvenItem)
			{
				if (!RecvItem(obj as InvenItem))
					continue;
			}
			else if (obj is CAlly)
			{
				// An ally received already keeps its object; the copy made from the reply goes.
				CAlly ally = obj as CAlly;
				if (PlayerAllyCharacterList.Find(ally.Status.CHARID) != null)
				{
					Destroy(ally.gameObject);
					continue;
				}
				PlayerAllyCharacterList.Add(ally, true);
			}
			recvList.Add(obj);
		}
	}

	// A material adds to the stack of its uid. False for an item the bag holds already, which is
	// not received twice.
	static bool RecvItem(InvenItem item)
	{
		InvenItem held = PlayerInventory.GetItemByUID(item.UID);
		if (held == null)
		{
			PlayerInventory.AddItem(item, true);
			return true;
		}
		if (held is MaterialItem && item is MaterialItem)
		{
			((MaterialItem)held).Count += ((MaterialItem)item).Count;
			return true;
		}
		return false;
	}

	/// <summary>
	/// A row per currency that account (a reply's new account state) holds more of than the player.
	/// </summary>
	public static void MakeGoodsList(JsonData account, List<object> recvList)
	{
		if (account == null)
			return;
		AddGoods(account, "gold", "Gold", PlayerHeros.Account.gold, recvList);
		AddGoods(account, "free_crystal", "Crystal", PlayerHeros.Account.free_crystal, recvList);
		AddGoods(account, "friend_point", "FriendPoint", PlayerHeros.Account.friend_point, recvList);
		AddGoods(account, "elite_point", "ElitePoint", PlayerHeros.Account.elite_point, recvList);
	}

	static void AddGoods(JsonData account, string key, string type, int held, List<object> recvList)
	{
		if (!account.ContainsKey(key))
			return;
		int gain = account.GetInt(key) - held;
		if (gain > 0)
			recvList.Add(new GoodsItem { Type = type, Amount = gain });
	}

	/// <summary>
	/// The text of a row: the name, with the amount for materials and currencies.
	/// </summary>
	public static string GetRowText(object obj)
	{
		if (obj is MaterialItem)
		{
			MaterialItem mat = obj as MaterialItem;
			return ItemName(mat) + " x" + mat.Count;
		}
		if (obj is InvenItem)
			return ItemName(obj as InvenItem);
		if (obj is CAlly)
			return (obj as CAlly).Status.NAME;
		if (obj is GoodsItem)
		{
			GoodsItem goods = obj as GoodsItem;
			return goods.Type + " x" + goods.Amount;
		}
		if (obj is string)
		{
			AllyCharacterInfo info = GameData_EX<AllyCharacterData, AllyCharacterInfo>.GetData(obj as string);
			return info != null ? info.Name : obj as string;
		}
		return obj.ToString();
	}

	static string ItemName(InvenItem item)
	{
		ItemBase info = item.GetStaticInfo();
		return info != null ? info.Name : item.Id;
	}

	public static void MakeItemList(JsonData data, string key, ref List<object> list, bool isClear = true)
	{
		MakeItemList(data, new string[] { key }, ref list, isClear);
	}

	/// <summary>
	/// The items and allies under keys of data (an array, or one entry), in order. isClear false
	/// appends to what list holds, to gather several replies.
	/// </summary>
	public static void MakeItemList(JsonData data, string[] keys, ref List<object> list, bool isClear = true)
	{
		if (isClear)
			list.Clear();
		if (data == null)
			return;

		for (int i = 0; i < keys.Length; ++i)
		{
			JsonData value = data.GetObject(keys[i]);
			if (value == null)
				continue;
			if (value.ListData == null)
			{
				MakeItem(value, ref list);
				continue;
			}
			for (int j = 0; j < value.Count; ++j)
				MakeItem(value[j] as JsonData, ref list);
		}
	}

	/// <summary>
	/// Adds the item or ally of one entry {item_id, id, type, count} to list; item_id is its uid. An
	/// entry without a type is a material.
	/// </summary>
	public static void MakeItem(JsonData entry, ref List<object> list)
	{
		if (entry == null)
			return;

		string uid = entry.GetString("item_id");
		string id = entry.GetString("id");
		string type = entry.GetString("type");
		switch (type)
		{
			case "Material":
			case "":
				MaterialItem mat = new MaterialItem(uid, id);
				mat.Count = entry.GetInt("count");
				list.Add(mat);
				break;
			case "Weapon":
				list.Add(new WeaponItem { UID = uid, Id = id });
				break;
			case "Armor":
				list.Add(new ArmorItem { UID = uid, Id = id });
				break;
			case "Accessory":
				list.Add(new AccessoryItem { UID = uid, Id = id });
				break;
			case "Ally":
				CAlly ally = ActorManager.CreateAllyCharacter(id, false);
				if (ally != null)
				{
					ally.Status.CHARID = uid;
					list.Add(ally);
				}
				break;
			default:
				A2X.LogError("MakeItem unknown type : " + type);
				break;
		}
	}

	/// <summary>
	/// Replies give a material's stack as it now stands. This turns the materials of list into what
	/// was gained: entries of one stack are merged (the last is the latest) and the bag's count is
	/// taken off; a stack that did not grow is dropped.
	/// </summary>
	public static void MaterialCountSubFromInven(List<object> list)
	{
		HashSet<string> seen = new HashSet<string>();
		for (int i = list.Count - 1; i >= 0; --i)
		{
			MaterialItem mat = list[i] as MaterialItem;
			if (mat == null)
				continue;
			if (!seen.Add(mat.UID))
			{
				list.RemoveAt(i);
				continue;
			}

			MaterialItem held = PlayerInventory.GetItemByUID(mat.UID) as MaterialItem;
			if (held != null)
				mat.Count -= held.Count;
			if (mat.Count <= 0)
				list.RemoveAt(i);
		}
	}
}
