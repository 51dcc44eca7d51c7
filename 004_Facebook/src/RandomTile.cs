using fastJSON;
using UnityEngine;

/// <summary>
/// The dungeon's map. ms_MapDataJson is the map data of the dungeon being entered, as the server
/// sent it; ms_Instance is the map while it is up.
/// </summary>
public class RandomTile : MonoBehaviour
{
	public static JsonData ms_MapDataJson;
	public static RandomTile ms_Instance;

	void Awake()
	{
		ms_Instance = this;
	}

	void OnDestroy()
	{
		if (ms_Instance == this)
			ms_Instance = null;
	}
}
