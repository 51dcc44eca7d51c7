/*
 * Holds NPC talk entries in two static collections: a list that loading fills and a dictionary
 * keyed by Id that is built from it. Load clears both, runs the JSON fill, then PrepareData
 * indexes the list. GetData reads only the dictionary, so it finds nothing until PrepareData has
 * run.
 */
using UnityEngine;
using System.Collections.Generic;
using fastJSON;

public class TalkFunctionInfo
{
	public string Id;
	public string Name;
	public string Icon;
}

public class TalkInfo
{
	public string Id;
	public string Name;
	public string Job;
	public string Icon;
	public List<TalkFunctionInfo> Functions = new List<TalkFunctionInfo>();
	public List<string> SpeechList = new List<string>();

	/// <summary>
	/// Returns a speech picked through Utils.RandomCount over the list size, or "..." when the list
	/// is empty.
	/// </summary>
	public string GetRandomTalk()
	{
		if (SpeechList.Count > 0)
			return SpeechList[Utils.RandomCount(SpeechList.Count)];

		return "...";
	}
}
public class NPCTalkData
{
	private static Dictionary<string, TalkInfo> InfoContents = new Dictionary<string, TalkInfo>() ;
    public static List<TalkInfo> talk_info_lists = new List<TalkInfo>();

    public static void AddData(TalkInfo info)
    {
        talk_info_lists.Add(info);
    }

	public static TalkInfo GetData(string id)
	{
        TalkInfo info1 = null;
        InfoContents.TryGetValue(id, out info1);
        if (info1 == null)
            A2X.Log("talkInfo not found!  = " + id);

        return info1;
	}

	public static void PrepareData()
	{
		for (int i = 0; i < talk_info_lists.Count; ++i)
		{
			// Dictionary.Add throws on a repeated Id, so talk entries need unique Ids; Load clears
			// the dictionary first so a reload does not collide with old keys.
			InfoContents.Add(talk_info_lists[i].Id, talk_info_lists[i]) ;
		}
	}

	public static void Load(JsonData json)
	{
		InfoContents.Clear();
        talk_info_lists.Clear();

		json.FillObject<NPCTalkData>();

		PrepareData();
		A2X.Log("[ NPCTalkData ] Loaded!");

	}
}
