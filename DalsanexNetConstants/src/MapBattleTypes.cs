/*
 * Numbers map battle kinds from None at zero; Max, at three, ends the list.
 */
namespace Dalsanex.Net.Constants {
    public enum MapBattleTypes {
        None,
        Normal,
        Challenge,
        Max
    }
}
