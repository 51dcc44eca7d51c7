/// <summary>
/// The friends popup. While it is open, FriendManager raises no badge for a friend who follows
/// back.
/// </summary>
public class PopFriends : A2X_PopupBase
{
}
