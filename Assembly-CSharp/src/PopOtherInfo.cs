using fastJSON;
using UnityEngine;

/// <summary>
/// Another player's profile: name, rank, whether the player follows them, and their party. Pop asks
/// the server for the player's summary, builds their hero and allies (OtherPlayerInfo) and lists the
/// party (OtherPlayer_HeroList); the member picked there is shown. One is open at a time.
/// </summary>
public class PopOtherInfo : A2X_PopupBase
{
	public UILabel m_lblName;
	public UILabel m_lblRank;
	public GameObject m_goFollow;
	public UILabel m_lblParty;
	public UILabel m_lblCharName;
	public UILabel m_lblCharLevel;
	public OtherPlayer_HeroList m_HeroList;
	public UIButton m_btnClose;

	static PopOtherInfo ms_Instance = null;

	OtherPlayerInfo m_OtherPlayer;

	/// <summary>
	/// isPartyRoom puts the popup over the party room's screen, otherwise over the UI root.
	/// </summary>
	public static void Pop(string usn, bool isPartyRoom)
	{
		Pop(usn, isPartyRoom, null);
	}

	/// <summary>
	/// parent, when given, is the popup this one opens over (the friends popup).
	/// </summary>
	public static void Pop(string usn, bool isPartyRoom, A2X_UI_Base parent)
	{
		if (ms_Instance == null)
			ms_Instance = AddUI<PopOtherInfo>("Prefabs/In_Asset/NGUI/Lobby/PopOtherInfo");

		GameObject under = parent != null ? parent.gameObject : isPartyRoom ? PartyRoomPanel.Instance.gameObject : NGUIScene.guiRoot;
		UI_Utill.SetPanelDepthUp(under, ms_Instance.gameObject, 1);

		ms_Instance.RequestInfo(usn);
	}

	void Awake()
	{
		EventDelegate.Add(m_btnClose.onClick, OnClosePopup);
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

			ClearOtherPlayer();
			OtherPlayerInfo other = new OtherPlayerInfo();
			m_OtherPlayer = other;
			other.Create(player, (hero) =>
			{
				if (this == null || m_OtherPlayer != other)
				{
					other.Clear();
					return;
				}
				m_lblParty.text = other.m_partyGroup.Name;
				m_HeroList.SetData(other);
			});
		});
	}

	/// <summary>
	/// Shows the party member picked in the list.
	/// </summary>
	public void SetData(CAlly actor)
	{
		actor.SetActive(true);
		m_lblCharName.text = actor.Status.NAME;
		m_lblCharLevel.text = actor.Status.LV.ToString();
	}

	void ClearOtherPlayer()
	{
		if (m_OtherPlayer != null)
			m_OtherPlayer.Clear();
		m_OtherPlayer = null;
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		ClearOtherPlayer();
		if (ms_Instance == this)
			ms_Instance = null;
	}
}
