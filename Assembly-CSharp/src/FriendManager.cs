/*
 * Holds the client's friend lists as static lists, one per list type, and fills them from web
 * server responses. Each request method builds one FriendCharInfo per returned player by setting
 * PlayerData, which parses the account, last login, friend flags and a hero without a model, and
 * then adds it through AddFriend. Init must run before any lookup or request, since the lists are
 * indexed directly. Follow, unfollow and game-server notifications update flags on entries already
 * held and keep the USN lists used to refresh red-dot markers.
 */
using System.Collections.Generic;

using UnityEngine;

using Dalsanex.Net.Protobuf;
using fastJSON;

using Dalsanex.Net;

using Dalsanex.Net.Constants;

/// <summary>
/// Relationship flags and counters for one player, filled from the friend object in that player's
/// data; all stay zero or false when that object is absent.
/// </summary>
public class FriendInfo
{
	public int reuse_left_time = 0;
	public int helped_count = 0;

	public bool is_follow = false;
	public bool is_follower = false;
}

/// <summary>
/// One player entry in a friend list; account, last_login, friend and Actor are rebuilt each time
/// PlayerData is set.
/// </summary>
public class FriendCharInfo
{
	private JsonData _PlayerData;
	public AccountInfo account;

	public int last_login = 0;

	public FriendInfo friend;

	public bool isNew = false;

	public JsonData PlayerData
	{
		get
		{ 
			return _PlayerData;
		}
		set
		{
			_PlayerData = value;

			account = new AccountInfo();
			// The account object is read without a check, unlike last_login and friend, which are
			// checked first.
			JsonData jsonAccount = _PlayerData.GetObject("account");
			account.SetData(jsonAccount, false);

			if (_PlayerData.ContainsKey("last_login"))
			{
				last_login = _PlayerData.GetInt("last_login");
			}
			else
			{
				// A missing last_login is only logged, and the field keeps its previous value,
				// which is 0 for a new entry.
				A2X.LogError("_PlayerData.ContainsKey(last_login) = false");
			}

			// A fresh FriendInfo replaces any earlier one, so flags set by Follow or the
			// follow-back handler are reset if PlayerData is set again.
			friend = new FriendInfo();
			if (_PlayerData.ContainsKey("friend"))
			{
				JsonData jsonfriend = _PlayerData.GetObject("friend");
				jsonfriend.FillObject(friend);
			}

            // isFollow and isFollower match against this Actor through its Status.USN.
            Actor = ActorManager.CreateNoModelHero(_PlayerData);
		}
	}

    public CHeroNoModel Actor;
}

public class FriendManager : MonoSingleton<FriendManager> 
{
	/// <summary>
	/// Parent object for the friends' heroes; kept across scene loads, and destroyed and rebuilt by
	/// each Init.
	/// </summary>
	public static GameObject FriendsRoot;

	/// <summary>
	/// Must run before any lookup, since the lists are indexed directly. Each lobby entry runs it
	/// again: the lists and the friends' heroes start afresh.
	/// </summary>
	public void Init()
	{
		if (FriendsRoot != null)
			Destroy(FriendsRoot);
		FriendsRoot = new GameObject("FriendsRoot");
		DontDestroyOnLoad(FriendsRoot);

		m_FriendList.Clear();
		// Clear comes first because Dictionary.Add throws on a key that is already present.
		m_FriendList.Add(FriendListType.Follow, new List<FriendCharInfo>());
		m_FriendList.Add(FriendListType.Follower, new List<FriendCharInfo>());
		m_FriendList.Add(FriendListType.Helper_Party, new List<FriendCharInfo>());
		m_FriendList.Add(FriendListType.Helper_Normal, new List<FriendCharInfo>());
		m_FriendList.Add(FriendListType.Recommand, new List<FriendCharInfo>());

        m_FriendList.Add(FriendListType.Search, new List<FriendCharInfo>());
	}

    /// <summary>
    /// USNs recorded by the game-server follow and follow-back notifications until RemoveNewUser
    /// drops them; each change refreshes the red-dot markers.
    /// </summary>
    public static List<string> NewFollowerUSN = new List<string>();
    public static List<string> NewFriendUSN = new List<string>();

	public static System.Action<List<FriendCharInfo>, FriendListType> On_FriendCharInfoInsertUI = null;

