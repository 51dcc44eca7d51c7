namespace Dalsanex.Net.Constants {
    /// <summary>
    /// A skill's ActivationType, parsed from the table string.
    /// </summary>
    public enum ActivationTypes {
        Active
    }
}
