/*
 * Exposes its live instance through the static Instance, which OnDestroy clears again. Each Recv_
 * method sends one request through ClientNet.webSocket and then destroys this component, so
 * ClientNet.InitNet must already have created the socket.
 */
using UnityEngine;
using Dalsanex.Net.Constants;

public class NetIdleProcess : MonoBehaviour
{
	private bool bUpdate = true;
	private float m_StartTime;
	private static float m_AwakeTime = 0;

	public static NetIdleProcess Instance = null;
	void Awake()
	{
		Instance = this;
		m_StartTime = Time.time;
	}	

	void OnDestroy()
	{
		Instance = null;
	}
	void Update()
	{
		if (bUpdate == true)
		{
			// m_AwakeTime is 0 here, so the first Update clears bUpdate.
			if (Time.time - m_StartTime >= m_AwakeTime)
			{
				bUpdate = false;
			}
		}
	}
	public void Recv_Awake()
	{
		ClientNet.webSocket.REQ_ChannelInfo(WebSocket.channelId);
		Destroy(this);
	}

	private bool isPartyLeave = false;
	public void Recv_Reconnect()
	{
		if (WebSocket.IsEnteredService(ServiceTypes.LOBBY))
		{
			ClientNet.webSocket.REQ_EnterService(ServiceTypes.LOBBY, null);
		}

		Destroy(this);
	}

}
