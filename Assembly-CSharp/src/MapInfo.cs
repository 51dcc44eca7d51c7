/*
 * Describes map table rows with their spawn, monster and drop settings, and looks up maps and
 * their groups. Preparing MapData runs each MapInfo.PrepareData, which prepares the map's groups
 * and parses any CustomData JSON into geometry records. MapInfo then answers questions over its
 * groups: the first monster of a given enemy type, the distinct drop materials sorted by quality,
 * and the equipment types with the highest grade and quality that can drop. MapData's static
 * lookups search the loaded rows by map Id and GroupId, or by scene name.
 */
using System;
using System.Collections.Generic;
using System.Linq; 
using UnityEngine;
using fastJSON;
using Dalsanex.Net.Constants;

public class M_SpawnPoint
{
    public int Index;
    public string Id;
    public M_SpawnPoint() { }
}

public class M_FieldItemInfo
{
    public string Id;
    public int Num;
    public int Probability;
}

//ItemGradeInfo 
public class M_GradeInfo
{
    public int Grade;
    public int Probability;
}

//ItemQualityInfo 
public class M_QualityInfo
{
    public string Quality;
    public int Probability;
}
public class M_TypeInfo
{
    public string Type;
    public int Probability;
}
public class M_BattleMonsterInfo
{
    public string Id;
    public float Hp;
    public float Attack;
    public int Level;
    public int Grade;
}

public class M_Monsters
{
    public int Probability;
    public string Id;
    public List<M_BattleMonsterInfo> BattleMonsters = new List<M_BattleMonsterInfo>();
}

public class M_MonsterSpawnPoint
{
    public float X;
    public float Y;
    public float Z;
}
public class M_ArmorWeaponInfo
{
    public int MinLv;
    public int MaxLv;
    public List<M_GradeInfo> Grades = new List<M_GradeInfo>();
}

public class M_MaterialInfo
{
    public int MinLv;
    public int MaxLv;
    public List<M_GradeInfo> Grades = new List<M_GradeInfo>();
}

public class M_BattleMonster
{
    public int MinLv;
    public int MaxLv;
    public List<M_GradeInfo> Grades = new List<M_GradeInfo>();
}

public class M_DropFilter
{
    public string ItemType;
    public List<string> Types;
    public List<string> Ids;
}

/// <summary>
/// Built from the JSON in MapInfo.CustomData rather than from table fields. Its own PrepareData
/// does nothing.
/// </summary>
public class GroupInfoGoemetry
{
    public int GroupId;

    public float X;
    public float Y;
    public float Z;

    public float H;
    public float V;

    public List<int> ItemSpawnPoints = new List<int>();
    public List<M_MonsterSpawnPoint> MonsterSpawnPoints = new List<M_MonsterSpawnPoint>();

    public void PrepareData()
    {

    }
}
/// <summary>
/// 맵테이블
/// </summary>
public class MapInfo : GameInfo
{
    public string Type;
    public MapTypes eType { get { return Type.ParseEnum<MapTypes>(); } }
    public string BattleType; //전투 시 맵 배경
    public string Name;
    public string SceneName;
    public string AssetBundleId;
    public string BattleSceneName;
    public string Bgm;
    public int MaxConnection;
    public string CustomData;
    public List<M_SpawnPoint> NPCSpawnPoints = new List<M_SpawnPoint>();
    public List<M_GroupInfo> Groups = new List<M_GroupInfo>();
    public List<GroupInfoGoemetry> CustomDataGroups = new List<GroupInfoGoemetry>();
    /// <summary>
    /// Must run only once per row: it appends to CustomDataGroups, so a second call would add every
    /// group again.
    /// </summary>
    public void PrepareData()
    {
        for (int i = 0; i < Groups.Count; ++i)
        {
            Groups[i].PrepareData();
        }

        //커스텀 데이터가 잇으면
        if (CustomData.IsNullOrEmpty())
        {
            // With no custom JSON the map has no geometry groups, and GetCustomDataGroupInfo logs
            // and returns null for it.
            return;
        }
        //커스텀 데이터 파싱
        fastJSON.JsonData dataClass = fastJSON.JSON.Parse(CustomData);
        // Replaces the root with its Groups array. Each element is then copied into a new
        // GroupInfoGoemetry and appended in array order.
        dataClass = dataClass.GetArray("Groups");
        for (int i = 0; i < dataClass.Count; ++i)
        {
            GroupInfoGoemetry info = new GroupInfoGoemetry();
            fastJSON.JsonData data = dataClass[i] as fastJSON.JsonData;
            data.FillObject(info);
            CustomDataGroups.Add(info);
        }
    }

