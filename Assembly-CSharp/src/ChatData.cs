using System;
using Dalsanex.Net.Constants;
using Dalsanex.Net.Protobuf;

/// <summary>
/// One chat line as ChatManager keeps, shows and saves it.
/// </summary>
public class ChatData
{
	public string usn = string.Empty;
	public string nick_name = string.Empty;
	public string msg = string.Empty;
	// The sender's character id.
	public string id = string.Empty;
	public CharacterTypes char_type = CharacterTypes.None;
	public GenderTypes gender_type = GenderTypes.Man;
	public ChatTypes chatType = ChatTypes.CHAT_TALK;
	public DateTime messageTime;
	// The lobby channel the line came in on, as three digits ("001").
	public string channel;
	// Not yet seen: true for lines that arrive, false for lines loaded from the log.
	public bool isNew = true;
	public bool isSystemMessage = false;

	public ChatData()
	{
		messageTime = DateTime.Now;
		channel = CurrentChannel();
	}

	public ChatData(ZSP_CHAT_EVENT chatMsg) : this()
	{
		usn = chatMsg.SourceUSN;
		nick_name = chatMsg.SourceName;
		msg = chatMsg.Message;
		id = chatMsg.CharId;
		char_type = (CharacterTypes)chatMsg.CharType;
		gender_type = (GenderTypes)chatMsg.CharGender;
		chatType = (ChatTypes)chatMsg.Type;
		isSystemMessage = chatType == ChatTypes.CHAT_SYSTEM;
	}

	public ChatData(string t_usn, string nickName, ChatTypes type, string message, bool isSystem) : this()
	{
		usn = t_usn;
		nick_name = nickName;
		chatType = type;
		msg = message;
		isSystemMessage = isSystem;
	}

	static string CurrentChannel()
	{
		return WebSocket.channelId.ToString("000");
	}
}
