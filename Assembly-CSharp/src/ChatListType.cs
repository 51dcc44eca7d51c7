/// <summary>
/// The chat channels a message list is kept for. ChatManager walks them from Near to All, so
/// they run contiguously with All last.
/// </summary>
public enum ChatListType
{
	Near,
	Party,
	Whisper,
	All,
}
