/// <summary>
/// The lobby's game option popup. The push options are read by LocalPush when the game goes to
/// the background.
/// </summary>
public class PopGameOptionLobby : A2X_PopupBase
{
	public static bool enableEventPush = true;
	// Off: pushes due between 1 and 5 o'clock are dropped.
	public static bool enableNightPush = false;
}
