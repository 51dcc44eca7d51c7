namespace Facebook.Unity
{
    using System.Collections.Generic;

    /// <summary>
    /// Deferred app link result. It adds the link's URL, target URL, ref and extras to IResult's
    /// members.
    /// </summary>
    public interface IAppLinkResult : IResult
    {
        /// <summary>
        /// Gets the URL of the deferred AppLink.
        /// </summary>
        /// <value>The URL of the deferred AppLink.</value>
        string Url
        {
            get;
        }

        /// <summary>
        /// Gets the App URl configured to be targeted.
        /// </summary>
        /// <value>The target URL.</value>
        string TargetUrl
        {
            get;
        }

        /// <summary>
        /// Gets the referer or further information about the applink.
        /// </summary>
        /// <value>The ref.</value>
        string Ref
        {
            get;
        }

        /// <summary>
        /// Gets the extra information depending on the context.
        /// </summary>
        /// <value>The extra information related to the context.</value>
        IDictionary<string, object> Extras
        {
            get;
        }
    }
}
