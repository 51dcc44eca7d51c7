namespace Dalsanex.Net.Constants {
    /// <summary>
    /// When a skill effect ends, parsed from SkillEffectInfo.EndCondition.
    /// </summary>
    public enum EndConditions {
        Instant
    }
}
