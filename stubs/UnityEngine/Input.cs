// Stand-in for UnityEngine.Input: there is no keyboard here, so no key ever goes down; the pointer is where the host's input (EngineLoop.PointerPosition) puts it.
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
			get { return EngineLoop.PointerPosition; }
		}
	}
}
