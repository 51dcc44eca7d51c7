namespace Dalsanex.Net.Constants {
    /// <summary>
    /// A hit result's post_flags mask; bit 0x1 is immunity. NONE means no target resisted.
    /// </summary>
    [System.Flags]
    public enum EffectPostFlags {
        NONE = 0
    }
}
