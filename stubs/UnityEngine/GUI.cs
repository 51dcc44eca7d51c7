// Stand-in for UnityEngine.GUI: immediate-mode GUI, which draws nothing here.
namespace UnityEngine
{
	public static class GUI
	{
		public static Color contentColor = Color.white;
	}
}
