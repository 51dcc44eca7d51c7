/// <summary>
/// Columns shared by the item tables (equipment and materials).
/// </summary>
public class ItemBase : GameInfo
{
	public string Name;
	public string Icon;
}
