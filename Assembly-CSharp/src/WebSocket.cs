using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Dalsanex.Net.Constants;
using Dalsanex.Net.Protobuf;
using fastJSON;
using UnityEngine;

/// <summary>
/// Client of the game's lobby socket, at the host and port the server gave at sign-in. A frame is a
/// 4-byte little-endian length and that many bytes of JSON: {cmd, seq, data} out, {cmd, seq, rcode,
/// data} back. What the server sends unasked comes with seq 0. Both are handled on the main thread
/// in Update.
/// </summary>
public class WebSocket : MonoBehaviour
{
	public static int channelId = 0;
	static List<ServiceTypes> ms_EnteredServices = new List<ServiceTypes>();
	// Handlers of the pushes named by a PacketIds.
	static Dictionary<PacketIds, List<Action<A2XClientMessage>>> ms_Handlers = new Dictionary<PacketIds, List<Action<A2XClientMessage>>>();
	// The precompiled model of the field messages.
	static BelvoRia ms_Model = new BelvoRia();

	TcpClient m_Client;
	volatile bool m_Closed;
	NetworkStream m_Stream;
	int m_Seq = 0;
	Dictionary<int, Action<int, JsonData>> m_Waiting = new Dictionary<int, Action<int, JsonData>>();
	ConcurrentQueue<JsonData> m_Received = new ConcurrentQueue<JsonData>();

	// The server's clock at the last sync, and the local time then.
	float m_SyncServerTime = 0f;
	float m_SyncLocalTime = 0f;
	bool m_IsTimeRequested = false;

	/// <summary>
	/// The lobby connection: the socket ClientNet made.
	/// </summary>
	public static WebSocket lobbyClient
	{
		get { return ClientNet.webSocket; }
	}

	/// <summary>
	/// The server's clock in seconds, which the server's times (e.g. a trap's next tick) are on.
	/// It is synced when the socket connects and runs on local time between syncs.
	/// </summary>
	public float GlobalTime
	{
		get { return m_SyncServerTime + (Time.realtimeSinceStartup - m_SyncLocalTime); }
	}

	public bool IsConnectSocket
	{
		get { return m_Client != null && m_Client.Connected && !m_Closed; }
	}

	/// <summary>
	/// The field server and field the player last entered (given by the reply that entered it).
	/// </summary>
	public string EnterFieldServerKey { get; private set; }
	public int EnterFieldId { get; private set; }

	/// <summary>
	/// handler gets each push of that id until it is unsubscribed.
	/// </summary>
	public static void SubscribeHandler(PacketIds id, Action<A2XClientMessage> handler)
	{
		List<Action<A2XClientMessage>> handlers;
		if (!ms_Handlers.TryGetValue(id, out handlers))
		{
			handlers = new List<Action<A2XClientMessage>>();
			ms_Handlers[id] = handlers;
		}
		if (!handlers.Contains(handler))
			handlers.Add(handler);
	}

	public static void UnsubscribeHandler(PacketIds id, Action<A2XClientMessage> handler)
	{
		List<Action<A2XClientMessage>> handlers;
		if (ms_Handlers.TryGetValue(id, out handlers))
			handlers.Remove(handler);
	}

	public static bool IsEnteredService(ServiceTypes service)
	{
		return ms_EnteredServices.Contains(service);
	}

	public void REQ_ChannelInfo(int channel)
	{
		JsonData data = new JsonData();
		data.Add("channel_id", channel);
		Send("ChannelInfo", data, (rcode, recv) =>
		{
			if (rcode != 0)
				return;
			channelId = recv.GetInt("channel_id");
			// The users in the channel now: the lobby is brought in line with them.
			OtherPlayerManager.instance.On_ChannelInfo(recv);
		});
	}

	/// <summary>
	/// The lobby's channels: {list:[{name, ch_id, count, max_count}]}.
	/// </summary>
	public void REQ_ChannelList(Action<int, JsonData> onRecv)
	{
		Send("ChannelList", new JsonData(), onRecv);
	}

	/// <summary>
	/// Moves the connection to the service; a Dungeon entry with mapId enters that map's field, and the reply is the
	/// map's data (objects, traps, the players to load).
	/// </summary>
	public void REQ_EnterService(ServiceTypes service, Action<int, JsonData> onRecv, string mapId = null)
	{
		JsonData data = new JsonData();
		data.Add("service", service.ToString());
		if (mapId != null)
			data.Add("map_id", mapId);
		Send("EnterService", data, (rcode, recv) =>
		{
			if (rcode == 0 && !ms_EnteredServices.Contains(service))
				ms_EnteredServices.Add(service);
			if (onRecv != null)
				onRecv(rcode, recv);
		});
	}

