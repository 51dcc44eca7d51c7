/// <summary>
/// An item in the player's bag: UID is the server's item_id, Id its table id.
/// </summary>
public class InvenItem
{
	public string UID;
	public string Id;
	// How many the stack holds; one for equipment.
	public int Count = 1;
	// Locked items can't be sold or used up.
	public bool is_lock;

	/// <summary>
	/// The item's row in its table, or null when Id is not in it (a bare item has none).
	/// </summary>
	public virtual ItemBase GetStaticInfo()
	{
		return null;
	}

	public T GetStaticInfo<T>() where T : ItemBase
	{
		return GetStaticInfo() as T;
	}

	/// <summary>
	/// What the shop pays for one: its table row's Price.
	/// </summary>
	public int GetPrice()
	{
		return GetStaticInfo().Price;
	}

	/// <summary>
	/// The item's kind as the server names it: "Weapon", "Armor", "Accessory" or "Material".
	/// </summary>
	public static string GetType(InvenItem item)
	{
		if (item is WeaponItem)
			return "Weapon";
		if (item is ArmorItem)
			return "Armor";
		if (item is AccessoryItem)
			return "Accessory";
		return "Material";
	}
}
