/// <summary>
/// A weapon, armour or accessory in the player's bag.
/// </summary>
public abstract class EquipInvenItem : InvenItem
{
	/// <summary>
	/// The item's row in its table, or null when Id is not in it.
	/// </summary>
	public abstract EquipItemBase GetStaticInfo();
}
