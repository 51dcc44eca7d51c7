using System.Collections.Generic;

namespace Facebook.Unity
{
    /// <summary>
    /// A Result interface that defines the response from the Facebook SDK
    /// </summary>
    public interface IResult
    {
        /// <summary>
        /// Gets the error string if the Result represents an error.
        /// </summary>
        /// <value>The error.</value>
        string Error
        {
            // Every result type in this namespace extends this interface, so these members exist
            // on any callback result.
            get;
        }

        /// <summary>
        /// Gets the dictionary result of the request to the SDK.
        /// </summary>
        /// <value>The result dictionary.</value>
        IDictionary<string, object> ResultDictionary
        {
            get;
        }

        /// <summary>
        /// Gets the raw result from the call to the native SDK.
        /// </summary>
        /// <value>The raw result string.</value>
        string RawResult
        {
            get;
        }

        /// <summary>
        /// Gets a value indicating whether the status of the result
        /// was that the operation was cancelled.
        /// </summary>
        /// <value><c>true</c> if cancelled; otherwise, <c>false</c>.</value>
        bool Cancelled
        {
            // Cancelled is a separate flag from Error, so check it on its own.
            get;
        }
    }
}
