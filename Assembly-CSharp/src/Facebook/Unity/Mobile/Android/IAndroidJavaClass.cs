/*
 * Declares two static-call signatures on a Java class wrapper: one returns a typed value and one
 * passes arguments.
 */
namespace Facebook.Unity.Mobile.Android
{
    internal interface IAndroidJavaClass
    {
        T CallStatic<T>(string methodName);

        void CallStatic(string methodName, params object[] args);
    }
}
