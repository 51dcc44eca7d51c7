namespace Dalsanex.Net.Constants {
    /// <summary>
    /// Parsed from SkillEffectInfo.EffectSubType.
    /// </summary>
    public enum SkillEffectSubTypes {
        Freeze
    }
}
