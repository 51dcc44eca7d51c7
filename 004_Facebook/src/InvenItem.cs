/// <summary>
/// An item in the player's bag: Id is its table id.
/// </summary>
public class InvenItem
{
	public string Id;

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
