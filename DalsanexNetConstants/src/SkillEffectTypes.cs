/*
 * Nine skill effect kinds, numbered implicitly from 0 for DirectDamage to 8 for Disable in
 * declaration order.
 */
namespace Dalsanex.Net.Constants {
    /// <summary>
    /// Parsed from SkillEffectInfo.EffectType.
    /// </summary>
    public enum SkillEffectTypes {
        DirectDamage,
        Vampiric,
        Regen,
        Resurrection,
        RemoveBuff,
        StatChange,
        Weakness,
        Stealth,
        Disable
    }
}