    /// <summary>
    /// Scans groups, then their monsters, then battle monsters, in list order. Returns the
    /// enemy-table Id of the first match for monType, or null if none matches.
    /// </summary>
    public string FindBossId(MonsterTypes monType = MonsterTypes.Boss)
    {
        foreach (M_GroupInfo group in Groups)
        {
            foreach (M_Monsters monster in group.Monsters)
            {
                foreach (M_BattleMonsterInfo battleInfo in monster.BattleMonsters)
                {
                    MonsterEnemyInfo enemyInfo = MonsterEnemyData.GetData(battleInfo.Id);
                    if(enemyInfo.eType == monType)
                    {
                        return enemyInfo.Id;
                    }
                }
            }
        }

        return null;
    }

    public List<ItemBase> GetDropItems()
    {
        List<ItemBase> items = new List<ItemBase>();
        foreach (M_GroupInfo group in Groups)
        {
            foreach (M_FieldItemInfo fieldItem in group.MonsterDropMaterials)
            {
                // Keeps one entry per material Id across all groups, so groups listing A, B and B,
                // C give A, B, C before sorting.
                ItemBase item = items.Find(w => w.Id == fieldItem.Id);
                if (item != null)
                {
                    continue;
                }

                MaterialInfo data = MaterialData.GetData(fieldItem.Id);
                items.Add(data);
            }
        }

        // Orders by the numeric value of the parsed Quality, highest first. The sort is stable, so
        // equal qualities keep their first-seen order.
        items = items.OrderByDescending(item => ((MaterialInfo)item).Quality.ParseEnum<ItemQualitys>()).ToList();

        return items;
    }

    /// <summary>
    /// Collects distinct equipment types from every group's drop filters in first-seen order. It
    /// also returns, through the out parameters, the highest grade and quality found across all
    /// groups.
    /// </summary>
    public List<string> GetDropEquipItems(out int topGrade, out ItemQualitys topQuality)
    {
        List<string> typeList = new List<string>();
        topGrade = 0;
        topQuality = ItemQualitys.Normal;
        foreach (M_GroupInfo group in Groups)
        {
            foreach (M_DropFilter drops in group.MonsterDropFilters)
            {
                foreach (string type in drops.Types)
                {
                    if (typeList.Contains(type))
                    {
                        continue;
                    }

                    typeList.Add(type);
                }
            }
            foreach (M_GradeInfo gradeInfo in group.MonsterDropEquipGrades)
            {
                // topGrade starts at 0, so it stays 0 when no grade entries exist, and negative
                // grades never win.
                topGrade = Mathf.Max(topGrade, gradeInfo.Grade);
            }

            foreach (M_QualityInfo qualityInfo in group.MonsterDropEquipQualitys)
            {
                ItemQualitys quality = qualityInfo.Quality.ParseEnum<ItemQualitys>();
                // Keeps the larger underlying enum value. Because the start is Normal, the result
                // rises only when a quality with a larger value appears.
                topQuality = (ItemQualitys)Mathf.Max((byte)topQuality, (byte)quality);
            }
        }

        return typeList;
    }
}
/// <summary>
/// 맵데이터
/// </summary>
public class MapData : GameData_EX<MapData, MapInfo>
{
    protected override void PrepareData()
    {
        for (int i = 0; i < MapData.InfoList.Count; ++i)
        {
            InfoList[i].PrepareData();
        }
    }

    /// <summary>
    /// Searches every map with a matching Id, not just the first, and returns the first group with
    /// GroupId. If nothing matches, it logs the pair and returns null.
    /// </summary>
    public static M_GroupInfo GetGroupInfo(string Id, int GroupId)
    {
        for (int i = 0; i < InfoList.Count; ++i)
        {
            if (InfoList[i].Id != Id)
            {
                continue;
            }
            for (int j = 0; j < InfoList[i].Groups.Count; ++j)
            {
                if (InfoList[i].Groups[j].GroupId != GroupId)
                {
                    continue;
                }
                return InfoList[i].Groups[j];
            }
        }

        A2X.LogError("GetGroupInfo " + Id + " " + GroupId);
        return null;
    }

    public static GroupInfoGoemetry GetCustomDataGroupInfo(string Id, int GroupId)
    {
        for (int i = 0; i < InfoList.Count; ++i)
        {
            if (InfoList[i].Id != Id)
            {
                continue;
            }
            for (int j = 0; j < InfoList[i].CustomDataGroups.Count; ++j)
            {
                if (InfoList[i].CustomDataGroups[j].GroupId != GroupId)
                {
                    continue;
                }
                return InfoList[i].CustomDataGroups[j];
            }
        }

        // Uses the same GetGroupInfo log text as the lookup above, so the log alone does not show
        // which lookup failed.
        A2X.LogError("GetGroupInfo " + Id + " " + GroupId);

        return null;
    }

    /// <summary>
    /// Returns the first map with this SceneName, or null. Unlike the group lookups, it does not
    /// log a miss.
    /// </summary>
    public static MapInfo GetDataBySceneName(string sceneName)
    {
        for (int i = 0; i < InfoList.Count; ++i)
        {
            if (InfoList[i].SceneName != sceneName)
            {
                continue;
            }
            return InfoList[i];
        }

        return null;
    }

}
