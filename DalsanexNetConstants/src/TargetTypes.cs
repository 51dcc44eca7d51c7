namespace Dalsanex.Net.Constants {
    /// <summary>
    /// Whom a skill effect lands on, parsed from SkillEffectEntry.Target.
    /// </summary>
    public enum TargetTypes {
        Single_Enemy,
        Single_Ally,
        SKill_All_Ally
    }
}
