namespace Dalsanex.Net.Constants {
    /// <summary>
    /// A character's stat by name, as the friend list sorts by it.
    /// </summary>
    public enum StatTypes {
        ST_ATK,
        ST_HP,
        ST_DEF
    }
}
