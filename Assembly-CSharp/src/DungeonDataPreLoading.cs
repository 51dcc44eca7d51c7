using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The loading step before a dungeon: loads the models of the monsters its map groups can spawn, one
/// a frame, and keeps them until the player is back in the lobby (Clear).
/// </summary>
public class DungeonDataPreLoading : LoadingInterface
{
	static Dictionary<string, GameObject> ms_Models = new Dictionary<string, GameObject>();

	float m_Rate = 0f;

	public static DungeonDataPreLoading Create()
	{
		return new DungeonDataPreLoading();
	}

	public static void Clear()
	{
		ms_Models.Clear();
	}

	public IEnumerator Loading()
	{
		List<string> models = GetMonsterModels(DungeonScene.ms_MapInfo);
		for (int i = 0; i < models.Count; ++i)
		{
			if (!ms_Models.ContainsKey(models[i]))
				ms_Models.Add(models[i], ResourceDB.GetResource(models[i]));
			m_Rate = (i + 1) / (float)models.Count;
			yield return null;
		}
		m_Rate = 1f;
	}

	public float GetRate()
	{
		return m_Rate;
	}

	static List<string> GetMonsterModels(MapInfo map)
	{
		List<string> models = new List<string>();
		if (map == null)
			return models;

		foreach (M_GroupInfo group in map.Groups)
		{
			foreach (M_Monsters monster in group.Monsters)
			{
				foreach (M_BattleMonsterInfo battleMonster in monster.BattleMonsters)
				{
					MonsterEnemyInfo info = MonsterEnemyData.GetData(battleMonster.Id);
					if (info != null && !string.IsNullOrEmpty(info.Model) && !models.Contains(info.Model))
						models.Add(info.Model);
				}
			}
		}
		return models;
	}
}
