// What the player has gathered in the open field this run, handed over on leaving it.
public static class PlayerOpenFieldInventory
{
	public static int ElitePoint;

	// Empties the field bag, as each entry to the field does.
	public static void Clear()
	{
		ElitePoint = 0;
	}
}
