/*
 * Builds a hidden display copy of another player, with their hero and allies under one new root
 * object, from a JSON payload. It then rebuilds their party and sets the hero's attribute from the
 * party's team skill. Create only starts asynchronous hero creation; the rest, including the
 * onLoad call, runs in the completion callback, so m_Player and m_partyGroup stay unset until
 * then. Clear destroys the root, and with it the hero and allies parented under it.
 */
using UnityEngine;
using System.Collections.Generic;
using fastJSON;

public class OtherPlayerInfo
{
    public OtherPlayerInfo() { }

    public COtherHero m_Player;
    public List<CAlly> m_allyCharacterList = new List<CAlly>();
    public PartyGroup m_partyGroup;

    JsonData _PlayerData = null;
    GameObject m_root;

    public void Clear()
    {
        Object.Destroy(m_root);
        m_allyCharacterList.Clear();
    }

    public void Create(JsonData PlayerData, System.Action<COtherHero> onLoad)
    {
        _PlayerData = PlayerData;

        m_root = new GameObject();

        OtherPlayerManager.CreatePlayerAsync(_PlayerData, (COtherHero hero) =>
            {
                m_Player = hero;

                // Hidden here; showing them is left to the caller.
                m_Player.SetActive(false);

                // Moves the hero out of the manager's group and under this root so that Clear's
                // Destroy removes it.
                m_Player.gameObject.transform.parent = m_root.transform;

                m_root.name = "Other_" + m_Player.Status.NAME;

                var allys = _PlayerData.GetArray("allys");

                for (int i = 0; i < allys.Count; i++)
                {
                    CAlly c = PlayerHeros.JsonToOtherAllyCharacter((JsonData)allys[i], true);

                    m_allyCharacterList.Add(c);
                    c.SetActive(false);
                    c.gameObject.transform.parent = m_root.transform;
                }

                UI_Utill.PlaceCharListForUI(m_Player, m_allyCharacterList);

                JsonData group = _PlayerData.GetObject("group");

                int groupnum = group.GetInt("group_num");
                JsonData monsters = group.GetArray("monsters");

                m_partyGroup = new PartyGroup(groupnum, groupnum.ToString());

                m_partyGroup.team_skill_id = group.GetString("team_skill");

                for (int i = 0; i < monsters.Count; i++)
                {
                    JsonData Data = monsters[i] as JsonData;

                    int idx = Data.GetInt("idx");
                    bool is_hero = Data.GetBool("is_hero");
                    string id = Data.GetString("id");

                    if (is_hero)
                    {
                        // "idx" picks the party slot. The hero fills its slot directly, while ally
                        // slots are matched by CHARID against "id" and stay null when no ally
                        // matches.
                        m_partyGroup.Members[idx] = m_Player;
                    }
                    else
                    {
                        m_partyGroup.Members[idx] = m_allyCharacterList.Find(a => a.Status.CHARID == id);
                    }
                }

                TeamSkillInfo team_skill = GameData_EX<TeamSkillData, TeamSkillInfo>.GetData(m_partyGroup.team_skill_id);

                if (team_skill != null)
                {
                    m_Player.Status.ATTR = team_skill.ElementId;
                }
                else
                {
                    TELSAVAN.LogError("TeamSkillInfo error!");

                    // An unknown team skill is logged and the attribute falls back to "Tree".
                    m_Player.Status.ATTR = "Tree";
                }

                if(onLoad != null)
                {
                    onLoad(m_Player);
                }
            });
    }

    public JsonData PlayerData { get { return _PlayerData; } }
}
