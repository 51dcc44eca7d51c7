// The result codes a SocialAuthInterface reports to its callbacks.
public enum SocialRCode
{
	RC_SUCCESS = 0,
}
