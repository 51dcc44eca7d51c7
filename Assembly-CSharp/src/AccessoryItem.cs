/// <summary>
/// An accessory in the player's bag.
/// </summary>
public class AccessoryItem : EquipInvenItem
{
	public override EquipItemBase GetStaticInfo()
	{
		return AccessoryData.GetData(Id);
	}
}
