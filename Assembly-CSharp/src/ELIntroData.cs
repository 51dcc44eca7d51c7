/*
 * Stores timed lines for a character, where each row has a Type, an hour window and a set of
 * scripts. Load keys rows by the row object's hash code rather than its Id, so rows that share an
 * Id are all kept. PrepareData then turns hour 24 into 0. The static getters scan InfoContents and
 * pick one script from the first row that matches.
 */
using System;
using System.Collections.Generic;
using fastJSON;
using UnityEngine;

public class ELScript
{
    public string Desc;
    public string Voice;
}

public class El_IntroInfo : GameInfo
{
    public string   Type;
    public int      SetTimeMin;
    public int      SetTimeMax;
    public ELScript[] Scripts;
}

public class El_IntroData : GameData_EX<El_IntroData, El_IntroInfo>
{
    protected override void Load(JsonData array)
    {
        foreach (JsonData data in ((List<System.Object>)array.ListData))
        {
            El_IntroInfo info = AddData(data);
            m_InfoContents.Add(info.GetHashCode().ToString(), info);
        }

        PrepareData();

        A2X.Log(ServerDataKey + " GameData Load!!! " + m_InfoList.Count);
    }

    protected override void PrepareData()
    {
        foreach (KeyValuePair <string, El_IntroInfo> keyValue in InfoContents )
        {
            El_IntroInfo elIntroInfo = keyValue.Value;
            // Hour 24 becomes 0, so a window written as 24..6 matches hours 0 through 5 under the
            // half-open test in GetCurrentTimeScript.
            if( elIntroInfo.SetTimeMin == 24)
            {
                elIntroInfo.SetTimeMin = 0;
            }
        }
    }


    public static ELScript GetCurrentTimeScript()
    {
        System.DateTime currentTime = System.DateTime.Now;
        int currHour = currentTime.Hour;  

        foreach (KeyValuePair <string, El_IntroInfo> keyValue in InfoContents )
        {
            El_IntroInfo elIntroInfo = keyValue.Value;
            if( elIntroInfo.Type == "Touch")
            {
                // Uses the local clock's hour against a half-open window: Min 9 and Max 12 match
                // 9, 10 and 11 but not 12. Dictionary enumeration order is not defined, so when
                // windows overlap, any matching row may win.
                if( elIntroInfo.SetTimeMin <= currHour && elIntroInfo.SetTimeMax > currHour )
                {
                    return elIntroInfo.Scripts[ Utils.RandomCount( elIntroInfo.Scripts.Length ) ];
                }
            }
        }
        return null;
    }


    public static ELScript GetCustomScript( string type )
    {
        foreach (KeyValuePair <string, El_IntroInfo> keyValue in InfoContents )
        {
            El_IntroInfo elIntroInfo = keyValue.Value;
            if( elIntroInfo.Type == type)
            {
                return elIntroInfo.Scripts[ Utils.RandomCount( elIntroInfo.Scripts.Length ) ];
            }
        }
        return null;
    }

}
