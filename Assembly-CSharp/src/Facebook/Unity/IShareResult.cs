namespace Facebook.Unity
{
    public interface IShareResult : IResult
    {
        /// <summary>
        /// Gets the post Id.
        /// </summary>
        /// <value>The post identifier if available.</value>
        string PostId
        {
            // The post id, when one is available.
            get;
        }
    }
}
