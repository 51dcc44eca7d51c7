// Stand-in for Fabric's Fabric.Twitter.TwitterSession: a signed-in Twitter user; never made here, since sign-in is unavailable.
namespace Fabric.Twitter
{
	public class TwitterSession
	{
		public readonly long id;
		public readonly string userName;

		public TwitterSession(long id, string userName)
		{
			this.id = id;
			this.userName = userName;
		}
	}
}
