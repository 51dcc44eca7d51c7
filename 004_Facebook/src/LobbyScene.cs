/// <summary>
/// The lobby scene; Instance is set while it is up.
/// </summary>
public class LobbyScene : Scene
{
	public static LobbyScene Instance { get; private set; }

	void Awake()
	{
		Instance = this;
	}

	void OnDestroy()
	{
		if (Instance == this)
			Instance = null;
	}
}
