/*
 * Defines quest chapter and quest records that are loaded as game data. A chapter's PrepareData
 * links each scene back to the chapter and then prepares that scene. A quest's PrepareData
 * unescapes its text and builds a compact name. A quest stores no dialogue itself: each dialogue
 * access looks up the quest dialogue data by the quest's Id.
 */
using UnityEngine;
using System.Collections.Generic;
using Dalsanex.Net.Constants;

public class QuestChapterInfo : GameInfo
{
    public string Name;
    public string Desc;

    public List<SceneInfo>	Scene;

    public QuestChapterInfo()
    {
    }

    /// <summary>
    /// Turns the literal backslash-n pair into real newlines. It then sets each scene's parent
    /// before calling that scene's own PrepareData. Name and Scene must be non-null.
    /// </summary>
    public void		PrepareData()
    {
        Name = Name.Replace("\\n", "\n");

        for (int i = 0; i < Scene.Count; ++i)
        {
            Scene[i].ParentInfo = this;
            Scene[i].PrepareData();
        }
    }

    /// <summary>
    /// Linear search by Id that returns the first match, or null if none matches.
    /// </summary>
    public SceneInfo	GetScene(string id)
    {
        for (int i = 0; i < Scene.Count; ++i)
        {
            if (Scene[i].Id == id)
            {
                return Scene[i];
            }
        }

        return null;
    }
}

public class QuestInfo : GameInfo
{
    public string		        MapId;
    public int                  MapGroupId;
    /// <summary>
    ///  Id is SceneInfo.Id
    /// </summary>
    public string               SceneId;   
    public string		        Type;
    public string               OriginalName;   
    public string		        Name;
	public string		        Desc;
    public int                  LimitTime;
    public bool                 IsRepeatable;
    public int                  Flags;
    public int                  Difficulty;
    public int                  TagFlags;
    public RequireTeamInfo      RequireTeam;
    public ItemInfo             EntryItem;
    public ItemInfo             ProvidedItem;
    public int                  TimeAttack;
    public List<ObjectiveInfo>  Objectives;
    public List<RewardInfo>     FirstRewards;
    public List<int>            FirstGachaRewards;
    public List<RewardInfo>     Rewards;
    public int                  DropRate;
    public List<ItemInfo>       DropItems;

    public QuestInfo()
    {
    }

    /// <summary>
    /// Parses Type again on every read, because the result is not cached.
    /// </summary>
    public Dalsanex.Net.Constants.QuestTypes eType
    {
        get
        {
            return StringExtension.ParseEnum<Dalsanex.Net.Constants.QuestTypes>(this.Type);
        }
    }

    /// <summary>
    /// Matches on each objective's Index field, not on its list position. If nothing matches,
    /// including when the list is null, it logs an error and returns null.
    /// </summary>
    public ObjectiveInfo		GetObjective(int idx)
    {
        if (Objectives != null)
        {
            for (int i = 0; i < Objectives.Count; ++i)
            {
                if (Objectives[i].Index == idx)
                {
                    return Objectives[i];
                }
            }
        }

        A2X.LogError("ObjectiveInfo GetObjective " + idx);
        return null;
    }

    /// <summary>
    /// Name and Desc must be non-null.
    /// </summary>
    public void		PrepareData()
    {
        this.Name = this.Name.Replace("\\n", "\n");
        this.Desc = this.Desc.Replace("\\n", "\n");

        // OriginalName is only filled here, so it is empty until this runs. For example, a Name of
        // "Old Mine", a newline, then "Depths" becomes "OldMineDepths".
        this.OriginalName = this.Name;
        this.OriginalName = this.OriginalName.Replace("\n", string.Empty);
        this.OriginalName = this.OriginalName.Replace(" ", string.Empty);
    }

    public List<DialoguesInfo>		Dialogue
    {
        get
        {
            QuestDialogueInfo dial = GameData_EX<QuestDialogueData, QuestDialogueInfo>.GetData(Id);
            if (dial == null)
            {
                // Gives a fresh empty list instead of null when this quest Id has no dialogue
                // data, so callers can loop without a null check.
                return new List<DialoguesInfo>();
            }
            return dial.Dialogues;
        }
    }

    /// <summary>
    /// Unlike Dialogue, this returns null when the quest has no dialogue data. Otherwise the type
    /// and the optional NPC name pick the entry.
    /// </summary>
    public DialoguesInfo		GetDialogue(string type, string npcName = null)
    {
        QuestDialogueInfo dial = GameData_EX<QuestDialogueData, QuestDialogueInfo>.GetData(Id);

        if (dial == null)
        {
            return null;
        }

        return dial.GetDialog(type, npcName);
    }
}

public class DialogueInfo
{
    public List<SpeechInfo> Speech;
    public string           Gender;
    public string           Hero;
}
