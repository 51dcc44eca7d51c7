using fastJSON;
using UnityEngine;

/// <summary>
/// The dungeon's map. ms_MapDataJson is the map data of the dungeon being entered, as the server
/// sent it; ms_Instance is the map while it is up.
/// </summary>
public class RandomTile : MonoBehaviour
{
	/// <summary>
	/// A monster standing on this map, known by its object id.
	/// </summary>
	public class FieldMonsterData
	{
		public int ObjectId;
		public CFieldMonster Monster;
	}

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

	/// <summary>
	/// Adds what the client knows about the entry (e.g. "is_return_from_help") to the map data, for
	/// the dungeon to read with the server's fields.
	/// </summary>
	public static void AddClientInfoToMapInfo(string key, object value)
	{
		ms_MapDataJson.Add(key, value);
	}

	/// <summary>
	/// The monster with that object id on the field now, or null.
	/// </summary>
	public FieldMonsterData GetFieldMonsterData(int objectId)
	{
		CFieldMonster monster = CActor.AllActorList.Find(a => a is CFieldMonster && a.BattleObjectId == objectId) as CFieldMonster;
		if (monster == null)
			return null;
		return new FieldMonsterData { ObjectId = objectId, Monster = monster };
	}
}
