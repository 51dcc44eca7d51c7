using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Dalsanex.Net.Constants;
using fastJSON;
using UnityEngine;

/// <summary>
/// Client of the game's lobby socket, at the host and port the server gave at sign-in. A frame is a
/// 4-byte little-endian length and that many bytes of JSON: {cmd, seq, data} out, {cmd, seq, rcode,
/// data} back. Replies are handled on the main thread in Update.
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
			if (rcode == 0)
				channelId = recv.GetInt("channel_id");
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
			if (m_Waiting.TryGetValue(seq, out onRecv))
			{
				m_Waiting.Remove(seq);
				onRecv(packet.GetInt("rcode"), packet.GetObject("data"));
			}
		}
	}

	void OnDestroy()
	{
		Disconnect();
	}
}
