/// <summary>
/// The material exchange shop. MyInfo.ToLobby closes it with the other lobby screens; what opens
/// and fills it comes with the exchange list scripts.
/// </summary>
public class PopExchangeShop : A2X_PopupBase
{
}
