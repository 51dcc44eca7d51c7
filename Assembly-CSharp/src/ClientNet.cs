/*
 * Sets up client networking once and gives shared access to it. InitNet resets the USN to an empty
 * string and records a platform string from the Unity runtime platform. It then attaches a
 * WebSocket and a WebServer component to the singleton's GameObject and keeps them in static
 * fields for other code to use. isConnected reports the socket's connection flag. popErrorMsgBox
 * plays an error sound and shows a localized error message box.
 */
using UnityEngine;

public class ClientNet : MonoSingleton<ClientNet>
{
	bool isNetInit = false;

	public static WebSocket webSocket;
	public static WebServer webServer;
		
	/// <summary>
	/// Returns false while webSocket is null; otherwise it returns the socket's IsConnectSocket
	/// flag.
	/// </summary>
	public static bool isConnected { get { bool _isConn = true; return (webSocket != null && webSocket.IsConnectSocket == _isConn); } }
	
	protected override void Initialize() 
	{
	}

	public static void InitNet()
	{
		// The flag lives on the singleton instance, so later calls do nothing and keep the
		// platform and USN already set.
		if (!MonoSingleton<ClientNet>.instance.isNetInit)
		{
			UserAccount.USN = System.String.Empty;

			switch(Application.platform)
			{
			case RuntimePlatform.Android:
				UserAccount.Platform = "ANDROID";        
				break;

			case RuntimePlatform.IPhonePlayer:
				UserAccount.Platform = "IOS";
				break;

			default:
				UserAccount.Platform = "PC";
				break;
			}
			
			// 웹소켓 통신 모듈 생성
			if(webSocket == null)
			{
				// Both components sit on the singleton's GameObject and share its lifetime; a
				// reference already held in the static field is reused instead of adding a second
				// component.
				webSocket = MonoSingleton<ClientNet>.instance.gameObject.AddComponent<WebSocket>();
			}

			// 웹서버 통신 모듈 생성
			if(webServer == null)
			{
				webServer = MonoSingleton<ClientNet>.instance.gameObject.AddComponent<WebServer>();
			}
			
			MonoSingleton<ClientNet>.instance.isNetInit = true;
		}
	}

	public static bool IsInternetReachability
	{
		get 
		{ 
			// Only carrier data and LAN count as reachable; NotReachable falls to the default and
			// returns false.
			switch(Application.internetReachability)
			{
			case NetworkReachability.ReachableViaCarrierDataNetwork:
			case NetworkReachability.ReachableViaLocalAreaNetwork:
				return true;
				
			default:                        
				return false;
			}

		}
	}		

	public static void popErrorMsgBox(int rcode, string errText = "", System.Action<object> onOk = null)
	{
		string msg = LocalizeManager.GetErrorString(rcode, string.Empty);
		AudioLive.PlayClip("UI_Menu_Error_00", true);

		// When A2X.isLog() is false, rcode 200 shows errText and any other code shows the
		// localized text. When it is true, the code and errText are appended, as in
		// "msg(404-timeout)".
		if (!A2X.isLog())
		{
			if (rcode == 200)
				PopTitleMsgBox.Pop(string.Empty, errText, PopTitleMsgBox.MT_OK, onOk, null, null);		
			else
				PopTitleMsgBox.Pop(string.Empty, msg, PopTitleMsgBox.MT_OK, onOk, null, null);		
		}
		else
			PopTitleMsgBox.Pop(string.Empty, msg + "(" + rcode + "-" + errText + ")", PopTitleMsgBox.MT_OK, onOk, null, null);		
	}
}
