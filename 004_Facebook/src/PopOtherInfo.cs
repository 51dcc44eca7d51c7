using fastJSON;
using UnityEngine;

/// <summary>
/// Another player's profile: name, rank and whether the player follows them. Pop asks the server
/// for the player's summary and fills the popup when it comes; one is open at a time.
/// </summary>
public class PopOtherInfo : A2X_PopupBase
{
	public UILabel m_lblName;
	public UILabel m_lblRank;
	public GameObject m_goFollow;

	static PopOtherInfo ms_Instance = null;

	/// <summary>
	/// isPartyRoom puts the popup over the party room's screen, otherwise over the UI root.
	/// </summary>
	public static void Pop(string usn, bool isPartyRoom)
	{
		if (ms_Instance == null)
			ms_Instance = AddUI<PopOtherInfo>("Prefabs/In_Asset/NGUI/Lobby/PopOtherInfo");

		GameObject under = isPartyRoom ? PartyRoomPanel.Instance.gameObject : NGUIScene.guiRoot;
		UI_Utill.SetPanelDepthUp(under, ms_Instance.gameObject, 1);

		ms_Instance.RequestInfo(usn);
	}

	void RequestInfo(string usn)
	{
		ClientNet.webServer.REQ_CharacterInfo("Summary", usn, true, true, (rcode, data) =>
		{
			// Closed while the request was out.
			if (this == null)
				return;

			if (rcode != 0 || data.Count == 0)
			{
				Destroy(gameObject);
				return;
			}

			JsonData player = data[0] as JsonData;
			JsonData account = player.GetObject("account");
			m_lblName.text = account.GetString("nick_name");
			m_lblRank.text = "User Rank " + account.GetInt("level");

			JsonData friend = player.GetObject("friend");
			m_goFollow.SetActive(friend != null && friend.GetBool("is_follow"));
		});
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		if (ms_Instance == this)
			ms_Instance = null;
	}
}
