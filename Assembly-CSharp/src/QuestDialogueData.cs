/*
 * Quest dialogue tables: each quest holds dialogue sets by timing and NPC, and each set holds
 * variants per hero and gender. After loading, PrepareData normalizes the gender spelling,
 * converts backslash-n in lines to line breaks and derives each speech's npcID from its Speaker.
 * GetDialog then picks a set, and GetDialogInfo picks a variant for the player.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpeechInfo
{
	public string Lines;
	public string Site;
	public string Speaker;
    public string Alpha;
    public string npcID;
}

public class DialoguesInfo
{
    public List<DialogueInfo> Dialogue;
    public string BackImage;
    public string Timing;
    public string NPCName;
    public int Index;

    public DialogueInfo GetDialogInfo(string job)
    {
        // Maps the job name to a hero code; any other job leaves heroName empty.
        string heroName = string.Empty;

        if (job == "BlackKnight") heroName = "H001";
        else if (job == "Paladin") heroName = "H002";
        else if (job == "Gunner") heroName = "H003";
        else if (job == "Magician") heroName = "H004";

        // Returns the first variant that is either marked "All" or matches both the player's
        // gender and the hero, so an earlier "All" entry wins over a later specific one.
        for (int i = 0; i < Dialogue.Count; ++i)
        {
            if (Dialogue[i].Hero == "All")
                return Dialogue[i];
            else
            {
                if (Dialogue[i].Gender == PlayerHeros.Player.Feature.Gender && Dialogue[i].Hero == heroName)
                    return Dialogue[i];
            }
        }

        return null;
    }
}

public class QuestDialogueInfo : GameInfo
{
    public List<DialoguesInfo> Dialogues;

    public void PrepareData() 
    {
        for (int i = 0; i < Dialogues.Count; ++i)
        {
            for (int j = 0; j < Dialogues[i].Dialogue.Count; ++j)
            {
                // Rewrites "Women" to "Woman" so data using either spelling compares equal in
                // GetDialogInfo.
                if (Dialogues[i].Dialogue[j].Gender == "Women")
                    Dialogues[i].Dialogue[j].Gender = "Woman";

                for (int k = 0; k < Dialogues[i].Dialogue[j].Speech.Count; ++k)
                {
                    SpeechInfo speechInfo = Dialogues[i].Dialogue[j].Speech[k];
                    string strLines = speechInfo.Lines;

                    speechInfo.Lines = strLines.Replace("\\n", "\n");

                    if (string.IsNullOrEmpty(speechInfo.Speaker))
                        continue;

                    // Strips expression suffixes to get npcID; for example, Speaker "Npc01_happy"
                    // gives "Npc01". Null or empty speakers skip this step, but their Lines were
                    // already converted above.
                    var buf = speechInfo.Speaker.Replace("_annoy", string.Empty);
                    buf = buf.Replace("_happy", string.Empty);
                    buf = buf.Replace("_awkward", string.Empty);
                    buf = buf.Replace("_basic", string.Empty);
                    buf = buf.Replace("_cry", string.Empty);
                    buf = buf.Replace("_angry", string.Empty);
                    speechInfo.npcID = buf;
                }
            }
        }
    }

    public DialoguesInfo GetDialog(string type, string npcName = null)
    {
        if (Dialogues == null)
            return null;

        for (int i = 0; i < Dialogues.Count; ++i)
        {
            if (string.IsNullOrEmpty(npcName) == false)
            {
                // When npcName is given, sets are filtered case-insensitively by NPCName before
                // Timing is matched; the first match is returned, or null if there is none.
                if (Dialogues[i].NPCName.ToLower() != npcName.ToLower())
                    continue;
            }
            if (Dialogues[i].Timing == type)
                return Dialogues[i];
        }

        return null;
    }
}

public class QuestDialogueData : GameData_EX<QuestDialogueData, QuestDialogueInfo>
{
    protected override void PrepareData()
    {
        for (int i = 0; i < InfoList.Count; ++i)
        {
            InfoList[i].PrepareData();
        }
    }
}
