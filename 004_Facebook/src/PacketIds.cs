// The field server's messages that WebSocket hands to subscribed handlers.
public enum PacketIds
{
	REQ_DUEL_START,
	REQ_DUEL_REQUEST,
}