    /// <summary>
    /// Holds one list per FriendListType once Init has run; GetList and the lookups throw
    /// KeyNotFoundException for a type that Init has not added.
    /// </summary>
    public static Dictionary<FriendListType, List<FriendCharInfo>> m_FriendList = new Dictionary<FriendListType, List<FriendCharInfo>>();

	public static List<FriendCharInfo> GetList(FriendListType type)
	{
		return m_FriendList[type];
	}

    public static bool isFollow(CHero actor)
    {
        return isFollow(actor.Status.USN);
    }

    /// <summary>
    /// Matches on the hero's Status.USN, so the result only reflects the Follow list as it was last
    /// loaded.
    /// </summary>
    public static bool isFollow(string usn)
    {
        FriendCharInfo res = m_FriendList[FriendListType.Follow].Find(character => character.Actor.Status.USN == usn);
        if (res == null)
            return false;
        else
            return true;
    }
    public static bool isFollower(CHero actor)
    {
        return isFollower(actor.Status.USN);
    }

    public static bool isFollower(string usn)
    {
        FriendCharInfo res = m_FriendList[FriendListType.Follower].Find(character => character.Actor.Status.USN == usn);
        if (res == null)
            return false;
        else
            return true;
    }

    /// <summary>
    /// An entry whose account.usn is already in the list is not added a second time, and the list
    /// keeps the first entry.
    /// </summary>
    public static void AddFriend(FriendListType type, FriendCharInfo info)
    {
        var charInfo = m_FriendList[type].Find(d => d.account.usn == info.account.usn);
        if (charInfo != null)
        {
            charInfo = info;
        }
        else
        {
            m_FriendList[type].Add(info);
        }
    }

	//팔로우된 유저 조회(해당 유저를 팔로우한 유저필요시 FollowerList)
	public static void RequestFollowList(int sort, bool checkCache = true, System.Action onRecv = null, bool isShowPrgs = true)
	{
		// With a non-empty cached Follow list and checkCache set, onRecv runs at once and no
		// request is sent; an empty list always triggers a request.
		if (m_FriendList[FriendListType.Follow].Count > 0 && checkCache)
		{
			if (onRecv != null)
                onRecv();

			return;
		}

		ClientNet.webServer.REQ_FollowingList(sort, (rcode, data) => 
		{
			// On an error code the list is left as it was and onRecv is not called.
			if (rcode != (int)WEB_RESPONSE_CODE.OK)
				return;

			JsonData Players = data["plrs"] as JsonData;

			// The whole Follow list is replaced by the response.
			GetList(FriendListType.Follow).Clear();

			for (int ii = 0; ii < Players.Count; ++ii)
			{
				JsonData player = Players[ii] as JsonData;
				FriendCharInfo info = new FriendCharInfo();
				info.PlayerData = player;
			    AddFriend(FriendListType.Follow, info);
			}

			if (onRecv != null)
                onRecv();

		}, isShowPrgs);

	}

	//해당 유저를 팔로우한 유저(나를 팔로우한 유저)
	static private int m_nFollowerOffset = 0;
	/// <summary>
	/// Total number of followers the server last reported; it stays -1 until the first page
	/// arrives.
	/// </summary>
	static private int m_nLastTotal = -1;

	public static void RequestFollowerList(bool isStart, int sort, System.Action<bool> onRecv = null, bool isShowPrgs = true)
	{
		if (isStart)
		{
			m_nFollowerOffset = 0;
			GetList(FriendListType.Follower).Clear();
		}

		// Asks for 10 players starting at the stored offset; the fourth argument is true only when
		// a callback was given.
		ClientNet.webServer.REQ_FollowerList(m_nFollowerOffset, 10, sort, onRecv != null,(rcode, data) => 
		{
			if (rcode != (int)WEB_RESPONSE_CODE.OK)
				return;

			JsonData Players = data["plrs"] as JsonData;
			// Each page adds to the list (isStart cleared it). Example: total 25 reports false
			// after 10 or 20 received, and true once all 25 are in.

			for (int ii = 0; ii < Players.Count; ++ii)
			{
				JsonData player = Players[ii] as JsonData;
				FriendCharInfo info = new FriendCharInfo();
				info.PlayerData = player;
			    AddFriend(FriendListType.Follower, info);
			}

			// The next offset and the total come from the server, not from counting the page.
			m_nFollowerOffset = data.GetInt("offset");
			m_nLastTotal = data.GetInt("total");

			if (onRecv != null)
			{
				if (m_nLastTotal == GetList(FriendListType.Follower).Count)
				{
					onRecv(true);
				}
				else
				{
					onRecv(false);
				}
			}
            
		});
	}

