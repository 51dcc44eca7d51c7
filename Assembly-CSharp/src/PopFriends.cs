using UnityEngine;

/// <summary>
/// The friends popup: tabs for the players the account follows, its followers, recommended
/// players and helpers, and a search by name, each shown in its FriendList. A row's follow mark
/// follows or unfollows that player. While it is open, FriendManager raises no badge for a friend
/// who follows back.
/// </summary>
public class PopFriends : A2X_PopupBase
{
	// The server's list order, as the character menu asks for it.
	const int SORT = 1;

	public FriendList m_FriendList;
	public UIToggle m_togFollow;
	public UIToggle m_togFollower;
	public UIToggle m_togRecommend;
	public UIToggle m_togHelper;
	public UIInput m_inputSearch;
	public UIButton m_btnClose;

	FriendListType m_CurType = FriendListType.Follow;

	public static PopFriends pop(MonoBehaviour under)
	{
		PopFriends ui = AddUI<PopFriends>("Prefabs/In_Asset/NGUI/Lobby/PopFriends", true);
		UI_Utill.SetPanelDepthUp(under != null ? under.gameObject : NGUIScene.guiRoot, ui.gameObject, 1, true);
		// The followed players' tab starts on, which asks for its list.
		return ui;
	}

	void Awake()
	{
		EventDelegate.Add(m_btnClose.onClick, OnClosePopup);
	}

	// The tabs, one toggle group: the tab turned on asks for its list.
	public void OnToggleFollow()
	{
		if (UIToggle.current.value)
			ShowTab(FriendListType.Follow);
	}

	public void OnToggleFollower()
	{
		if (UIToggle.current.value)
			ShowTab(FriendListType.Follower);
	}

	public void OnToggleRecommend()
	{
		if (UIToggle.current.value)
			ShowTab(FriendListType.Recommand);
	}

	public void OnToggleHelper()
	{
		if (UIToggle.current.value)
			ShowTab(FriendListType.Helper_Normal);
	}

	public void OnClickSearch()
	{
		string name = m_inputSearch.value.Trim();
		if (name.Length == 0)
			return;
		m_CurType = FriendListType.Search;
		FriendManager.UserSearching(name, () => ShowList(FriendListType.Search, false));
	}

	/// <summary>
	/// The next page of followers, for the follower list's "more" row.
	/// </summary>
	public void GetFollowers()
	{
		FriendManager.RequestFollowerList(false, SORT, (isAllRecv) => ShowList(FriendListType.Follower, isAllRecv));
	}

	// A row's follow mark on a player not followed.
	public void OnClickFollow()
	{
		FriendSimpleInfo row = UI_Utill.GetComponentToParent<FriendSimpleInfo>(UIButton.current.gameObject);
		FriendManager.Follow(row.GetFriendInfo.account.usn, OnFollowChanged);
	}

	// A row's follow mark on a player followed.
	public void OnClickUnfollow()
	{
		FriendSimpleInfo row = UI_Utill.GetComponentToParent<FriendSimpleInfo>(UIButton.current.gameObject);
		FriendManager.Unfollow(row.GetFriendInfo.account.usn, OnFollowChanged);
	}

	// The follow list is asked afresh; the follower and helper tabs too, as their marks come from
	// the server (FriendManager marks the recommended and found players itself).
	void OnFollowChanged()
	{
		FriendManager.RequestFollowList(SORT, false, () =>
		{
			if (m_CurType == FriendListType.Follower || m_CurType == FriendListType.Helper_Normal)
				ShowTab(m_CurType);
			else
				ShowList(m_CurType, false);
		});
	}

	void ShowTab(FriendListType type)
	{
		m_CurType = type;
		// The lists exist once FriendManager is initialised.
		if (!FriendManager.m_FriendList.ContainsKey(FriendListType.Follow))
			FriendManager.instance.Init();

		switch (type)
		{
			case FriendListType.Follow:
				FriendManager.RequestFollowList(SORT, false, () => ShowList(type, false));
				break;
			case FriendListType.Follower:
				FriendManager.RequestFollowerList(true, SORT, (isAllRecv) => ShowList(type, isAllRecv));
				break;
			case FriendListType.Recommand:
				FriendManager.RequestFriendRecommendList(true, () => ShowList(type, false));
				break;
			default:
				FriendManager.RequestHelpersList(HelperTypes.Normal.ToString(), () => ShowList(type, false));
				break;
		}
	}

	// Shows the list when it is still the tab shown (a reply may come after the tab changed).
	void ShowList(FriendListType type, bool isAllRecv)
	{
		if (this == null || type != m_CurType)
			return;
		m_FriendList.SetData(type, isAllRecv);
		m_FriendList.m_SearchEmptyObj.SetActive(type == FriendListType.Search && m_FriendList.friendList.Count == 0);
	}
}
