/// <summary>
/// What kind of equipment an item is.
/// </summary>
public enum ItemCategory
{
	Weapon,
	Armor,
	Accessory,
}
