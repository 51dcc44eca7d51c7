// Stand-in for Fabric's Fabric.Crashlytics.Crashlytics kit: crash reports; the game only names its namespace, so it has no members.
namespace Fabric.Crashlytics
{
	public static class Crashlytics
	{
	}
}
