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

	TcpClient m_Client;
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
		get { return m_Client != null && m_Client.Connected; }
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

	public void REQ_EnterService(ServiceTypes service, Action<int, JsonData> onRecv)
	{
		JsonData data = new JsonData();
		data.Add("service", service.ToString());
		Send("EnterService", data, (rcode, recv) =>
		{
			if (rcode == 0 && !ms_EnteredServices.Contains(service))
				ms_EnteredServices.Add(service);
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
			onRecv(WebServer.NETWORK_ERROR, null);
		}
	}

	void Connect()
	{
		if (IsConnectSocket)
			return;
		m_Client = new TcpClient();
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
			// The connection closed.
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
				OnPush(packet.GetString("cmd"), packet.GetObject("data"));
			}
			else if (m_Waiting.TryGetValue(seq, out onRecv))
			{
				m_Waiting.Remove(seq);
				onRecv(packet.GetInt("rcode"), packet.GetObject("data"));
			}
		}
	}

	// What the server sends unasked (seq 0), handed to the manager it is for.
	static void OnPush(string cmd, JsonData data)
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
			default:
				A2X.LogWarning("Unhandled push : " + cmd);
				break;
		}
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
