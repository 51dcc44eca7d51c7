// The field server's messages that WebSocket hands to subscribed handlers. A ZSP_ id is the field
// message of that name, read with BelvoRia into A2XClientMessage.Packet.
public enum PacketIds
{
	REQ_DUEL_START,
	REQ_DUEL_REQUEST,
	RES_DUEL,
	ZSP_BASIC_ATTACK,
	ZSP_CAST_SKILL,
	ZSP_CAST_TEAM_SKILL,
	ZSP_STAT_UPDATE,
}
