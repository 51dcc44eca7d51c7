using fastJSON;

/// <summary>
/// What the server told about the dungeon being entered.
/// </summary>
public static class DungeonData
{
	// The guild members in the dungeon: an array of player records, each with its "user".
	public static JsonData guild_plrs;
}
