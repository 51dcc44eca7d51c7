namespace Facebook.Unity
{
    /// <summary>
    /// Internal Result that should not be set for developers.
    /// </summary>
    internal interface IInternalResult : IResult
    {
        /// <summary>
        /// Gets the callback ID for the result. This value is similar to
        /// a request ID that is used to track results to the corresponding
        /// callbacks in the app.
        /// </summary>
        /// <value>The callback ID.</value>
        string CallbackId
        {
            // Pairs a result with the callback waiting for it. The interface is internal, so only
            // SDK code sees it.
            get;
        }
    }
}
