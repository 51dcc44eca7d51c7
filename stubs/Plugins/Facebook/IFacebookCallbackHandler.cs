// Stand-in for the Facebook SDK's Facebook.Unity.IFacebookCallbackHandler: nothing here calls its own members.
namespace Facebook.Unity
{
	public interface IFacebookCallbackHandler
	{
	}
}
