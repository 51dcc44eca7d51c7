// Stand-in for UnityEngine.Screen: a portrait 720x1280 screen.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width = 720;
		public static int height = 1280;
	}
}
