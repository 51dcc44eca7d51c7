/*
 * Holds hero table rows and looks them up by job: AllLoadAfterPrepareData runs each row's
 * PrepareData, and GetDataByJob finds a row by its JobId.
 */
using System;
using System.Collections.Generic;

public class VoiceInfo
{
    public string Type;
    public List<string> Data = new List<string>();
}

public class HeroData : GameData_EX<HeroData, HeroInfo>
{
    public static void AllLoadAfterPrepareData()
    {
        for (int i = 0; i < InfoList.Count; ++i)
        {
            InfoList[i].PrepareData();
        }
    }

    public static HeroInfo GetDataByJob(string job)
    {
        if (null == ms_Instance) return null;
        if (string.IsNullOrEmpty(job)) return null;

        // Returns the first row whose JobId matches, or null if none does.
        return ms_Instance.m_InfoList.Find(info => { return (info.JobId == job); });
    }
}
