// Stand-in for UnityEngine.Input: there is no keyboard or mouse here, so no key ever goes down and the pointer stays at the screen's origin.
namespace UnityEngine
{
	public static class Input
	{
		public static bool GetKeyDown(KeyCode key)
		{
			return false;
		}

		// Pixel coordinates of the pointer, (0, 0) at the bottom left.
		public static Vector3 mousePosition
		{
			get { return Vector3.zero; }
		}
	}
}
