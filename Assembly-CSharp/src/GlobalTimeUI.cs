using UnityEngine;

/// <summary>
/// Debug readout of the server's clock (seconds), which the field's timed objects run on.
/// </summary>
public class GlobalTimeUI : MonoBehaviour
{
	public UILabel m_lblTime;

	void Update()
	{
		if (WebSocket.lobbyClient == null)
			return;
		m_lblTime.text = WebSocket.lobbyClient.GlobalTime.ToString("F1");
	}
}
