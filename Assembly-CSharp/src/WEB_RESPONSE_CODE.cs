/// <summary>
/// The rcode of a web server reply.
/// </summary>
public enum WEB_RESPONSE_CODE
{
	OK = 0,
}
