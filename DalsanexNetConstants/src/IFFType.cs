namespace Dalsanex.Net.Constants {
    /// <summary>
    /// Which side an actor fights on.
    /// </summary>
    public enum IFFType {
        Ally,
        Enemy
    }
}
