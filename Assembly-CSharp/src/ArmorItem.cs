/// <summary>
/// An armour piece in the player's bag.
/// </summary>
public class ArmorItem : EquipInvenItem
{
	public override EquipItemBase GetStaticInfo()
	{
		return ArmorData.GetData(Id);
	}
}
