// Stand-in for UnityEngine.Application: its folders are under the Player's data folder.
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		// Held only: frames run as the host steps them, and the player never goes to the background.
		public static int targetFrameRate = -1;
		public static bool runInBackground;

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
