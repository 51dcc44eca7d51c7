/*
 * Generic base for the static data tables. LoadData builds a fresh table object for each row type,
 * Load fills one INFO per JSON element through AddData, and PrepareData runs once afterward as the
 * hook for sorting or derived fields. GameData_EX also keys rows by Id for GetData, and
 * GameDataBase writes JSON to a file.
 */
using System;
using System.Collections.Generic;
using fastJSON;
using UnityEngine;

public class GameInfo
{
	public string	Id;
	public int		PK;
}

public class ItemBasicInfo
{
	string Id;
	int Count;
}

/// <summary>
/// A data table: the list of its rows, filled from the JSON array named ServerDataKey.
/// </summary>
public class GameData< T, INFO > : GameDataBase where T : GameData<T, INFO>, new() where INFO : class, new()
{
    /// <summary>
    /// Statics are per closed generic type, so each table has its own key, for example
    /// "FreeFieldInfo". The key appears in log and error text.
    /// </summary>
    public static string ServerDataKey = typeof(INFO).Name;

    /// <summary>
    /// Replaced on each LoadData, so a list obtained earlier from InfoList keeps the old rows.
    /// </summary>
    protected static T ms_Instance;
    protected List<INFO> m_InfoList = new List<INFO>();

    /// <summary>
    /// Null until the table is loaded.
    /// </summary>
    public static List<INFO> InfoList { get { return ms_Instance == null ? null : ms_Instance.m_InfoList; } }

    /// <summary>
    /// Replaces the table with the rows of array.
    /// </summary>
    public static void LoadData(JsonData array)
    {
        ms_Instance = new T();
        ms_Instance.Load(array);
    }

    /// <summary>
    /// Fills a new INFO from one JSON element, appends it in array order, and returns it so
    /// overrides of Load can index it.
    /// </summary>
    protected INFO AddData(JsonData data)
    {
        INFO info = new INFO();
        data.FillObject(info);
        m_InfoList.Add(info);
        return info;
    }

    protected virtual void Load(JsonData array)
    {
        foreach (JsonData data in ((List<System.Object>)array.ListData))
        {
            AddData(data);
        }
        // Runs after every row is in the list, so overrides can sort or cross-reference rows.
        // ms_Instance is already set by then, so static lookups work inside it.
        PrepareData();
    }

    protected virtual void PrepareData()
    {
    }
}

public class GameData_EX< T, INFO > : GameData< T, INFO > where T : GameData_EX<T, INFO>, new() where INFO : GameInfo, new()
{
    /// <summary>
    /// Reads ms_Instance without a null check, so it can only be used after LoadData.
    /// </summary>
    public static Dictionary<string, INFO> InfoContents { get { return GameData<T, INFO>.ms_Instance.m_InfoContents; } }
    protected Dictionary<string, INFO> m_InfoContents = new Dictionary<string, INFO>();
    
    protected override void Load(JsonData array)
    {
        foreach (JsonData data in ((List<System.Object>)array.ListData))
        {
            INFO info = AddData(data);

            // A duplicate Id is logged but stays in m_InfoList, so InfoList can hold more rows
            // than InfoContents. The first row keeps the key.
            if (m_InfoContents.ContainsKey(info.Id.Replace(" ", string.Empty)))
            {
                A2X.LogError(info.Id + " : exist " + ServerDataKey);
            }
            else
            {
                // Spaces are stripped before keying, e.g. "Sword 01" becomes "Sword01". The
                // duplicate check above compares the stripped Id.
                if (info.Id.Contains(" "))
                {
                    info.Id = info.Id.Replace(" ", string.Empty);
                }
                m_InfoContents.Add(info.Id, info);
            }
        }

        PrepareData();

        A2X.Log(ServerDataKey + " GameData Load!!! " + m_InfoList.Count);
    }

    public static INFO GetData(string id)
    {
         if (GameData< T, INFO>.ms_Instance == null) return null;

        if (String.IsNullOrEmpty(id)) return null;

        INFO info = null;
        // The argument is not stripped of spaces, so asking for "Sword 01" misses the row stored
        // under the stripped key.
        if (!GameData_EX<T, INFO>.InfoContents.TryGetValue(id, out info))
        {
            A2X.LogError(ServerDataKey + " not found!  = " + id);
        }

        return info;
    }

    public static INFO GetData(int PK)
    {
        return GameData<T, INFO>.InfoList.Find((INFO info) => { return info.PK == PK; });
    }


}

public abstract class GameDataBase
{
    public static bool IsAllDataFileSave = false;
    public static void Save(string key, fastJSON.JsonData json)
    {
        // Writes to Temp/0_Data/<key>.json under Application.dataPath through the path overload.
        String path = Application.dataPath + "/Temp/0_Data/" + key + ".json";

        JsonData wrap = new JsonData();
        wrap.Add(key, json);

        Save(json, path);
    }

    public static void Save(fastJSON.JsonData json, String path)
    {
        // A StreamWriter opened on a path overwrites any existing file.
        System.IO.StreamWriter sw = new System.IO.StreamWriter(path);
        sw.Write(json.ToNiceString());
        sw.Close();
    }

}
