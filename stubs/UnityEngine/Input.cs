// Stand-in for UnityEngine.Input: there is no keyboard here, so no key ever goes down.
namespace UnityEngine
{
	public static class Input
	{
		public static bool GetKeyDown(KeyCode key)
		{
			return false;
		}
	}
}
