namespace Dalsanex.Net.Constants {
    /// <summary>
    /// The stat a skill effect refers to, parsed from SkillEffectInfo.RefStat.
    /// </summary>
    public enum RefStats {
        Health
    }
}
