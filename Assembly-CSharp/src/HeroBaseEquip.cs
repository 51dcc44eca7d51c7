/// <summary>
/// An item an ally character starts with: Type is an ItemTypes name ("Weapon", ...), ItemId the
/// item's table id.
/// </summary>
public class HeroBaseEquip
{
	public string Type;
	public string ItemId;
}
