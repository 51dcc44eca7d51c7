using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The red dots that mark something new or ready: counts behind them and their refresh.
/// </summary>
public static class RedDotMgr
{
	// New mail has come since the mailbox was last closed.
	static bool ms_IsNewMailRecv = false;
	// UIDs of the items got that the player has not looked at yet.
	static HashSet<string> ms_NewItemUIDs = new HashSet<string>();

	/// <summary>
	/// How many units of an NPC's production are ready since last_at: one per GenMinute minutes,
	/// at most AmountMax.
	/// </summary>
	public static int getProduceCount(ItemProduceInfo info, string last_at)
	{
		int canCount = 0;
		return getProduceCount(info, last_at, ref canCount);
	}

	/// <summary>
	/// canCount gets how many more units the NPC can make before it is full.
	/// </summary>
	public static int getProduceCount(ItemProduceInfo info, string last_at, ref int canCount)
	{
		TimeSpan elapsed = DateTime.Now - DateTime.Parse(last_at);
		int count = (int)(elapsed.TotalMinutes / info.GenMinute);
		count = Mathf.Clamp(count, 0, info.AmountMax);
		canCount = info.AmountMax - count;
		return count;
	}

	/// <summary>
	/// Has the red dots on go and under it check their state again.
	/// </summary>
	public static void UpdateRedDot(GameObject go)
	{
		foreach (RedDot redDot in go.GetComponentsInChildren<RedDot>(true))
			redDot.UpdateData();
	}

	/// <summary>
	/// UpdateRedDot on the component's object; a screen that is not open (null) has none.
	/// </summary>
	public static void UpdateRedDot(Component component)
	{
		if (component != null)
			UpdateRedDot(component.gameObject);
	}

	/// <summary>
	/// UpdateRedDot on every open T (a screen or panel).
	/// </summary>
	public static void UpdateList<T>() where T : Component
	{
		foreach (T ui in NGUIScene.guiRoot.GetComponentsInChildren<T>(true))
			UpdateRedDot(ui.gameObject);
	}

	/// <summary>
	/// The bag holds equipment nobody wears, for the equip tutorial.
	/// </summary>
	public static bool IsCanEquipTutorial()
	{
		return PlayerInventory.InvenItemList.Exists(item => item is EquipInvenItem && !((EquipInvenItem)item).is_equip);
	}

	/// <summary>
	/// The bag holds every material the trade gives, in its amount; with isCheckStack, the stack of the
	/// material taken also has room for one more.
	/// </summary>
	public static bool isCanExchangeItem(TradeInfo info, bool isCheckStack)
	{
		foreach (TradeInfo.GiveMaterial give in info.GiveMaterials)
		{
			if (PlayerInventory.GetMaterialCount(give.Id) < give.Amount)
				return false;
		}
		if (!isCheckStack)
			return true;
		MaterialInfo take = MaterialData.GetData(info.TakeItemId);
		return !take.IsStackable || PlayerInventory.GetMaterialCount(take.Id) < take.StackCount();
	}

	/// <summary>
	/// The player has looked at the item: it is no longer new, and the red dots check again.
	/// </summary>
	public static void RemoveNewItem(InvenItem item)
	{
		if (ms_NewItemUIDs.Remove(item.UID))
			UpdateAllList();
	}

	public static void SetNewMailRecv(bool isNew)
	{
		ms_IsNewMailRecv = isNew;
	}

	/// <summary>
	/// Has every red dot on the UI, shown or hidden, check its state again.
	/// </summary>
	public static void UpdateAllList()
	{
		foreach (RedDot redDot in NGUIScene.guiRoot.GetComponentsInChildren<RedDot>(true))
			redDot.UpdateData();
	}
}
