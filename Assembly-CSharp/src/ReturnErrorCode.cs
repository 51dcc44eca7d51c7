/// <summary>
/// The rcodes the login replies are switched on; EQT_OK is WEB_RESPONSE_CODE.OK under its older name.
/// </summary>
public static class ReturnErrorCode
{
	public const int EQT_OK = (int)WEB_RESPONSE_CODE.OK;
}
