/// <summary>
/// A material (soulstone, rune, ...) in the player's bag: Count of them under one UID.
/// </summary>
public class MaterialItem : InvenItem
{
	public MaterialItem()
	{
	}

	// One of material id.
	public MaterialItem(string uid, string id)
	{
		UID = uid;
		Id = id;
		Count = 1;
	}

	public override MaterialInfo GetStaticInfo()
	{
		return MaterialData.GetData(Id);
	}
}
