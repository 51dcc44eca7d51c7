/// <summary>
/// The friend lists the friend manager keeps.
/// </summary>
public enum FriendListType
{
	Follow,
	Follower,
	Recommand,
	Search,
	Helper_Normal,
	Helper_Party,
}
