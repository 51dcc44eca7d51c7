using System;
using System.Collections.Generic;

// What the player has gathered in the open field this run, handed over on leaving it.
public static class PlayerOpenFieldInventory
{
	public static int ElitePoint;
	public static int Gold;
	// The items in the field bag, and those gathered past its size.
	public static List<InvenItem> ItemList = new List<InvenItem>();
	public static List<InvenItem> OverflowList = new List<InvenItem>();

	// Empties the field bag, as each entry to the field does.
	public static void Clear()
	{
		ElitePoint = 0;
		Gold = 0;
		ItemList.Clear();
		OverflowList.Clear();
	}

	// Enlarges the bag picked at the field's entry by its ExtendSlot, paid on the server; isShowExpand shows the new
	// slots in the open bag popup. onExpand runs once the bag is larger.
	public static void ExpandBag(bool isShowExpand, Action onExpand)
	{
		ClientNet.webServer.REQ_FreeFieldBagExpand((rcode, data) =>
		{
			if (rcode != 0)
			{
				ClientNet.popErrorMsgBox(rcode);
				return;
			}
			PlayerHeros.Gold = data.GetObject("account").GetInt("gold");
			PopOpenFieldCharge.selectBag.SlotCount = data.GetInt("slot_count");
			// The items gathered past the old size take the new slots.
			int moved = Math.Min(OverflowList.Count, PopOpenFieldCharge.selectBag.SlotCount - ItemList.Count);
			ItemList.AddRange(OverflowList.GetRange(0, moved));
			OverflowList.RemoveRange(0, moved);
			if (isShowExpand && PopOpenFieldInven.Instance != null)
				PopOpenFieldInven.Instance.m_itemList.ExpandSlot();
			if (onExpand != null)
				onExpand();
		});
	}
}
