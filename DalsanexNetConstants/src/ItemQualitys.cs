namespace Dalsanex.Net.Constants {
    /// <summary>
    /// Ordered: a higher byte is a better quality.
    /// </summary>
    public enum ItemQualitys : byte
    {
        // Three name sets, one value each: Regular = R = QUALITY_MAGIC, Premium = D = QUALITY_EPIC, U = QUALITY_LEGEND.
        Normal = 0,
        Regular = 1,
        R = Regular,
        QUALITY_MAGIC = Regular,
        Premium = 2,
        D = Premium,
        QUALITY_EPIC = Premium,
        U = 3,
        QUALITY_LEGEND = U
    };
}
