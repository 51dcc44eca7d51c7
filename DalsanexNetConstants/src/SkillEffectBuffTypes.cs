namespace Dalsanex.Net.Constants {
    /// <summary>
    /// A skill effect's buff kind, parsed from SkillEffectInfo.SubType. No caller names a value yet.
    /// </summary>
    public enum SkillEffectBuffTypes {
    }
}
