/*
 * Names trigger object kinds as byte values, NONE at zero through MAX at nine.
 */
namespace Dalsanex.Net.Constants {
    public enum TriggerObjectTypes : byte
    {
        NONE = 0,
        KEY,
        MONSTER_KEY,
        LEVER,
        GATE,
        OBELISK,
        PORTAL,
        DYNAMITE,
        BOX,
        MAX
    };
}
