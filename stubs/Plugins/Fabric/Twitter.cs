// Stand-in for Fabric's Fabric.Twitter.Twitter: Twitter sign-in is unavailable here, so LogIn always fails and no session exists.
using System;
using UnityEngine;

namespace Fabric.Twitter
{
	public static class Twitter
	{
		// The code LogIn's failure reports: no Twitter service can be reached.
		public const int ERROR_UNAVAILABLE = -1;

		// The signed-in session, or null; nobody ever signs in here.
		public static TwitterSession Session
		{
			get { return null; }
		}

		// Like the SDK, sets up the object that receives the native callbacks (once).
		public static void Init()
		{
			if (UnityEngine.Object.FindObjectOfType<TwitterComponent>() != null)
				return;
			GameObject go = new GameObject("TwitterGameObject");
			UnityEngine.Object.DontDestroyOnLoad(go);
			go.AddComponent<TwitterComponent>();
		}

		// The failure callback gets the "unavailable" error; success is never called.
		public static void LogIn(Action<TwitterSession> success, Action<ApiError> failure)
		{
			Init();
			if (failure != null)
				failure(new ApiError(ERROR_UNAVAILABLE, "Twitter sign-in is not available."));
		}

		// With no session there is nothing to end.
		public static void LogOut()
		{
		}
	}
}
