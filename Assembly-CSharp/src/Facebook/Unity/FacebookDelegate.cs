/*
 * Declares a generic callback whose single argument must implement IResult.
 */
namespace Facebook.Unity
{
    public delegate void FacebookDelegate<T>(T result)
        where T : IResult;
}
