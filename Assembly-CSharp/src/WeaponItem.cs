/// <summary>
/// A weapon in the player's bag.
/// </summary>
public class WeaponItem : EquipInvenItem
{
	public override EquipItemBase GetStaticInfo()
	{
		return WeaponData.GetData(Id);
	}
}
