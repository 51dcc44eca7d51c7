using System.Collections.Generic;

// What the player has gathered in the open field this run, handed over on leaving it.
public static class PlayerOpenFieldInventory
{
	public static int ElitePoint;
	public static int Gold;
	// The items in the field bag, and those gathered past its size.
	public static List<InvenItem> ItemList = new List<InvenItem>();
	public static List<InvenItem> OverflowList = new List<InvenItem>();

	// Empties the field bag, as each entry to the field does.
	public static void Clear()
	{
		ElitePoint = 0;
		Gold = 0;
		ItemList.Clear();
		OverflowList.Clear();
	}
}
