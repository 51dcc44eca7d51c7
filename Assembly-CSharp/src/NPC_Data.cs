/*
 * NPC table: after loading, it splits each entry's comma-separated TouchSpeech into
 * RandomTouchSpeech and finds entries by Id for lookups and random lines.
 */
using fastJSON;

public class NPC_Data : GameData<NPC_Data, NPC_Info>
{
    protected override void PrepareData()
    {
        for (int i = 0; i < InfoList.Count; ++i)
        {
            InfoList[i].RandomTouchSpeech = InfoList[i].TouchSpeech.Split(',');
		}
	}

    public static NPC_Info GetData(string id)
    {
        if (ms_Instance == null) return null;

        if (string.IsNullOrEmpty(id)) return null;

        for (int i = 0; i < InfoList.Count; ++i)
        {
            // Matches case-insensitively by lowering both sides, and the first hit wins; a miss
            // logs the id and returns null.
            if (InfoList[i].Id.ToLower() == id.ToLower())
            {
                return InfoList[i];
            }
        }

        A2X.LogError("NPC_Data : " + id);
        return null;
    }

    public static string GetRandomStr(string id)
    {
        NPC_Info info = NPC_Data.GetData(id);
        if (info == null) return null;

        return info.GetRandomStr();
    }
}
