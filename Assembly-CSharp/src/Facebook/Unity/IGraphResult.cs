namespace Facebook.Unity
{
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// Graph API result. Only one of ResultList and Texture is filled, depending on the request,
    /// and the other is null.
    /// </summary>
    public interface IGraphResult : IResult
    {
        /// <summary>
        /// Gets the list of objects returned from the Graph API request. This field is
        /// populated in the result callback when the Graph API request has the format
        /// /v2.0/me/permissions.
        /// </summary>
        /// <value>The list of objects or null when not provided by the Graph API request.</value>
        IList<object> ResultList
        {
            get;
        }

        /// <summary>
        /// Gets the returned texture. This field is
        /// populated in the result callback when the Graph API request is for an image.
        /// <example> /v2.0/me/picture</example>
        /// </summary>
        /// <value>The texture or null when no image is requested.</value>
        Texture2D Texture
        {
            get;
        }
    }
}
