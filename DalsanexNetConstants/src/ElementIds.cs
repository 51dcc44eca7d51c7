namespace Dalsanex.Net.Constants {
    /// <summary>
    /// Elements. Actors carry them as strings ("Fire", "Tree", "Water"); ParseEnum ignores case.
    /// </summary>
    public enum ElementIds {
        FIRE,
        TREE,
        WATER
    }
}
