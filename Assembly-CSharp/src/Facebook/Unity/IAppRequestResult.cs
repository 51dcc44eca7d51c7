namespace Facebook.Unity
{
    using System.Collections.Generic;

    /// <summary>
    /// App request result. After a bulk send, RequestID may be the only handle to the recipients,
    /// so To should not be taken as complete.
    /// </summary>
    public interface IAppRequestResult : IResult
    {
        /// <summary>
        /// Gets a comma separated list of IDs of users who were sent the request.
        /// </summary>
        /// <remarks>
        /// <para>
        /// The only time all IDs may be listed is if the user sent the request to each
        /// user individually. If the user did a bulk send, then you will be given a request_id
        /// that can be used to look up the individual users using a Graph API call.
        /// </para>
        /// <para>
        /// Example to query for the data to get the recipient IDs
        /// GET /{request-id}
        /// ?fields=to,application
        /// &access_token={user-access-token|app-access-token|page-access-token}
        /// </para>
        /// </remarks>
        /// <value>The request ID.</value>
        string RequestID
        {
            get;
        }

        /// <summary>
        /// Gets the array of user ids of users invited to install the app.
        /// </summary>
        /// <value>To.</value>
        IEnumerable<string> To
        {
            get;
        }
    }
}
