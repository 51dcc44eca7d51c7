/// <summary>
/// The lobby's game option popup. The push options are read by LocalPush when the game goes to
/// the background.
/// </summary>
public class PopGameOptionLobby : A2X_PopupBase
{
	const string KEY_EVENT_PUSH = "enableEventPush";
	const string KEY_NIGHT_PUSH = "enableNightPush";
	const string KEY_SHOW_NICKNAME = "showNickName";

	public static bool enableEventPush = true;
	// Off: pushes due between 1 and 5 o'clock are dropped.
	public static bool enableNightPush = false;
	// The name labels over the lobby's players.
	public static bool showNickName = true;

	/// <summary>
	/// Reads the saved options; an option never saved keeps its default.
	/// </summary>
	public static void LoadGameOption()
	{
		enableEventPush = ExtendPlayerPrefs.GetBool(KEY_EVENT_PUSH, true);
		enableNightPush = ExtendPlayerPrefs.GetBool(KEY_NIGHT_PUSH, false);
		showNickName = ExtendPlayerPrefs.GetBool(KEY_SHOW_NICKNAME, true);
	}
}
