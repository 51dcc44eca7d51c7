using System.Collections.Generic;
using Dalsanex.Net.Constants;
using UnityEngine;

/// <summary>
/// The chat window: the lines of the list it shows, the latest line in one row, and the name
/// whispers go to. ChatManager feeds it; the lines it starts with come from ChatManager's history.
/// </summary>
public class ChatDialog : MonoBehaviour
{
	public static ChatDialog _instance = null;

	// Lines the window keeps; older ones scroll away.
	const int MAX_LINES = 50;

	public UILabel m_lblChat;
	public UILabel m_lblOneLine;
	public UILabel m_lblWhisperTarget;

	ChatListType m_CurType = ChatListType.All;
	List<string> m_Lines = new List<string>();

	void Awake()
	{
		_instance = this;
	}

	void Start()
	{
		ShowList(m_CurType);
	}

	void OnDestroy()
	{
		if (_instance == this)
			_instance = null;
	}

	/// <summary>
	/// Shows the whisper list, with name as the one whispers go to.
	/// </summary>
	public void ChangeWisperMode(string name)
	{
		ShowWindow(true);
		m_lblWhisperTarget.text = name;
		ShowList(ChatListType.Whisper);
	}

	/// <summary>
	/// Folds the window to its one-line row: the list and the whisper target are hidden.
	/// </summary>
	public void OnBtnClose()
	{
		ShowWindow(false);
	}

	// The channel button: the lobby's channels, to move to another.
	public void OnBtnChannel()
	{
		PopChannelList.Pop();
	}

	void ShowWindow(bool isShow)
	{
		m_lblChat.gameObject.SetActive(isShow);
		m_lblWhisperTarget.gameObject.SetActive(isShow);
	}

	/// <summary>
	/// Adds the line when it belongs to the list shown; All shows every line.
	/// </summary>
	public void DisplayChatMsg(ChatData data)
	{
		if (m_CurType != ChatListType.All && !ChatManager.IsValidChat(m_CurType, ChatManager.ConvertChatType(data.chatType)))
			return;

		AddLine(data);
		m_lblChat.text = string.Join("\n", m_Lines);
	}

	public void DisplayOneLineChat(ChatTypes type, string name, string msg)
	{
		m_lblOneLine.text = FormatLine(type, name, msg);
	}

	void ShowList(ChatListType type)
	{
		m_CurType = type;
		m_Lines.Clear();

		List<ChatData> list;
		if (ChatManager.ms_ChatDataList.TryGetValue(type, out list))
		{
			foreach (ChatData data in list)
				AddLine(data);
		}
		m_lblChat.text = string.Join("\n", m_Lines);
	}

	void AddLine(ChatData data)
	{
		m_Lines.Add(FormatLine(data.chatType, data.isSystemMessage ? string.Empty : data.nick_name, data.msg));
		if (m_Lines.Count > MAX_LINES)
			m_Lines.RemoveAt(0);
	}

	// "name : msg" (only msg without a name), in the colour of its chat type.
	static string FormatLine(ChatTypes type, string name, string msg)
	{
		string line = string.IsNullOrEmpty(name) ? msg : name + " : " + msg;
		switch (type)
		{
			case ChatTypes.CHAT_PARTY: return "[64c8ff]" + line + "[-]";
			case ChatTypes.CHAT_WHISPER: return "[ff8cff]" + line + "[-]";
			case ChatTypes.CHAT_SYSTEM:
			case ChatTypes.CHAT_CHAT: return "[ffe400]" + line + "[-]";
		}
		return line;
	}
}
