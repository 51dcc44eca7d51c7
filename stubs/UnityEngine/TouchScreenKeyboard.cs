// Stand-in for UnityEngine.TouchScreenKeyboard: there is no on-screen keyboard; holds its setting.
namespace UnityEngine
{
	public class TouchScreenKeyboard
	{
		public static bool hideInput;
	}
}
