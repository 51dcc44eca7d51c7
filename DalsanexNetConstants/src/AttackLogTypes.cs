namespace Dalsanex.Net.Constants {
    /// <summary>
    /// The type of a battle HP log ({type, hp, effect_hp}); the number is what the server sends.
    /// </summary>
    public enum AttackLogTypes {
        SkillCollect,
        RegenHealth,
        RecoverHealth,
        AbsorbHealth,
        PhysicalDamage,
        MagicalDamage,
        FinalHealth,
        PostPhysicalDamage,
        PostMagicalDamage,
        Revive
    }
}
