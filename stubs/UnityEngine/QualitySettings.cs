// Stand-in for UnityEngine.QualitySettings: holds the settings made; nothing is rendered.
namespace UnityEngine
{
	public static class QualitySettings
	{
		public static int vSyncCount = 1;
	}
}
