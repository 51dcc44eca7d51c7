/// <summary>
/// The web replies' rcodes under their older name: ErrorMsg.success is WEB_RESPONSE_CODE.OK.
/// </summary>
public static class webCGHandler
{
	public enum ErrorMsg
	{
		success = WEB_RESPONSE_CODE.OK,
	}
}
