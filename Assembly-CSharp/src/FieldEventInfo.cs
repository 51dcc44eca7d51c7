/*
 * Looks up field event display rows by their Type string. The enum overload passes the enum
 * member's name to the string lookup.
 */
using System;
using UnityEngine;

public class FieldEventInfo
{
    public string Type;
    public string Name;
    public string Desc;
    public string Icon;
}

public class FieldEventData : GameData<FieldEventData, FieldEventInfo>
{
    /// <summary>
    /// 데이터 조회
    /// </summary>
    public static FieldEventInfo GetData(string type)
    {
        // Returns null before the table loads; otherwise List.Find gives the first row with that
        // Type, or null.
        if (InfoList == null) return null;

        return InfoList.Find(info => { return info.Type == type; } );
    }

    public static FieldEventInfo GetData(Dalsanex.Net.Constants.MapEventTypes type)
    {
        return GetData(type.ToString());
    }

}
