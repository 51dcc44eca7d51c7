/// <summary>
/// Scenes the game loads by name (the enum name is the scene name).
/// </summary>
public enum PLAYER_SCENE
{
	Login,
	Create,
	Lobby,
}
