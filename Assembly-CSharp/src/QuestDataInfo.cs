/*
 * Quest data types and party rules. RequireTeamInfo decides whether a party fits a quest:
 * isPlayableActor checks each non-player member against the exclude and include lists, then every
 * required ally Id must be present. QuestData prepares quests after loading and answers order
 * questions (next quest, quests of a scene, last in scene) by Id order and list position.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Dalsanex.Net.Constants;

using fastJSON;
using System.Linq;

using COD = CharacterOptionData;

public class ItemInfo
{
    public string Type;
    public string Id;
    public int Amount;
}

public class RewardInfo
{
    public int Count;
    public string Id;
    public string SubType;
    public string Type;
    public string Quality;
}

public class ObjectiveInfo
{
    public int Count;
    public string Id;
    public string SubType;
    public string Type;
    public int Index;
    public string Desc;

    private ItemInfo ProvidedItems;

    public List<ItemInfo> DeliverItems;
    public int ParentIndex;
}

public class RequireTeamInfo
{
    public List<string> IncludeAllyId;
    public List<string> ExcludeAllyId;
    public List<string> IncludeClassId;
    public List<string> ExcludeClassId;
    public List<string> IncludeElementId;
    public List<string> ExcludeElementId;

    public List<string> Ment;

    // - 주어진 actor가 player 편성에 적합한지
    public static bool isPlayableActor(RequireTeamInfo info, CActor actor)
    {
        // Checks run in a fixed order. Any exclude match rejects first. Then an IncludeAllyId
        // match accepts at once and skips the class and element include checks. Otherwise a
        // non-empty IncludeClassId or IncludeElementId must contain the actor's value. For
        // example, an actor in IncludeAllyId whose class is not in IncludeClassId still passes,
        // while one in both IncludeAllyId and ExcludeClassId fails. Null or empty lists impose
        // nothing.
        if (info.ExcludeAllyId != null && info.ExcludeAllyId.Count > 0 && info.ExcludeAllyId.Contains(actor.Status.ID)) return false;
        if (info.ExcludeClassId != null && info.ExcludeClassId.Count > 0 && info.ExcludeClassId.Contains(actor.Status.CLASS)) return false;
        if (info.ExcludeElementId != null && info.ExcludeElementId.Count > 0 && info.ExcludeElementId.Contains(actor.Status.ATTR)) return false;

        if (info.IncludeAllyId != null && info.IncludeAllyId.Count > 0 && info.IncludeAllyId.Contains(actor.Status.ID)) return true;
        if (info.IncludeClassId != null && info.IncludeClassId.Count > 0 && !info.IncludeClassId.Contains(actor.Status.CLASS)) return false;
        if (info.IncludeElementId != null && info.IncludeElementId.Count > 0 && !info.IncludeElementId.Contains(actor.Status.ATTR)) return false;

        return true;
    }

    // - 주어진 PartyGroup(player 편성)가 info에 적합한지
    public static bool isPlayableGroup(RequireTeamInfo info, PartyGroup grp)
    {
        if (info == null) return true; // - 조건이 없는 경우는 true

        for (int i = 0; i < grp.Members.Length; ++i)
        {
            // Empty slots and the player hero are skipped here and in the required-ally search
            // below, so the rules apply only to the other members.
            if (grp.Members[i] == null || grp.Members[i] == PlayerHeros.Player) continue;

            if (isPlayableActor(info, grp.Members[i]) == false) return false;
        }

        if (info.IncludeAllyId != null)
        {
            int includeAllyIdIndex = 0;
            int actorIndex = 0;
            for (includeAllyIdIndex=0;includeAllyIdIndex<info.IncludeAllyId.Count;++includeAllyIdIndex)
            {
                string includDataId = info.IncludeAllyId[includeAllyIdIndex];

                for(actorIndex=0;actorIndex<grp.Members.Length;++actorIndex)
                {
                    if (grp.Members[actorIndex] == null || grp.Members[actorIndex] == PlayerHeros.Player) continue;

                    if(grp.Members[actorIndex].Status.ID == includDataId)
                    {
                        break;
                    }
                }

                // The inner loop leaves actorIndex equal to Members.Length only when it never hit
                // the break, which means the required ally is absent from the party.
                if (actorIndex == grp.Members.Length)
                {
                    A2X.Log("필수 캐릭터 없음 : " + includDataId);
                    return false;
                }
            }
        }

        return true;
    }


}


public class QuestData : GameData_EX<QuestData, QuestInfo>
{
    protected override void PrepareData()
    {
        for (int i = 0; i < InfoList.Count; ++i)
        {
            InfoList[i].PrepareData();
        }

        // Sorts by Id with the default string comparer and stores the result in m_InfoList.
        m_InfoList = InfoList.OrderBy(a => a.Id).ToList();
    }

    public static QuestInfo GetNextQuest(string questID)
    {
        // Returns the entry right after questID in InfoList order; a missing id or the last entry
        // logs an error and gives null.
        int nIndex = InfoList.FindIndex(im => { return im.Id == questID; });

        if ((InfoList.Count - 1) == nIndex || nIndex < 0)
        {
            A2X.LogError("No next quest " + questID);
            return null;
        }

        return InfoList[nIndex + 1];
    }

    public static List<QuestInfo> GetSceneQuest(string sceneID)
    {
        List<QuestInfo> list = new List<QuestInfo>();
        for (int i = 0; i < InfoList.Count; ++i)
        {
            if (InfoList[i].SceneId == sceneID) list.Add(InfoList[i]);
        }

        // Builds a fresh list on each call, sorted by Id, so callers can change it without
        // touching the table.
        list = list.OrderBy(a => a.Id).ToList();

        return list;
    }

    public static bool isLastQuestOfScene(string scene_id, string quest_id)
    {
        List<QuestInfo> quest_list = QuestData.GetSceneQuest(scene_id);
        for (int i=0;i< quest_list.Count; ++i)
        {
            if(quest_list[i].Id == quest_id)
            {
                // True only when the quest is the final one in the scene's Id-sorted list; a quest
                // that is not in the scene gives false.
                if (i == (quest_list.Count - 1)) return true;
                return false;
            }
        }

        return false;
    }

    public static void AllLoadAfterPrepareData()
	{
	}
}
