using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using fastJSON;
using UnityEngine;

/// <summary>
/// Client of the game's web server. Each REQ_ posts its arguments, with the signed-in account, as
/// JSON to BaseURL/name, and calls back with the reply's rcode and data on the main thread.
/// </summary>
public class WebServer : MonoBehaviour
{
	/// <summary>
	/// The rcode of a request that got no answer from the server.
	/// </summary>
	public const int NETWORK_ERROR = -1;

	public string BaseURL { get; set; }

	// Requests out that keep the wait indicator up.
	int m_PrgsCount = 0;

	public void REQ_FreeFieldList(Action<int, JsonData> onRecv)
	{
		Request("FreeFieldList", new JsonData(), onRecv);
	}

	/// <summary>
	/// Saves the account's option settings on the server.
	/// </summary>
	public void REQ_OptionUpdate(Action<int, JsonData> onRecv)
	{
		JsonData args = new JsonData();
		args.Add("option", PlayerHeros.Account.option);
		Request("OptionUpdate", args, onRecv);
	}

	/// <summary>
	/// Achievement progress; a background request shows no wait indicator.
	/// </summary>
	public void REQ_AchievementList(bool isBackGround, Action<int, JsonData> onRecv)
	{
		Request("AchievementList", new JsonData(), onRecv, !isBackGround);
	}

	/// <summary>
	/// Claims the reward of the achievement's next step.
	/// </summary>
	public void REQ_AchievementReward(string id, Action<int, JsonData> onRecv)
	{
		JsonData args = new JsonData();
		args.Add("achievement_id", id);
		Request("AchievementReward", args, onRecv);
	}

	/// <summary>
	/// The players this account follows: {plrs}.
	/// </summary>
	public void REQ_FollowingList(int sort, Action<int, JsonData> onRecv, bool isShowPrgs)
	{
		JsonData args = new JsonData();
		args.Add("sort", sort);
		Request("FollowingList", args, onRecv, isShowPrgs);
	}

	/// <summary>
	/// A page of the players who follow this account: {plrs, offset (the next page's), total}.
	/// </summary>
	public void REQ_FollowerList(int offset, int limit, int sort, bool isShowPrgs, Action<int, JsonData> onRecv)
	{
		JsonData args = new JsonData();
		args.Add("offset", offset);
		args.Add("limit", limit);
		args.Add("sort", sort);
		Request("FollowerList", args, onRecv, isShowPrgs);
	}

	/// <summary>
	/// A page (from 1) of the players the server recommends: {plrs, page, pages}.
	/// </summary>
	public void REQ_FriendsRecommendList(int page, int limit, Action<int, JsonData> onRecv)
	{
		JsonData args = new JsonData();
		args.Add("page", page);
		args.Add("limit", limit);
		Request("FriendsRecommendList", args, onRecv);
	}

	/// <summary>
	/// The helpers of a HelperTypes name: {plrs}.
	/// </summary>
	public void REQ_HelperList(string type, Action<int, JsonData> onRecv)
	{
		JsonData args = new JsonData();
		args.Add("type", type);
		Request("HelperList", args, onRecv);
	}

	/// <summary>
	/// The players whose nickname holds name: a list of players.
	/// </summary>
	public void REQ_CharacterSearch(string name, Action<int, JsonData> onRecv)
	{
		JsonData args = new JsonData();
		args.Add("nick_name", name);
		Request("CharacterSearch", args, onRecv);
	}

	public void REQ_FriendFollow(string usn, Action<int, JsonData> onRecv, bool isShowPrgs)
	{
		JsonData args = new JsonData();
		args.Add("target_usn", usn);
		Request("FriendFollow", args, onRecv, isShowPrgs);
	}

	public void REQ_FriendUnfollow(string usn, Action<int, JsonData> onRecv)
	{
		JsonData args = new JsonData();
		args.Add("target_usn", usn);
		Request("FriendUnfollow", args, onRecv);
	}

	/// <summary>
	/// The players of the given usns, each as the type of view asks ("Summary"): a list in the
	/// order asked.
	/// </summary>
	public void REQ_CharacterInfo(string type, List<string> usns, bool isShowPrgs, bool isShowError, Action<int, JsonData> onRecv)
	{
		JsonData args = new JsonData();
		args.Add("type", type);
		args.Add("usns", new List<string>(usns));
		Request("CharacterInfo", args, onRecv, isShowPrgs, isShowError);
	}

	public void REQ_CharacterInfo(string type, string usn, bool isShowPrgs, bool isShowError, Action<int, JsonData> onRecv)
	{
		REQ_CharacterInfo(type, new List<string> { usn }, isShowPrgs, isShowError, onRecv);
	}

	/// <summary>
	/// isShowPrgs keeps the wait indicator up until the reply; isShowError shows a failed rcode in
	/// the error box before the callback runs.
	/// </summary>
	void Request(string name, JsonData args, Action<int, JsonData> onRecv, bool isShowPrgs = false, bool isShowError = false)
	{
		args.Add("usn", UserAccount.USN);
		args.Add("auth_token", UserAccount.AuthToken);
		StartCoroutine(Requesting(name, args, onRecv, isShowPrgs, isShowError));
	}

	IEnumerator Requesting(string name, JsonData args, Action<int, JsonData> onRecv, bool isShowPrgs, bool isShowError)
	{
		if (isShowPrgs)
		{
			// One indicator for all the requests it is up for.
			if (m_PrgsCount++ == 0)
				WaitPrgs.show(false, false);
		}

		WWW www = new WWW(BaseURL + "/" + name, Encoding.UTF8.GetBytes(args.ToString()));
		yield return www;

		if (isShowPrgs)
		{
			if (--m_PrgsCount == 0)
				WaitPrgs.hide();
		}

		int rcode = NETWORK_ERROR;
		JsonData data = null;
		if (string.IsNullOrEmpty(www.error))
		{
			JsonData reply = JSON.Parse(www.text);
			rcode = reply.GetInt("rcode");
			data = reply.GetObject("data");
		}
		else
		{
			A2X.LogError(name + " : " + www.error);
		}

		if (isShowError && rcode != 0)
			ClientNet.popErrorMsgBox(rcode);

		if (onRecv != null)
			onRecv(rcode, data);
	}
}