	/// <summary>
	/// Moves the connection to the service, with no reply read.
	/// </summary>
	public void EnterService(ServiceTypes service)
	{
		REQ_EnterService(service, null);
	}

	/// <summary>
	/// A chat line; a ChatTypes.Command line is a server command ("!gold").
	/// </summary>
	public void REQ_Chat(string msg, ChatTypes type)
	{
		JsonData data = new JsonData();
		data.Add("type", type.ToString());
		data.Add("msg", msg);
		Send("Chat", data, null);
	}

	/// <summary>
	/// Leaves the dungeon service.
	/// </summary>
	public void REQ_Dungeon_Leave(Action<int, JsonData> onRecv)
	{
		Send("DungeonLeave", new JsonData(), (rcode, recv) =>
		{
			if (rcode == 0)
				ms_EnteredServices.Remove(ServiceTypes.Dungeon);
			if (onRecv != null)
				onRecv(rcode, recv);
		});
	}

	/// <summary>
	/// Places the player in the field it entered; a help battle's duel comes as pushes
	/// (PacketIds.REQ_DUEL_REQUEST, then REQ_DUEL_START).
	/// </summary>
	public void REQ_FieldPlayerSpawn(Vector3 pos, Action<int, JsonData> onRecv = null)
	{
		JsonData at = new JsonData();
		at.Add("x", pos.x);
		at.Add("y", pos.y);
		at.Add("z", pos.z);
		JsonData data = new JsonData();
		data.Add("pos", at);
		Send("FieldPlayerSpawn", data, onRecv);
	}

	/// <summary>
	/// Uses a field object (a lever, a key, a door, ...): the reply goes to TriggerManager.Res_Trigger.
	/// </summary>
	public void REQ_UseObject(int objectId)
	{
		JsonData data = new JsonData();
		data.Add("object_id", objectId);
		Send("UseObject", data, TriggerManager.Res_Trigger);
	}

	/// <summary>
	/// A field message (ZP_…) to the battle, written with BelvoRia; its answer comes as a push of
	/// the PacketIds of its ZSP_ name.
	/// </summary>
	public void SendPacket(PB_ABSTRACT_MSG packet)
	{
		MemoryStream stream = new MemoryStream();
		ms_Model.Serialize(stream, packet);
		JsonData data = new JsonData();
		data.Add("pb", Convert.ToBase64String(stream.ToArray()));
		Send(packet.GetType().Name, data, null);
	}

	/// <summary>
	/// Brings the player's fallen members in the battle back: {members: [{object_id, hp}], account}.
	/// </summary>
	public void REQ_Battle_Revive(Action<int, JsonData> onRecv)
	{
		Send("BattleRevive", new JsonData(), onRecv);
	}

	/// <summary>
	/// Brings the player's fallen members in the field back, for crystals: the reply's account
	/// (its crystals) is the player's.
	/// </summary>
	public void REQ_Revive_All(Action<int, JsonData> onRecv)
	{
		Send("ReviveAll", new JsonData(), (rcode, recv) =>
		{
			if (rcode == 0)
				PlayerHeros.Account.SetData(recv.GetObject("account"), true);
			if (onRecv != null)
				onRecv(rcode, recv);
		});
	}

	/// <summary>
	/// The player leaves the battle it is in; once the server has let it out, the battle's scene
	/// hears of it (BattleManager.RECV_DuelLeave).
	/// </summary>
	public void REQ_Duel_Leave(BattleLeaveTypes leaveType)
	{
		JsonData data = new JsonData();
		data.Add("leave_type", leaveType.ToString());
		Send("DuelLeave", data, BattleManager.RECV_DuelLeave);
	}

	/// <summary>
	/// A fight with the field monster the player reached: its duel comes as a push
	/// (PacketIds.REQ_DUEL_START) after the reply.
	/// </summary>
	public void REQ_FieldBattleStart(int monsterObjectId, Action<int, JsonData> onRecv)
	{
		JsonData data = new JsonData();
		data.Add("monster_object_id", monsterObjectId);
		Send("FieldBattleStart", data, onRecv);
	}

	public void REQ_LeaveParty(Action<int, JsonData> onRecv)
	{
		Send("LeaveParty", new JsonData(), onRecv);
	}

