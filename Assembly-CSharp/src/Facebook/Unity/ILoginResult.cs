namespace Facebook.Unity
{
    public interface ILoginResult : IResult
    {
        /// <summary>
        /// Gets the access token for successfully logged in players.
        /// </summary>
        /// <value>The access token.</value>
        AccessToken AccessToken
        {
            // Token of a successful login.
            get;
        }
    }
}
