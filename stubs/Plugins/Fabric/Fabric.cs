// Stand-in for Fabric's Fabric.Runtime.Fabric: starts the kits; here there is nothing to reach, so it only notes it ran.
namespace Fabric.Runtime
{
	public static class Fabric
	{
		public static bool IsInitialized { get; private set; }

		public static void Initialize()
		{
			IsInitialized = true;
		}
	}
}
