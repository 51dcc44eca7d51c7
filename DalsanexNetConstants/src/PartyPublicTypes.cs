/*
 * Fixes party public levels at zero through three; MAX_PARTY_PUBLIC_TYPE, at four, follows them.
 */
namespace Dalsanex.Net.Constants {
    public enum PartyPublicTypes {
        PARTY_PUBLIC_NONE = 0,
        PARTY_PUBLIC_PRIVATE = 1,
        PARTY_PUBLIC_FRIEND = 2,
        PARTY_PUBLIC_ALL = 3,
        MAX_PARTY_PUBLIC_TYPE = 4
    }
}
