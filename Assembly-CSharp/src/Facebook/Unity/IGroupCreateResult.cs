/*
 * Declares a result that adds a group ID string to the common IResult members.
 */
namespace Facebook.Unity
{
    public interface IGroupCreateResult : IResult
    {
        string GroupId
        {
            get;
        }
    }
}
