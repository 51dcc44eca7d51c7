/*
 * Holds the type-to-key table that GetKeyImpl consults whenever the model serializes or
 * deserializes a type; the two partial halves make up one TypeModel.
 */
namespace Dalsanex.Net.Protobuf
{
    /// <summary>
    /// Has methods for serializing and deserializing Dalsanex.Net.Protobuf types
    /// </summary>
    public sealed partial class BelvoRia : global::ProtoBuf.Meta.TypeModel
    {
        /// <summary>
        /// Lists 21 message types, matching the initial capacity. PB_PLAYER_MOVE maps to 8, the key
        /// of PB_REQ_MOVE, and ZSP_BASIC_ATTACK, ZSP_CAST_SKILL, ZSP_CAST_TEAM_SKILL,
        /// ZSP_CHAT_EVENT, ZSP_PONG and ZSP_QUEST_NPC_HELLO map to 12, 13, 14, 15, 17 and 18, the
        /// keys of their base types, so the base writers emit them. ZSP_STAT_UPDATE and
        /// ZSP_UPDATE_FIELDS have no base here and keep 19 and 20.
        /// </summary>
        private static readonly global::System.Collections.Generic.Dictionary<global::System.Type, int> knownTypes
            = new global::System.Collections.Generic.Dictionary<global::System.Type, int>(21)
                {
                    {typeof(global::Dalsanex.Net.Protobuf.PB_PLAYER_MOVE), 8},
                    {typeof(global::Dalsanex.Net.Protobuf.ZSP_BASIC_ATTACK), 12},
                    {typeof(global::Dalsanex.Net.Protobuf.ZSP_CAST_SKILL), 13},
                    {typeof(global::Dalsanex.Net.Protobuf.ZSP_CAST_TEAM_SKILL), 14},
                    {typeof(global::Dalsanex.Net.Protobuf.ZSP_CHAT_EVENT), 15},
                    {typeof(global::Dalsanex.Net.Protobuf.ZSP_PONG), 17},
                    {typeof(global::Dalsanex.Net.Protobuf.ZSP_QUEST_NPC_HELLO), 18},
                    {typeof(global::Dalsanex.Net.Protobuf.PB_PLAYER), 7},
                    {typeof(global::Dalsanex.Net.Protobuf.PB_REQ_MOVE), 8},
                    {typeof(global::Dalsanex.Net.Protobuf.PB_TARGET_RESULT), 9},
                    {typeof(global::Dalsanex.Net.Protobuf.PB_UPDATE_FIELD), 10},
                    {typeof(global::Dalsanex.Net.Protobuf.PB_VECTOR), 11},
                    {typeof(global::Dalsanex.Net.Protobuf.ZP_BASIC_ATTACK), 12},
                    {typeof(global::Dalsanex.Net.Protobuf.ZP_CAST_SKILL), 13},
                    {typeof(global::Dalsanex.Net.Protobuf.ZP_CAST_TEAM_SKILL), 14},
                    {typeof(global::Dalsanex.Net.Protobuf.ZP_CHAT_EVENT), 15},
                    {typeof(global::Dalsanex.Net.Protobuf.ZP_FIELD_PLAYER_SPAWN), 16},
                    {typeof(global::Dalsanex.Net.Protobuf.ZP_PING), 17},
                    {typeof(global::Dalsanex.Net.Protobuf.ZP_QUEST_NPC_HELLO), 18},
                    {typeof(global::Dalsanex.Net.Protobuf.ZSP_STAT_UPDATE), 19},
                    {typeof(global::Dalsanex.Net.Protobuf.ZSP_UPDATE_FIELDS), 20},
                };
    }
}
