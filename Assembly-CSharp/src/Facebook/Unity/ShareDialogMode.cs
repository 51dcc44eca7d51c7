/*
 * Enumerates the share dialog modes: AUTOMATIC, NATIVE, WEB and FEED.
 */
namespace Facebook.Unity
{
    public enum ShareDialogMode
    {
        AUTOMATIC,
        NATIVE,
        WEB,
        FEED
    }
}
