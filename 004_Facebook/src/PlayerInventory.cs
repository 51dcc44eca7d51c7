using System.Collections.Generic;

/// <summary>
/// The signed-in player's bag.
/// </summary>
public static class PlayerInventory
{
	static List<InvenItem> ms_InvenItemList = new List<InvenItem>();

	/// <summary>
	/// The first item of that table id, or null when the player has none.
	/// </summary>
	public static InvenItem GetItemByID(string id)
	{
		return ms_InvenItemList.Find(item => item.Id == id);
	}

	/// <summary>
	/// Whether the bag holds an item of that kind (InvenItem.GetType) and table id.
	/// </summary>
	public static bool IsOwnedItem(string type, string id)
	{
		return ms_InvenItemList.Exists(item => item.Id == id && InvenItem.GetType(item) == type);
	}

	public static void Clear()
	{
		ms_InvenItemList.Clear();
	}
}
