// Stand-in for UnityEngine.SleepTimeout: the values of Screen.sleepTimeout that are not a number of seconds.
namespace UnityEngine
{
	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}
}
