/// <summary>
/// An item in the player's bag: Id is its table id.
/// </summary>
public class InvenItem
{
	public string Id;
}