	/// <summary>
	/// Joins the field (helpUsn's, or the player's own with none) on the map: the reply is the
	/// map's data, with the field_server_key and field_id entered.
	/// </summary>
	public void REQ_Accpet_Help(string fieldServerKey, int fieldId, string helpUsn, string mapId, Action<int, JsonData> onRecv)
	{
		JsonData data = new JsonData();
		data.Add("field_server_key", fieldServerKey);
		data.Add("field_id", fieldId);
		data.Add("help_usn", helpUsn);
		data.Add("map_id", mapId);
		Send("AcceptHelp", data, (rcode, recv) =>
		{
			if (rcode == 0)
			{
				EnterFieldServerKey = recv.GetString("field_server_key");
				EnterFieldId = recv.GetInt("field_id");
			}
			if (onRecv != null)
				onRecv(rcode, recv);
		});
	}

	/// <summary>
	/// Forgets the callbacks of the requests still out, for a scene that starts anew; their replies
	/// are dropped when they come.
	/// </summary>
	public static void ResetPacketWaiting()
	{
		if (lobbyClient != null)
			lobbyClient.m_Waiting.Clear();
	}

	void REQ_GlobalTime()
	{
		float sentAt = Time.realtimeSinceStartup;
		Send("GlobalTime", new JsonData(), (rcode, recv) =>
		{
			if (rcode != 0)
				return;
			// Half the round trip is taken as the reply's delay.
			float now = Time.realtimeSinceStartup;
			m_SyncServerTime = recv.GetFloat("time") + (now - sentAt) * 0.5f;
			m_SyncLocalTime = now;
		});
	}

	// onRecv may be null for a request whose reply is not read.
	void Send(string cmd, JsonData data, Action<int, JsonData> onRecv)
	{
		JsonData packet = new JsonData();
		packet.Add("cmd", cmd);
		packet.Add("seq", ++m_Seq);
		packet.Add("data", data);
		try
		{
			Connect();
			byte[] body = Encoding.UTF8.GetBytes(packet.ToString());
			m_Stream.Write(BitConverter.GetBytes(body.Length), 0, 4);
			m_Stream.Write(body, 0, body.Length);
			m_Waiting[m_Seq] = onRecv;
		}
		catch (Exception e)
		{
			A2X.LogError(cmd + " : " + e.Message);
			Disconnect();
			if (onRecv != null)
				onRecv(WebServer.NETWORK_ERROR, null);
		}
	}

	void Connect()
	{
		if (IsConnectSocket)
			return;
		m_Client = new TcpClient();
		m_Closed = false;
		m_Client.Connect(UserAccount.LobbyIP, UserAccount.LobbyPORT);
		m_Stream = m_Client.GetStream();
		NetworkStream stream = m_Stream;
		Task.Run(() => Receiving(stream));
	}

	public void Disconnect()
	{
		if (m_Client != null)
			m_Client.Close();
		m_Client = null;
		m_IsTimeRequested = false;
		ms_EnteredServices.Clear();
	}

	void Receiving(NetworkStream stream)
	{
		try
		{
			byte[] size = new byte[4];
			while (true)
			{
				ReadFully(stream, size);
				byte[] body = new byte[BitConverter.ToInt32(size, 0)];
				ReadFully(stream, body);
				m_Received.Enqueue(JSON.Parse(Encoding.UTF8.GetString(body)));
			}
		}
		catch (Exception)
		{
			// The connection closed: the next request connects again.
			m_Closed = true;
		}
	}

	static void ReadFully(Stream stream, byte[] buffer)
	{
		for (int read = 0; read < buffer.Length; )
		{
			int n = stream.Read(buffer, read, buffer.Length - read);
			if (n <= 0)
				throw new EndOfStreamException();
			read += n;
		}
	}

	void Update()
	{
		if (IsConnectSocket && !m_IsTimeRequested)
		{
			m_IsTimeRequested = true;
			REQ_GlobalTime();
		}

		JsonData packet;
		while (m_Received.TryDequeue(out packet))
		{
			Action<int, JsonData> onRecv;
			int seq = packet.GetInt("seq");
			if (seq == 0)
			{
				OnPush(packet.GetString("cmd"), packet.GetInt("rcode"), packet.GetObject("data"));
			}
			else if (m_Waiting.TryGetValue(seq, out onRecv))
			{
				m_Waiting.Remove(seq);
				if (onRecv != null)
					onRecv(packet.GetInt("rcode"), packet.GetObject("data"));
			}
		}
	}

