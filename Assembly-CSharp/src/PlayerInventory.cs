using System.Collections.Generic;
using fastJSON;
using Dalsanex.Net.Constants;

/// <summary>
/// The signed-in player's bag, and what the last battle dropped into it or sent to the mail.
/// </summary>
public static class PlayerInventory
{
	static List<InvenItem> ms_InvenItemList = new List<InvenItem>();
	// Mail drops, each under its own key.
	static int ms_MailDropCount = 0;

	/// <summary>
	/// Dropped into the bag this battle: UID and how many of it.
	/// </summary>
	public static Dictionary<string, int> CacheDropItems = new Dictionary<string, int>();

	/// <summary>
	/// Dropped this battle but sent to the mail, as the bag had no room.
	/// </summary>
	public static Dictionary<string, ItemInfo> CacheDropItemsToMail = new Dictionary<string, ItemInfo>();

	public static List<InvenItem> InvenItemList
	{
		get { return ms_InvenItemList; }
	}

	/// <summary>
	/// The first item of that table id, or null when the player has none.
	/// </summary>
	public static InvenItem GetItemByID(string id)
	{
		return ms_InvenItemList.Find(item => item.Id == id);
	}

	public static InvenItem GetItemByUID(string uid)
	{
		return ms_InvenItemList.Find(item => item.UID == uid);
	}

	/// <summary>
	/// The bag's weapons, armour and accessories, in bag order.
	/// </summary>
	public static List<InvenItem> GetEquipItemList()
	{
		return ms_InvenItemList.FindAll(item => item is EquipInvenItem);
	}

	/// <summary>
	/// The bag's materials but those of excludeType (MaterialInfo.Type), in bag order.
	/// </summary>
	public static List<InvenItem> GetMaterialItemList(string excludeType)
	{
		return ms_InvenItemList.FindAll(item => item is MaterialItem && item.GetStaticInfo().Type != excludeType);
	}

	/// <summary>
	/// The bag's materials of that type (MaterialInfo.Type), in bag order.
	/// </summary>
	public static List<InvenItem> GetMaterialItemByType(string type)
	{
		return ms_InvenItemList.FindAll(item => item is MaterialItem && item.GetStaticInfo().Type == type);
	}

	// The bag's weapons, armour and accessories, in bag order.
	public static List<WeaponItem> MakeWeaponList()
	{
		return MakeList<WeaponItem>();
	}

	public static List<ArmorItem> MakeArmorList()
	{
		return MakeList<ArmorItem>();
	}

	public static List<AccessoryItem> MakeAccessoryList()
	{
		return MakeList<AccessoryItem>();
	}

	static List<T> MakeList<T>() where T : InvenItem
	{
		List<T> list = new List<T>();
		foreach (InvenItem item in ms_InvenItemList)
		{
			T one = item as T;
			if (one != null)
				list.Add(one);
		}
		return list;
	}

	/// <summary>
	/// How many of that material the bag holds.
	/// </summary>
	public static int GetMaterialCount(string id)
	{
		int count = 0;
		foreach (InvenItem item in ms_InvenItemList)
		{
			MaterialItem material = item as MaterialItem;
			if (material != null && material.Id == id)
				count += material.Count;
		}
		return count;
	}

	/// <summary>
	/// Whether the bag holds an item of that kind (InvenItem.GetType) and table id.
	/// </summary>
	public static bool IsOwnedItem(string type, string id)
	{
		return ms_InvenItemList.Exists(item => item.Id == id && InvenItem.GetType(item) == type);
	}

	/// <summary>
	/// Takes the server's items ([{item_id, id, type, count, is_lock, level, is_equip, equip_char}],
	/// equip_char the CHARID of who wears it); an item the bag holds already (same item_id) is
	/// replaced by the server's state of it.
	/// </summary>
	public static void AddItems(JsonData items)
	{
		for (int i = 0; i < items.Count; ++i)
		{
			Put(MakeItem((JsonData)items[i]));
		}
	}

	/// <summary>
	/// Puts the item in the bag (replacing the one of its UID); isUpdateRedDot has the red dots on
	/// screen check again, as a new item may be equipped or used.
	/// </summary>
	public static void AddItem(InvenItem item, bool isUpdateRedDot)
	{
		Put(item);
		if (isUpdateRedDot)
			RedDotMgr.UpdateAllList();
	}

	/// <summary>
	/// Takes amount of a material out of its stack (the stack goes when empty); equipment leaves the
	/// bag.
	/// </summary>
	public static void RemoveItem(InvenItem item, int amount)
	{
		MaterialItem material = item as MaterialItem;
		if (material != null)
		{
			material.Count -= amount;
			if (material.Count > 0)
				return;
		}
		ms_InvenItemList.Remove(item);
	}

	static void Put(InvenItem item)
	{
		int index = ms_InvenItemList.FindIndex(owned => owned.UID == item.UID);
		if (index >= 0)
			ms_InvenItemList[index] = item;
		else
			ms_InvenItemList.Add(item);
	}

	static InvenItem MakeItem(JsonData data)
	{
		InvenItem item;
		switch (data.GetString("type"))
		{
			case "Weapon":
				item = new WeaponItem();
				break;
			case "Armor":
				item = new ArmorItem();
				break;
			case "Accessory":
				item = new AccessoryItem();
				break;
			default:
				item = new MaterialItem { Count = data.GetInt("count") };
				break;
		}
		item.UID = data.GetString("item_id");
		item.Id = data.GetString("id");
		item.is_lock = data.GetBool("is_lock");
		EquipInvenItem equip = item as EquipInvenItem;
		if (equip != null)
		{
			if (!string.IsNullOrEmpty(data.GetString("quality")))
				equip.Quality = data.GetString("quality").ParseEnum<ItemQualitys>();
			equip.ItemLv = data.GetInt("level");
			equip.is_equip = data.GetBool("is_equip");
			if (equip.is_equip)
				equip.equip_char = data.GetString("equip_char");
		}
		return item;
	}

	/// <summary>
	/// Puts a battle drop in the bag (a material joins the stack of its UID) and counts it for the
	/// result screen.
	/// </summary>
	public static void AddFieldDropItem(InvenItem item)
	{
		MaterialItem material = item as MaterialItem;
		int count = material != null ? material.Count : 1;

		MaterialItem stack = GetItemByUID(item.UID) as MaterialItem;
		if (stack != null && material != null)
			stack.Count += material.Count;
		else
			ms_InvenItemList.Add(item);

		int dropped;
		CacheDropItems.TryGetValue(item.UID, out dropped);
		CacheDropItems[item.UID] = dropped + count;
	}

	/// <summary>
	/// Counts a battle drop that went to the mail for the result screen.
	/// </summary>
	public static void AddFieldDropItemToMail(string type, string id, int amount)
	{
		ItemInfo info = new ItemInfo();
		info.Type = type;
		info.Id = id;
		info.Amount = amount;
		CacheDropItemsToMail.Add("mail_" + ms_MailDropCount, info);
		ms_MailDropCount++;
	}

	/// <summary>
	/// Forgets the last battle's drops.
	/// </summary>
	public static void ClearCacheData()
	{
		CacheDropItems.Clear();
		CacheDropItemsToMail.Clear();
	}

	public static void Clear()
	{
		ms_InvenItemList.Clear();
		ClearCacheData();
	}
}
