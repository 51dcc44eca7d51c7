// Stand-in for UnityEngine.SystemInfo: the machine the program runs on, seen as a desktop player with no graphics device.
using System;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	public static class SystemInfo
	{
		public static string operatingSystem
		{
			get { return RuntimeInformation.OSDescription; }
		}

		// Unity's answer when the model can't be told.
		public static string deviceModel
		{
			get { return "n/a"; }
		}

		public static DeviceType deviceType
		{
			get { return DeviceType.Desktop; }
		}

		// In MB.
		public static int systemMemorySize
		{
			get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); }
		}

		// Nothing is drawn, so there is no graphics memory or texture limit to report.
		public static int graphicsMemorySize
		{
			get { return 0; }
		}

		public static int maxTextureSize
		{
			get { return 0; }
		}
	}

	public enum DeviceType
	{
		Desktop = 3,
	}
}