	// What the server sends unasked (seq 0), handed to the manager it is for, or to the handlers
	// subscribed to the PacketIds of that name.
	static void OnPush(string cmd, int rcode, JsonData data)
	{
		switch (cmd)
		{
			case "EntryLobby":
				OtherPlayerManager.instance.On_EntryLobby(data);
				break;
			case "AddLobbyUser":
				OtherPlayerManager.instance.On_AddLobbyUser(data);
				break;
			case "DelLobbyUser":
				OtherPlayerManager.instance.On_DelOtherPlayer_Lobby(data);
				break;
			case "MoveToTarget":
				OtherPlayerManager.instance.On_MoveToTarget(data.GetString("usn"), Utils.JsonToVector3(data.GetObject("pos")), Utils.JsonToVector3(data.GetObject("tpos")), data.GetFloat("move_time"));
				break;
			case "MoveStop":
				// A stopped player's tpos is the way it faces.
				OtherPlayerManager.instance.On_MoveStop(data.GetString("usn"), Utils.JsonToVector3(data.GetObject("pos")), Utils.JsonToVector3(data.GetObject("tpos")), data.GetFloat("move_time"));
				break;
			case "Chat":
				ChatManager.On_RecvChatMsg(ToChatEvent(data));
				break;
			case "Follow":
				FriendManager.RecvFromGameServerFollow(data.GetString("usn"));
				break;
			case "FollowBack":
				FriendManager.RecvFromGameServerFollowBack(data.GetString("usn"));
				break;
			case "ReplicateTriggerObject":
				// Another player's use of a field object.
				TriggerManager.Res_ReplcateTriggerObject(rcode, data);
				break;
			case "AddFieldUser":
				OtherPlayerManager.instance.AddFieldUser(data);
				break;
			case "FieldPlayerPosition":
				OtherPlayerManager.instance.SetFieldPlayerPosition(data);
				break;
			case "ReloadFieldPlayer":
				OtherPlayerManager.instance.ReloadFieldPlayer(data);
				break;
			case "FieldBattleStart":
				OtherPlayerManager.instance.OtherPlayerBattleStart(data.GetInt("player_object_id"), data.GetInt("monster_object_id"));
				break;
			case "FieldBattleEnd":
				OtherPlayerManager.instance.OtherPlayerBattleEnd(data.GetString("usn"));
				break;
			case "UpdateOtherPlayer":
				OtherPlayerManager.instance.UpdateOtherPlayer(data);
				break;
			case "ChangeViewPlayer":
				OtherPlayerManager.instance.ChangeViewPlayer(data);
				break;
			case "HelpRequest":
				HelpBattleScene.RecvHelpRequest(data);
				break;
			default:
				PacketIds id;
				if (Enum.TryParse(cmd, out id))
					Dispatch(id, new A2XClientMessage { Data = data, ReturnCode = rcode, Packet = ReadPacket(cmd, data) });
				else
					A2X.LogWarning("Unhandled push : " + cmd);
				break;
		}
	}

	static void Dispatch(PacketIds id, A2XClientMessage msg)
	{
		List<Action<A2XClientMessage>> handlers;
		if (!ms_Handlers.TryGetValue(id, out handlers) || handlers.Count == 0)
		{
			A2X.LogWarning("No handler for push : " + id);
			return;
		}
		// A handler may unsubscribe itself and others; those it removes are not called.
		foreach (Action<A2XClientMessage> handler in handlers.ToArray())
		{
			if (handlers.Contains(handler))
				handler(msg);
		}
	}

	// A field message's push carries it in "pb", written with BelvoRia; other pushes have none.
	static PB_ABSTRACT_MSG ReadPacket(string cmd, JsonData data)
	{
		if (data == null || !data.ContainsKey("pb"))
			return null;
		Type type = typeof(PB_ABSTRACT_MSG).Assembly.GetType("Dalsanex.Net.Protobuf." + cmd);
		MemoryStream stream = new MemoryStream(Convert.FromBase64String(data.GetString("pb")));
		return (PB_ABSTRACT_MSG)ms_Model.Deserialize(stream, null, type);
	}

	// {type (a ChatTypes name), usn, name, char_id, char_type, gender, msg}.
	static ZSP_CHAT_EVENT ToChatEvent(JsonData data)
	{
		ZSP_CHAT_EVENT chat = new ZSP_CHAT_EVENT();
		chat.Type = (byte)(ChatTypes)Enum.Parse(typeof(ChatTypes), data.GetString("type"));
		chat.SourceUSN = data.GetString("usn");
		chat.SourceName = data.GetString("name");
		chat.CharId = data.GetString("char_id");
		chat.CharType = (byte)data.GetInt("char_type");
		chat.CharGender = (byte)data.GetInt("gender");
		chat.Message = data.GetString("msg");
		return chat;
	}

	void OnDestroy()
	{
		Disconnect();
	}
}
