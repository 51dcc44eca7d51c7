// Stand-in for UnityEngine.Screen: a portrait 720x1280 screen.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width = 720;
		public static int height = 1280;
		// Seconds of no input before the screen dims, or a SleepTimeout value; nothing dims here.
		public static int sleepTimeout = SleepTimeout.SystemSetting;

		// The screen takes the new size at once; there is no window, so fullscreen changes nothing.
		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
		}
	}
}
