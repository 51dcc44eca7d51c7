// Stand-in for the Facebook SDK's Facebook.Unity.AccessToken: no sign-in happens here, so it carries nothing.
namespace Facebook.Unity
{
	public class AccessToken
	{
	}
}
