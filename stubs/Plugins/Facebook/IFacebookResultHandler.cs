// Stand-in for the Facebook SDK's Facebook.Unity.IFacebookResultHandler: nothing here calls its own members.
namespace Facebook.Unity
{
	public interface IFacebookResultHandler
	{
	}
}
