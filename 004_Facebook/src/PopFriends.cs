using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The friends popup: the players the account follows and the players who follow it, as
/// FriendManager keeps them. While it is open, FriendManager raises no badge for a friend who
/// follows back.
/// </summary>
public class PopFriends : A2X_PopupBase
{
	// The server's list order, as the character menu asks for it.
	const int SORT = 1;

	public UILabel m_lblFollow;
	public UILabel m_lblFollower;
	public UIButton m_btnClose;

	public static PopFriends pop(MonoBehaviour under)
	{
		PopFriends ui = AddUI<PopFriends>("Prefabs/In_Asset/NGUI/Lobby/PopFriends", true);
		UI_Utill.SetPanelDepthUp(under != null ? under.gameObject : NGUIScene.guiRoot, ui.gameObject, 1, true);
		ui.RequestLists();
		return ui;
	}

	void Awake()
	{
		EventDelegate.Add(m_btnClose.onClick, OnClosePopup);
	}

	void RequestLists()
	{
		// The lists exist once FriendManager is initialised.
		if (!FriendManager.m_FriendList.ContainsKey(FriendListType.Follow))
			FriendManager.instance.Init();

		ShowList(m_lblFollow, FriendListType.Follow);
		ShowList(m_lblFollower, FriendListType.Follower);

		FriendManager.RequestFollowList(SORT, true, () =>
		{
			if (this != null)
				ShowList(m_lblFollow, FriendListType.Follow);
		});
		FriendManager.RequestFollowerList(true, SORT, (isAllRecv) =>
		{
			if (this != null)
				ShowList(m_lblFollower, FriendListType.Follower);
		});
	}

	// A line per player: "name Lv.level".
	static void ShowList(UILabel label, FriendListType type)
	{
		List<string> lines = new List<string>();
		foreach (FriendCharInfo info in FriendManager.GetList(type))
			lines.Add(info.account.nick_name + " Lv." + info.account.level);
		label.text = string.Join("\n", lines);
	}
}