	/// <summary>
	/// Current and last recommendation page, counted from 1; nMaxCurPage comes from the last
	/// response.
	/// </summary>
	static int nCurPage = 1;
    static int nMaxCurPage = 1;

    //추천 유저 리스트(팔로우 안 된 상태)
    public static void RequestFriendRecommendList(bool start, System.Action onRecv = null)
    {
		// A non-start call advances the page and wraps to 1 once it passes nMaxCurPage. With
		// pages 3: page 2 goes to 3, and page 3 wraps to 1.
		if(start)
		{
			nCurPage = 1;
		}
		else
		{
			nCurPage++;

			if(nCurPage > nMaxCurPage)
			{
				nCurPage = 1;
			}
		}

        int limit = 10;
        // True only when the server reported fewer than one page: with 0 pages, a start call sets
        // the page to 1, which is above 0, so no request is sent.
        if (nCurPage > nMaxCurPage)
            return;

        if (nCurPage == 1)
        {
            // Page 1 starts the list afresh; later pages append to it.
            m_FriendList[FriendListType.Recommand].Clear();
        }

        ClientNet.webServer.REQ_FriendsRecommendList(nCurPage, limit, (rcode, data) =>
        {
            if (rcode == (int)WEB_RESPONSE_CODE.OK)
            {
                nCurPage++;
                
                JsonData Players = data["plrs"] as JsonData;
                for (int ii = 0; ii < Players.Count; ++ii)
                {
                    JsonData player = Players[ii] as JsonData;
                    FriendCharInfo info = new FriendCharInfo();
                    info.PlayerData = player;
					AddFriend(FriendListType.Recommand, info);
                }

                // After the response, the page counter takes the page the server reports and
                // nMaxCurPage takes its page count.
                nCurPage = data.GetInt("page");
                nMaxCurPage = data.GetInt("pages");
                if (onRecv != null)
                    onRecv();
            }
        });
    }

    //도와주는 분들의 리스트
    public static void RequestHelpersList(string helperType, System.Action onRecv = null)
	{
        // Any helper type other than the name of HelperTypes.Normal fills the Helper_Party list.
        FriendListType lType = FriendListType.Helper_Party;

        if(helperType == HelperTypes.Normal.ToString())
        {
            lType = FriendListType.Helper_Normal;
        }

        // Cleared before the request, so the list stays empty if the response fails.
        GetList(lType).Clear();

        ClientNet.webServer.REQ_HelperList(helperType, (rcode, data) =>
		{
			if (rcode != (int)WEB_RESPONSE_CODE.OK)
				return;

			JsonData Players = data["plrs"] as JsonData;
			for (int ii = 0; ii < Players.Count; ++ii)
			{
				JsonData player = Players[ii] as JsonData;
				FriendCharInfo info = new FriendCharInfo();
				info.PlayerData = player;
                AddFriend(lType, info);
			}

            if (onRecv != null)
                onRecv();
		});
	}

    //검색
    public static void UserSearching(string name, System.Action onRecv = null)
	{
        GetList(FriendListType.Search).Clear();

        ClientNet.webServer.REQ_CharacterSearch(name, (rcode, data) =>
        {
            if (rcode != (int)WEB_RESPONSE_CODE.OK)
                return;

            // The search response is itself the player array, not an object holding plrs.
            for (int ii = 0; ii < data.Count; ++ii)
            {
                JsonData player = data[ii] as JsonData;
                FriendCharInfo info = new FriendCharInfo();
                info.PlayerData = player;
				AddFriend(FriendListType.Search, info);
            }

            if (onRecv != null)
                onRecv();
        });
	}

