// Stand-in for the Tapjoy SDK's Tapjoy: records each call and returns. There is no ad network to connect to, so
// Connect reports failure, the SDK stays unconnected, and no video ever plays.
using System;
using UnityEngine;

namespace TapjoyUnity
{
	public static class Tapjoy
	{
		public delegate void OnConnectSuccessHandler();
		public delegate void OnConnectFailureHandler();
		public delegate void OnVideoStartHandler();
		public delegate void OnVideoErrorHandler(string status);
		public delegate void OnVideoCompleteHandler();

		public static event OnConnectSuccessHandler OnConnectSuccess;
		public static event OnConnectFailureHandler OnConnectFailure;
		public static event OnVideoStartHandler OnVideoStart;
		public static event OnVideoErrorHandler OnVideoError;
		public static event OnVideoCompleteHandler OnVideoComplete;

		public static bool IsConnected
		{
			get { return false; }
		}

		public static void Connect()
		{
			Record("Connect()");
			// The failure handler runs synchronously, before Connect returns, so only handlers
			// added beforehand see it; the Tapjoy SDK reports the result later, from its native
			// side.
			if (OnConnectFailure != null)
				OnConnectFailure();
		}

		public static void SetDebugEnabled(bool enable)
		{
			Record("SetDebugEnabled(" + enable + ")");
		}

		public static void SetAppDataVersion(string dataVersion)
		{
			Record("SetAppDataVersion(" + dataVersion + ")");
		}

		public static void SetUserID(string userId)
		{
			Record("SetUserID(" + userId + ")");
		}

		public static void SetUserLevel(int userLevel)
		{
			Record("SetUserLevel(" + userLevel + ")");
		}

		public static void TrackEvent(string category, string name, long value)
		{
			Record("TrackEvent(" + category + ", " + name + ", " + value + ")");
		}

		public static void TrackEvent(string category, string name, string parameter1, string parameter2, long value)
		{
			Record("TrackEvent(" + category + ", " + name + ", " + parameter1 + ", " + parameter2 + ", " + value + ")");
		}

		public static void TrackPurchase(string productId, string currencyCode, double productPrice, string campaignId)
		{
			Record("TrackPurchase(" + productId + ", " + currencyCode + ", " + productPrice + ", " + campaignId + ")");
		}

		internal static void Record(string call)
		{
			Debug.Log("[Tapjoy] " + call);
		}
	}
}
