using System;
using System.Collections;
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

	void Request(string name, JsonData args, Action<int, JsonData> onRecv)
	{
		args.Add("usn", UserAccount.USN);
		args.Add("auth_token", UserAccount.AuthToken);
		StartCoroutine(Requesting(name, args, onRecv));
	}

	IEnumerator Requesting(string name, JsonData args, Action<int, JsonData> onRecv)
	{
		WWW www = new WWW(BaseURL + "/" + name, Encoding.UTF8.GetBytes(args.ToString()));
		yield return www;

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

		if (onRecv != null)
			onRecv(rcode, data);
	}
}
