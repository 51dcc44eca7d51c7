namespace Dalsanex.Net.Constants {
    /// <summary>
    /// A skill's AttackType, parsed from the table string. No caller names a value yet.
    /// </summary>
    public enum AttackTypes {
    }
}
