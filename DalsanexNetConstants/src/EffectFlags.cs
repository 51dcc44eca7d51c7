namespace Dalsanex.Net.Constants {
    /// <summary>
    /// An actor's abnormal states, one bit each, as the server's effect_abnormals mask.
    /// </summary>
    [System.Flags]
    public enum EffectFlags {
        Stun = 0x1,
        Sleep = 0x2
    }
}
