/*
 * Keeps a static, per-category history of chat messages, routes incoming server chat events to the
 * chat dialog, notices and speech bubbles, and saves and reloads the history as a JSON file.
 * Initialize must run first: it creates one list per ChatListType from Near through All and then
 * loads the saved log, because AddBackupChat indexes those lists directly. Every stored message
 * passes through BackupChatList, which puts it in the All list and in the list for its own type.
 * SavedChattingMessage writes only the All list, and LoadChatMessage sends each entry it reads
 * back through BackupChatList.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.SceneManagement;

using System;
using System.Text;
using System.Security.Cryptography.X509Certificates;

using System.IO;

using Dalsanex.Net.Protobuf;


using Dalsanex.Net;


using fastJSON;

public class ChatManager
{
	/// <summary>
	/// Keyed by ChatListType. After Initialize, each key from Near through All has a list, and the
	/// same ChatData object sits in All and in the list for its type.
	/// </summary>
	public static Dictionary<ChatListType,List<ChatData>> ms_ChatDataList = new Dictionary<ChatListType, List<ChatData>>();

    /// <summary>
    /// Name of the log file, which PathForDocumentsFile places in the folder above the temporary
    /// cache path.
    /// </summary>
    static string ms_FileName = "Chat_Log.txt";

	public static void Initialize()
	{
		// Runs only while the dictionary is empty, so later calls neither recreate the lists nor
		// reload the file.
		if (ms_ChatDataList.Count == 0)
		{
			for (ChatListType ti = ChatListType.Near; ti <= ChatListType.All; ti+=1)
			{
				if (!ms_ChatDataList.ContainsKey(ti))
				{
					List<ChatData> list = new List<ChatData>();
					ms_ChatDataList.Add(ti, list);
				}
			}

            // A failure while reading or parsing the log is logged and swallowed, and entries
            // added before the failure stay in the lists.
            try
            {
                LoadChatMessage();
            }
            catch (Exception e)
            {
                A2X.LogError("LoadChatMessage exception!! " + e.Message);
            }
		}
	}

    /// <summary>
    /// Looks up the hero for a USN: the local player first, then the party room's player when in a
    /// party game with a lobby scene, and otherwise the other-player manager. Returns null when the
    /// chosen source has no match; in a party game the other-player manager is not consulted.
    /// </summary>
    public static CHero FindChatTarget(string usn)
    {
        CHero chero = null;
        if (PlayerHeros.Player != null && UserAccount.USN == usn)
        {
            chero = PlayerHeros.Player;
        }
        else if (LobbyScene.Instance != null && PartyGameManager.IsPartyGame)
        {
            PartyGamePlayer player = PartyGameManager.PartyRoomData.GetPlayer(usn);
            if (player != null)
            {
                chero = player.PlayerActor;
            }
        }
        else
        {
            var otherPlayer = OtherPlayerManager.instance.FindOtherPlayer(usn);
            if (otherPlayer != null && otherPlayer.Actor != null)
            {
                chero = otherPlayer.Actor;
            }
        }

        return chero;
    }

	public static Dalsanex.Net.Constants.ChatTypes ConvertChatType(ChatListType type)
	{
		switch (type)
		{
			case ChatListType.Near: return Dalsanex.Net.Constants.ChatTypes.CHAT_TALK;
			case ChatListType.Party: return Dalsanex.Net.Constants.ChatTypes.CHAT_PARTY;
			case ChatListType.Whisper: return Dalsanex.Net.Constants.ChatTypes.CHAT_WHISPER;
		}
		// Types other than Near, Party and Whisper, including All, map to CHAT_TALK.
		return Dalsanex.Net.Constants.ChatTypes.CHAT_TALK;
	}

	public static ChatListType ConvertChatType(Dalsanex.Net.Constants.ChatTypes type)
	{
		switch (type)
		{
			case Dalsanex.Net.Constants.ChatTypes.CHAT_TALK: return ChatListType.Near;
			case Dalsanex.Net.Constants.ChatTypes.CHAT_PARTY: return ChatListType.Party;
			case Dalsanex.Net.Constants.ChatTypes.CHAT_WHISPER: return ChatListType.Whisper;
			case Dalsanex.Net.Constants.ChatTypes.CHAT_SYSTEM: return ChatListType.Near;
			case Dalsanex.Net.Constants.ChatTypes.CHAT_CHAT: return ChatListType.Near;
		}
		// System, CHAT_CHAT and any unlisted server type all land here, so BackupChatList files
		// them under Near.
		return ChatListType.Near;
	}

	public static void On_RecvChatMsg(ZSP_CHAT_EVENT chatMsg)
    {
        // Donation events only trigger ChatAction on the sender's hero; they are never stored or
        // shown in the dialog.
        if (chatMsg.Type == (int)Dalsanex.Net.Constants.ChatTypes.CHAT_DONATE)
        {
            string donateMsg = chatMsg.Message;

            if (!donateMsg.IsNullOrEmpty())
            {
                var character = FindChatTarget(chatMsg.SourceUSN);
                if (character != null)
                {
                    character.ChatAction(donateMsg);
                }	
            }
            return;
        }

        // The replacements below change only the local msg, so chatData is not affected by them.
        ChatData chatData = new ChatData(chatMsg);
        string usn = chatMsg.SourceUSN;
        string nameplr = chatMsg.SourceName;
        string msg = chatMsg.Message;

        // A null message returns before anything is logged or stored.
        if (msg == null)
        {
            return;
        }

        A2X.Log(string.Format("[RES_Chat] = [{0}] {1}", nameplr, msg));

		// Both the escaped two-character sequence and a real newline become spaces, so the notice
		// and the one-line display stay on one line.
		msg = msg.Replace("\\n", " ");
		msg = msg.Replace("\n", " ");

        // Stored even when no chat dialog exists, so the history keeps messages that arrive while
        // it is closed.
        BackupChatList(chatData);

		if(ChatDialog._instance != null)
		{
			ChatDialog._instance.DisplayChatMsg(chatData);

			// System and CHAT_CHAT messages go to a small notice popup instead of the one-line
			// chat strip.
			if (chatMsg.Type == (int)Dalsanex.Net.Constants.ChatTypes.CHAT_SYSTEM ||
				chatMsg.Type == (int)Dalsanex.Net.Constants.ChatTypes.CHAT_CHAT)
			{
				popSmallNotice.Pop(msg);
			}
			else
			{
				ChatDialog._instance.DisplayOneLineChat((Dalsanex.Net.Constants.ChatTypes)chatMsg.Type, nameplr, msg);
			}
		}

        // Speech bubbles appear only while the player has control, for talk chat outside party
        // games or party chat inside them. They never appear for whispers or CHAT_CHAT, or while a
        // full-screen popup is open.
        if (PlayerControlManager.IsControl)
        {
            if (chatData.chatType != Dalsanex.Net.Constants.ChatTypes.CHAT_WHISPER && chatData.chatType != Dalsanex.Net.Constants.ChatTypes.CHAT_CHAT)
            {
                if ((PartyGameManager.IsPartyGame && chatData.chatType == Dalsanex.Net.Constants.ChatTypes.CHAT_PARTY) ||
                    (!PartyGameManager.IsPartyGame && chatData.chatType == Dalsanex.Net.Constants.ChatTypes.CHAT_TALK))
                {
                    if (UI_Utill.GetA2XComponent<A2X_Full_Popup>() == null)
                    {
                        var chero = FindChatTarget(chatData.usn);
                        if (chero != null)
                        {
                            // If the hero is under a Tomb, the bubble is attached to the tomb's
                            // transform instead of the hero.
                            Tomb tomb = HasParent<CActor, Tomb>.Find(chero);

                            if (tomb != null)
                            {
                                SpeechBubble.CreateSpeech(tomb.transform, chatData.msg);
                            }
                            else
                            {
                                SpeechBubble.CreateSpeech(chero, chatData.msg);
                            }
                        }
                    }
                }
            }
        }
	}

	public static bool IsValidChat(ChatListType currentType, ChatListType targetType)
	{
		return (currentType == targetType);
	}

	/// <summary>
	/// Each message ends up in exactly two lists: All, plus Near, Party or Whisper as
	/// ConvertChatType decides.
	/// </summary>
	public static void BackupChatList(ChatData data)
	{
		//All
		AddBackupChat(ChatListType.All, data);

		//Personal
		ChatListType chatType = ConvertChatType(data.chatType);
		AddBackupChat(chatType, data);
	}

	static void AddBackupChat(ChatListType type, ChatData data)
	{
		// Throws KeyNotFoundException if Initialize has not created the lists.
		List<ChatData> chatList = ms_ChatDataList[type];
		chatList.Add(data);
	}

	public static void WriteOfflineMessage(string msg, Dalsanex.Net.Constants.ChatTypes chatType = Dalsanex.Net.Constants.ChatTypes.CHAT_TALK, bool isSystem =false)
	{
		// Without an open chat dialog the message is dropped entirely and is not stored.
		if(ChatDialog._instance == null)
		{
			return;
		}

		ChatData chatData = new ChatData(string.Empty, string.Empty, chatType, msg, isSystem);
		ChatDialog._instance.DisplayChatMsg(chatData);

		BackupChatList(chatData);
	}

	/// <summary>
	/// Cuts the temporary cache path at its last slash and appends the file name; for example,
	/// /data/app/cache becomes /data/app/Chat_Log.txt.
	/// </summary>
	public static string PathForDocumentsFile(string fileName)
	{
        string path = Application.temporaryCachePath;
        path = path.Substring(0, path.LastIndexOf('/'));
        return Path.Combine(path, fileName);
	}

	/// <summary>
	/// Overwrites the log with a JSON array of every entry in the All list except CHAT_CHAT
	/// messages, written as UTF-16 text.
	/// </summary>
	public static void SavedChattingMessage()
	{
		string pathForDocumentsFile = PathForDocumentsFile(ms_FileName);

        FileStream f = new FileStream(pathForDocumentsFile, FileMode.Create, FileAccess.Write);
        StreamWriter s = new StreamWriter(f, Encoding.Unicode);

		JsonData jsonProfile = new JsonData();
		var list = ms_ChatDataList[ChatListType.All];

		for (int ii = 0; ii < list.Count; ++ii)
		{
			ChatData data = list[ii];

            if (data.chatType == Dalsanex.Net.Constants.ChatTypes.CHAT_CHAT)
            {
                continue;
            }

			JsonData jsonData = new JsonData();
			jsonData.Add("usn", data.usn);
			jsonData.Add("nick_name", data.nick_name);
			jsonData.Add("msg", data.msg);
			jsonData.Add("char_type", data.char_type.ToString());
			jsonData.Add("gender_type", data.gender_type.ToString());
			jsonData.Add("id", data.id);
			jsonData.Add("chatType", data.chatType);

			// The time is saved in the current culture's general G pattern. LoadChatMessage reads
			// it back with DateTime.TryParse and drops any entry that fails to parse.
			string[] dateString = data.messageTime.GetDateTimeFormats('G');
			jsonData.Add("time", dateString[0]);

			jsonData.Add("channel", data.channel);

			jsonData.Add("isSystemMessage",data.isSystemMessage);

			jsonProfile.Add(jsonData);
		}

		s.WriteLine(jsonProfile.ToDecodeString());
		s.Close();
		f.Close();
	}

    /// <summary>
    /// Reads the log only if it exists. StreamReader detects the UTF-16 encoding from the byte
    /// order mark that the writer in SavedChattingMessage puts first.
    /// </summary>
    static void LoadChatMessage()
    {
		string pathForDocumentsFile = PathForDocumentsFile(ms_FileName);
		if (System.IO.File.Exists(pathForDocumentsFile))
		{
			FileStream f = new FileStream(pathForDocumentsFile, FileMode.Open, FileAccess.Read);
			StreamReader s = new StreamReader(f);

			string temp = s.ReadToEnd();
			JsonData jsonProfile = temp.ParseJson();

			foreach (JsonData data in jsonProfile.ListData)
			{
				DateTime dateTime;
				string saveDateTime = data.GetString("time");
				bool parsed = DateTime.TryParse(saveDateTime, out dateTime);

				if (!parsed)
				{
					continue;
				}

				DateTime now = DateTime.Now;
				// Skips entries more than seven days old by day of year: with today at day 100, a
				// message from day 92 is dropped and one from day 93 is kept.
				if (now.DayOfYear - dateTime.DayOfYear > 7)
				{
					continue;
				}

				ChatData chatData = new ChatData();
				chatData.messageTime = dateTime;
				chatData.usn = data.GetString("usn");
				chatData.nick_name = data.GetString("nick_name");
				chatData.msg = data.GetString("msg");
				// Fields missing from an entry fall back to defaults: character type None, gender
				// Man, chat type CHAT_TALK, channel "001" and no system flag.
				chatData.char_type = JsonDataExtension.TryValue<string>(data, "char_type", Dalsanex.Net.Constants.CharacterTypes.None.ToString()).ParseEnum<Dalsanex.Net.Constants.CharacterTypes>();
				chatData.gender_type = JsonDataExtension.TryValue<string>(data, "gender_type", Dalsanex.Net.Constants.GenderTypes.Man.ToString()).ParseEnum<Dalsanex.Net.Constants.GenderTypes>();
				chatData.id = data.GetString("id");
				chatData.chatType = JsonDataExtension.TryValue<string>(data, "chatType", Dalsanex.Net.Constants.ChatTypes.CHAT_TALK.ToString()).ParseEnum<Dalsanex.Net.Constants.ChatTypes>();
				chatData.channel = JsonDataExtension.TryValue<string>(data, "channel", "001");
				// Reloaded messages are marked as not new.
				chatData.isNew = false;

				chatData.isSystemMessage = JsonDataExtension.TryValue<bool>(data, "isSystemMessage", false);

				// Goes through BackupChatList, so reloaded messages fill their type lists as well
				// as All.
				BackupChatList(chatData);
			}
			s.Close();
			f.Close();
		}
    }
}
