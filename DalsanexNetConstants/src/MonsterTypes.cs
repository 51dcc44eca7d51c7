namespace Dalsanex.Net.Constants {
    /// <summary>
    /// A monster's Type, parsed from MonsterEnemyInfo.Type.
    /// </summary>
    public enum MonsterTypes {
        Boss
    }
}
