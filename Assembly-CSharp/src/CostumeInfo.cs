/// <summary>
/// A CostumeData row: a costume worn over the armour.
/// </summary>
public class CostumeInfo : GameInfo
{
	public string Model;
	// When the costume's sale ends (a date), empty for one always on sale; IsOverDisplay keeps it listed after.
	public string SaleEnd;
	public bool IsOverDisplay;
}
