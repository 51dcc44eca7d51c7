/// <summary>
/// A CostumeData row: a costume worn over the armour.
/// </summary>
public class CostumeInfo : GameInfo
{
	public string Model;
}
