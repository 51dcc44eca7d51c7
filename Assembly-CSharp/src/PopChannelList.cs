using fastJSON;
using UnityEngine;

/// <summary>
/// The lobby's channels, each with how full it is; a tap on one moves the player there.
/// </summary>
public class PopChannelList : A2X_PopupBase
{
	// One channel as the server lists it.
	public class ChannelInfo
	{
		public string name;
		public int ch_id;
		public int count;
		public int max_count;
	}

	public UIGrid m_grid;
	public GameObject m_slotTemplate;
	public UIButton m_btnClose;

	ChannelSlot m_Selected;

	public static PopChannelList Pop()
	{
		PopChannelList ui = AddUI<PopChannelList>("Prefabs/In_Asset/NGUI/Lobby/PopChannelList", true);
		UI_Utill.SetPanelDepthUp(NGUIScene.guiRoot, ui.gameObject, 1, true);
		ui.RequestList();
		return ui;
	}

	void Awake()
	{
		m_slotTemplate.SetActive(false);
		EventDelegate.Add(m_btnClose.onClick, OnClosePopup);
	}

	void RequestList()
	{
		ClientNet.webSocket.REQ_ChannelList((rcode, data) =>
		{
			// Closed while the request was out.
			if (this == null || rcode != 0)
				return;

			UI_Utill.DestroyAllChild(m_grid.gameObject);
			JsonData list = data.GetArray("list");
			for (int i = 0; i < list.Count; ++i)
			{
				ChannelInfo info = new ChannelInfo();
				((JsonData)list[i]).FillObject(info);

				GameObject go = NGUITools.AddChild(m_grid.gameObject, m_slotTemplate);
				go.SetActive(true);
				go.name = info.ch_id.ToString();
				ChannelSlot slot = go.GetComponent<ChannelSlot>();
				slot.setData(info);
				// The channel the player is in.
				slot.setSelect(info.ch_id == WebSocket.channelId);
			}
			m_grid.Reposition();
		});
	}

	public void SetSelected(ChannelSlot slot)
	{
		m_Selected = slot;
	}

	/// <summary>
	/// Moves to the selected channel (its players replace the lobby's) and closes; the channel the
	/// player is in only closes.
	/// </summary>
	public void ChangeChannel()
	{
		if (m_Selected._info.ch_id != WebSocket.channelId)
			ClientNet.webSocket.REQ_ChannelInfo(m_Selected._info.ch_id);
		OnClosePopup();
	}
}
