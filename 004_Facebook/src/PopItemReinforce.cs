/// <summary>
/// An item's reinforce screen. MyInfo.ToLobby closes it with the other lobby screens; what opens
/// and fills it comes with the item scripts.
/// </summary>
public class PopItemReinforce : A2X_PopupBase
{
}
