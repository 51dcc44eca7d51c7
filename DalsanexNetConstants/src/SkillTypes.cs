namespace Dalsanex.Net.Constants {
    /// <summary>
    /// A skill's Type, parsed from BaseSkillInfo.Type.
    /// </summary>
    public enum SkillTypes {
        BasicAttack,
        Active,
        PASSIVE
    }
}
