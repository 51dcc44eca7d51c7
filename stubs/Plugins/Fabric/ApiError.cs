// Stand-in for Fabric's Fabric.Twitter.ApiError: the error a failed Twitter call reports (code and message).
namespace Fabric.Twitter
{
	public class ApiError
	{
		public readonly int code;
		public readonly string message;

		public ApiError(int code, string message)
		{
			this.code = code;
			this.message = message;
		}
	}
}
