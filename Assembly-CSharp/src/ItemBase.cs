/// <summary>
/// Columns shared by the item tables (equipment and materials).
/// </summary>
public class ItemBase : GameInfo
{
	public string Name;
	public string Desc;
	public string Icon;
	// The item's kind: an armour's slot, an EquipSlot name ("Armor_Helmet", "Armor_Body", ...);
	// a material's use ("Gather", "Dig", "GachaTicket", ...).
	public string Type;
	// The shop buys it, at Price each.
	public bool IsSaleable;
	public int Price;
}
