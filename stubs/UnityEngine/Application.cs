// Stand-in for UnityEngine.Application: its folders are under the Player's data folder; Quit ends the run; main-thread log messages go to logMessageReceived.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		// Held only: frames run as the host steps them, and the player never goes to the background.
		public static int targetFrameRate = -1;
		public static bool runInBackground;

		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		// Each message logged on the main thread, as Unity gives them.
		public static event LogCallback logMessageReceived;

		static bool ms_InLogCallback;

		// A handler that logs is not called again for its own message; one that throws is reported, not passed on.
		internal static void CallLogCallbacks(string condition, string stackTrace, LogType type)
		{
			LogCallback handlers = logMessageReceived;
			if (handlers == null || ms_InLogCallback || !EngineLoop.IsMainThread)
				return;
			ms_InLogCallback = true;
			try
			{
				foreach (LogCallback handler in handlers.GetInvocationList())
				{
					try
					{
						handler(condition, stackTrace, type);
					}
					catch (Exception e)
					{
						Console.WriteLine("Exception: " + e);
					}
				}
			}
			finally
			{
				ms_InLogCallback = false;
			}
		}

		// Every behaviour gets OnApplicationQuit; then the host stops running frames (EngineLoop.HasQuit).
		public static void Quit()
		{
			EngineLoop.Quit();
		}

		// There is no browser or store to open, so the address is logged.
		public static void OpenURL(string url)
		{
			Debug.Log("OpenURL " + url);
		}

		public static RuntimePlatform platform
		{
			get { return RuntimePlatform.LinuxPlayer; }
		}

		public static NetworkReachability internetReachability
		{
			get { return NetworkReachability.ReachableViaLocalAreaNetwork; }
		}

		public static string persistentDataPath
		{
			get { return Folder("persistent"); }
		}

		public static string temporaryCachePath
		{
			get { return Folder("cache"); }
		}

		public static string dataPath
		{
			get { return Folder("data"); }
		}

		static string Folder(string name)
		{
			string path = Path.Combine(EngineLoop.DataFolder, name);
			Directory.CreateDirectory(path);
			return path;
		}
	}
}

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		LinuxPlayer,
		Android,
		IPhonePlayer,
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork,
	}
}
