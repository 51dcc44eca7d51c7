namespace Dalsanex.Net.Constants {
    /// <summary>
    /// The kinds of map; a name is the Type of a map row.
    /// </summary>
    public enum MapTypes {
        Lobby,
        Field,
        Dungeon
    }
}
