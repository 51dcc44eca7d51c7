/// <summary>
/// An ArmorData row.
/// </summary>
public class ArmorInfo : EquipItemBase
{
	// The slot it is worn in, an EquipSlot name: "Armor_Helmet", "Armor_Body", ...
	public string Type;
}
