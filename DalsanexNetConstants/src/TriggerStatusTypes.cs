/*
 * Byte-sized trigger states: NONE is zero, ON one, OFF two, MAX three.
 */
namespace Dalsanex.Net.Constants {
    public enum TriggerStatusTypes : byte
    {
        NONE = 0,
        ON,
        OFF,
        MAX
    };
}
