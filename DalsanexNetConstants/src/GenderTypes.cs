namespace Dalsanex.Net.Constants {
    /// <summary>
    /// A hero's gender; the names are the appearance's "gender" strings.
    /// </summary>
    public enum GenderTypes {
        Man,
        Woman
    }
}
