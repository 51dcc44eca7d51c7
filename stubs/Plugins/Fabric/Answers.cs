// Stand-in for Fabric's Fabric.Answers.Answers kit: analytics events; the game only names its namespace, so it has no members.
namespace Fabric.Answers
{
	public static class Answers
	{
	}
}
