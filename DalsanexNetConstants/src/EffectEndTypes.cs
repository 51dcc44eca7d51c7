namespace Dalsanex.Net.Constants {
    /// <summary>
    /// Why a state effect ended, the end_type of its removal; any other value is a removal by a skill.
    /// </summary>
    public enum EffectEndTypes {
        Canceled,
        Expired
    }
}
