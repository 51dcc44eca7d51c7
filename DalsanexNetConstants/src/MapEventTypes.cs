namespace Dalsanex.Net.Constants {
    /// <summary>
    /// Field events. A name is the Type of its FieldEventInfo row.
    /// </summary>
    public enum MapEventTypes {
        EliteMonster,
        Portal,
        RunDiscount,
        BoostGold,
        BoostExp
    }
}
