/*
 * Declares a parameterless callback type named for initialization.
 */
namespace Facebook.Unity
{
    public delegate void InitDelegate();
}