	//함수명 : Follow
	//함수 설명 : 해당 usn과 팔로우.
	//매개변수 : usn                해당 usn과 팔로우
	public static void Follow(string usn, System.Action onRecv = null)
	{
        // On success, only the Recommand and Search entries for usn get is_follow set, and the
        // Follow list stays as it was loaded. A failed response skips onRecv.
        ClientNet.webServer.REQ_FriendFollow(usn, (rcode, data) =>
		{
			if (rcode != (int)WEB_RESPONSE_CODE.OK)
				return;

			//팔로우되었으므로, 리스트에 반영해 줌
			//Recommand
			FriendCharInfo friendCharInfo = GetList(FriendListType.Recommand).Find(a => a.account.usn == usn);
                if (friendCharInfo != null)
                    friendCharInfo.friend.is_follow = true;

			//Search
			friendCharInfo = GetList(FriendListType.Search).Find(a => a.account.usn == usn);
            if (friendCharInfo != null)
                friendCharInfo.friend.is_follow = true;

			if (onRecv != null)
                onRecv();
		}, true);
	}

	//함수명 : Unfollow
	//함수 설명 : 해당 usn과 팔로우 해제
	//매개변수 : usn          팔로우 해제할 usn
	public static void Unfollow(string usn, System.Action onRecv = null)
    {
        // On success, clears is_follow on the Recommand entry only.
        ClientNet.webServer.REQ_FriendUnfollow(usn, (rcode, data) =>
		{
			if (rcode != (int)WEB_RESPONSE_CODE.OK)
			{
				return;
			}

			//팔로우해제되었으므로, 리스트에 반영해 줌
			FriendCharInfo friendCharInfo2 = GetList(FriendListType.Recommand).Find(a => a.account.usn == usn);
            if (friendCharInfo2 != null)
                friendCharInfo2.friend.is_follow = false;

			//Search 팔로우 해제시, Search 새로 갱신해주지 않음
            if (onRecv != null)
                onRecv();
		});
	}

	/// <summary>
	/// Adds the USN to NewFollowerUSN only once, then refreshes the red dots.
	/// </summary>
	public static void RecvFromGameServerFollow(string freindUsn)
	{
        if (!NewFollowerUSN.Contains(freindUsn))
        {
            NewFollowerUSN.Add(freindUsn);
        }

        RedDotMgr.UpdateAllList();
	}

    /// <summary>
    /// Removes the USN from both lists of new users wherever it is present.
    /// </summary>
    public static void RemoveNewUser(string freindUsn)
    {
        if (NewFollowerUSN.Contains(freindUsn))
        {
            NewFollowerUSN.Remove(freindUsn);
        }

        if (NewFriendUSN.Contains(freindUsn))
        {
            NewFriendUSN.Remove(freindUsn);
        }

        RedDotMgr.UpdateAllList();
    }

    //남이 상대를 팔로우 했을때는, 맞팔로우해버림
    //맞팔로우 했을때는, 남이 나를 팔로우했기 때문
    public static void RecvFromGameServerFollowBack(string freindUsn)
	{
		// The USN is recorded as a new friend only while the friends popup is closed; the list
		// flags below are updated either way.
		if(UI_Utill.GetA2XComponent<PopFriends>() == null)
		{
            if (!NewFriendUSN.Contains(freindUsn))
            {
                NewFriendUSN.Add(freindUsn);
            }

            RedDotMgr.UpdateAllList();
		}

		// Makes the player mutual in both lists. An entry found in only one list is added to the
		// other as the same object and flagged, so both lists share it. Entries found in both
		// lists are each flagged, and if the player is in neither list, nothing changes.
		var findInFollower = m_FriendList[FriendListType.Follower].Find(a => a.account.usn == freindUsn);
		var findInFollower2 = m_FriendList[FriendListType.Follow].Find(a => a.account.usn == freindUsn);
        if (findInFollower2 != null)
        {
            findInFollower2.isNew = true;
            findInFollower2.friend.is_follow = true;
            findInFollower2.friend.is_follower = true;
        }
		else if (findInFollower != null)
		{
			AddFriend(FriendListType.Follow, findInFollower);
		}

        if (findInFollower != null)
        {
            findInFollower.isNew = true;
            findInFollower.friend.is_follow = true;
            findInFollower.friend.is_follower = true;
        }
        else if (findInFollower2 != null)
        {
			AddFriend(FriendListType.Follower, findInFollower2);
		}
	}
}
