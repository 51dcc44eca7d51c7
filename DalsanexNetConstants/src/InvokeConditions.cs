namespace Dalsanex.Net.Constants {
    /// <summary>
    /// A skill effect's InvokeCondition, parsed from the table string. No caller names a value yet.
    /// </summary>
    public enum InvokeConditions {
    }
}
