namespace Facebook.Unity
{
    public interface IPayResult : IResult
    {
        /// <summary>
        /// Gets the error code of the pay request.
        /// </summary>
        /// <value>The error code.</value>
        long ErrorCode{ get; }
    }
}
