namespace Dalsanex.Net.Constants {
    /// <summary>
    /// Socket services; the name is what EnterService sends.
    /// </summary>
    public enum ServiceTypes {
        LOBBY,
        Dungeon
    }
}
