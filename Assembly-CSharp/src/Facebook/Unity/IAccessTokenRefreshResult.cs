namespace Facebook.Unity
{
    /// <summary>
    /// Result of refreshing the current token. It carries the AccessToken on top of IResult's
    /// members.
    /// </summary>
    public interface IAccessTokenRefreshResult : IResult
    {
        /// <summary>
        /// Gets the access token.
        /// </summary>
        /// <value>The access token.</value>
        AccessToken AccessToken
        {
            get;
        }
    }
}
