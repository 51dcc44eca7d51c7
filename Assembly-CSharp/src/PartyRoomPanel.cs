using UnityEngine;

/// <summary>
/// The party room's screen. Instance is set while it is open.
/// </summary>
public class PartyRoomPanel : MonoBehaviour
{
	public static PartyRoomPanel Instance = null;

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
