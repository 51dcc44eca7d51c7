/// <summary>
/// Where an item is worn. The names parse, ignoring case, from the appearance keys
/// ("armor_helmet", ...) and from ArmorInfo.Type.
/// </summary>
public enum EquipSlot
{
	Weapon,
	Armor_Helmet,
	Armor_Body,
	Armor_Pants,
	Armor_Hand,
	Armor_Foot,
	Accessory,
}
