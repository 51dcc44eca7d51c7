/*
 * Shows the detail popup for one open field: the field's name and description, the monsters its
 * map can spawn, and the currently selected party with its team skill. Pop builds it through
 * SetData, which looks up the field's static data by the received id and then fills each section
 * in turn. It also opens the event detail popup on top when the server reported events. The
 * prev/next buttons slide the team grid out, switch the party group, refill the slots and slide
 * the grid back in, and a flag blocks overlapping slides. On destroy, a changed party group is
 * sent to the server and the close callback runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PopOpenFieldDetail : A2X_PopupBase
{
    /// <summary>
    /// Pairs a spawnable monster with the level cap and grade of the map group it was first found
    /// in. These are used as fallbacks when the monster's own level or grade is zero or less.
    /// </summary>
    private class MonInfo
    {
        public M_BattleMonsterInfo mon;
        public int lv;
        public int grade;

        public MonInfo(M_BattleMonsterInfo _mon, int _lv, int _grade)
        {
            mon = _mon;
            lv = _lv;
            grade = _grade;
        }
    }

    public UILabel m_lblTitle;
    /// <summary>
    /// Title width is captured in Awake before any text is set. SetTitle restores it before each
    /// measurement so that an earlier ResizeFreely pass cannot widen the clamp.
    /// </summary>
    int m_DefaultWidth;

    public UILabel m_lblDesc;

    public UIGrid m_gridMonster;

    public UILabel m_lblTeam;
    public UIGrid m_gridTeam;

    public UILabel m_lblBattlePoint;

    public SkillIcon m_skillIcon;
    public UILabel m_lblSkillName;

    public CharIcon[] m_teamIcons;

    public UIButton m_btnStart;
    public UIButton m_btnEventDetail;

    FreeFieldInfo m_info;

    public RecvFreeFieldinfo m_recvInfo;

    /// <summary>
    /// Invoked from OnDestroy after the event popup is destroyed; an exception it throws is logged,
    /// not rethrown.
    /// </summary>
    public Action On_Close;

    public static PopOpenFieldDetail Pop(MonoBehaviour under, RecvFreeFieldinfo recvInfo)
    {
        PopOpenFieldDetail ui = AddUI<PopOpenFieldDetail>("Prefabs/In_Asset/NGUI/OpenField/PopOpenFieldDetail", false);
        ui.SetData(recvInfo);

        if (under != null)
        {
            UI_Utill.SetPanelDepthUp(under.gameObject, ui.gameObject, 1, true);
        }

        // Checked here, after SetData and the depth change, so the event popup is layered above
        // this one. SetData itself only toggles the event button.
        if (recvInfo.events.Count > 0)
        {
            PopOpenFieldEventDetail.Pop(ui, recvInfo);
        }

        return ui;
    }

    void Awake()
    {
        m_DefaultWidth = m_lblTitle.width;

        for (int i = 0; i < PlayerAllyCharacterList.AllyCharacterList.Count; i++)
        {
            if (PlayerAllyCharacterList.AllyCharacterList[i] != null)
            {
                PlayerAllyCharacterList.AllyCharacterList[i].FieldStand();
            }
        }

    }
    override protected
    void OnDestroy()
    {
        base.OnDestroy();

        // partyGroup may have been changed by the prev/next buttons. The new choice is sent only
        // when it differs from the account's saved group number, and the empty callback ignores
        // the result.
        if (PlayerHeros.partyGroup.Index != PlayerHeros.Account.group_num)
        {
            PopMyInfoTeamSetting.SendCurGroupInfo(PlayerHeros.partyGroup, (rcode) =>
            {
            });
        }

        // Closes any event detail popup still open over this one before the close callback runs.
        UI_Utill.Destroy<PopOpenFieldEventDetail>(false);
        try
        {
            if (On_Close != null)
            {
                On_Close();
            }
        }
        catch (Exception ex)
        {
            A2X.LogError(ex.ToString());
        }
    }

    public void SetData(RecvFreeFieldinfo recvInfo)
    {
        // Static field data must be loaded first, because the Set* calls below read m_info and
        // m_recvInfo.
        m_info = GameData_EX<FreeFieldData, FreeFieldInfo>.GetData(recvInfo.free_field_id);
        m_recvInfo = recvInfo;

        SetDesc();
        SetBattleMonster();
        SetCurrentTeamSlot();

        if (recvInfo.events.Count > 0)
            m_btnEventDetail.gameObject.SetActive(true);
        else
            m_btnEventDetail.gameObject.SetActive(false);
    }

    override public
    void OnClosePopup()
    {
        // Clears both references, so SetData must run again before any Set* method or click
        // handler that reads them.
        m_info = null;
        m_recvInfo = null;

        A2X.Log("OnClosePopup");
        base.OnClosePopup();
    }

    public void OnClickStart()
    {
        A2X.Log("OnClickStart");
        UI_Utill.Destroy<PopOpenFieldEventDetail>(false);

        PopOpenFieldCharge.Pop(this, m_recvInfo);
    }

    public void OnClickEvent()
    {
        A2X.Log("OnClickEvent");
        PopOpenFieldEventDetail.Pop(this, m_recvInfo);
    }

    public void OnClickTeamSetting()
    {
        A2X.Log("OnClickTeamSetting");
        UI_Utill.Destroy<PopOpenFieldEventDetail>(false);

        PopMyInfoTeamSetting.Pop(this);
        // The listener removes itself on its first call. Each click therefore registers one
        // handler, which refreshes the slots once the team setting popup is destroyed.
        EventManager.addEventListener("PopMyInfoTeamSetting destroy", (e) =>
        {
            EventManager.removeEventListener(e);
            SetCurrentTeamSlot();
        });
    }

    bool isTweeining = false;

    public
    void OnClickPrevTeam()
    {
        if (isTweeining)
        {
            return;
        }

        // Groups are numbered from 1. With CurParty 1 the index becomes 0, so it wraps to
        // MaxPartyGroup.
        int prevIndex = PlayerPartyManager.CurParty - 1;
        if (prevIndex <= 0)
        {
            prevIndex = PlayerPartyManager.MaxPartyGroup;
        }

        // Set before the tween starts and cleared only in the inner completion callback. Clicks
        // during either 0.2 s half are ignored.
        isTweeining = true;

        Vector3 curPos = m_gridTeam.transform.localPosition;
        Vector3 toPos = new Vector3(-800, curPos.y, 0);

        // The first half slides the grid off to x = -800. Its completion switches the group,
        // refills the slots and starts the second half from x = 800 back to the original position,
        // so the new team enters from the opposite side.
        UI_Tweener.TweenPos(m_gridTeam.gameObject, 0.2f, curPos, toPos, () =>
        {
            Vector3 curPos2 = new Vector3(800, curPos.y, 0);
            PlayerHeros.ChangePartyGroup(prevIndex);
            SetCurrentTeamSlot();

            UI_Tweener.TweenPos(m_gridTeam.gameObject, 0.2f, curPos2, curPos, () =>
            {
                AudioLive.PlayClip("UI_Tab");
                isTweeining = false;
            }, UITweener.Method.EaseIn);
        }, UITweener.Method.EaseIn);
    }
    public void OnClickNextTeam()
    {
        if (isTweeining)
        {
            return;
        }

        // Wraps past the last group: with MaxPartyGroup 4 and CurParty 4, the index 5 becomes 1.
        int nextIndex = PlayerPartyManager.CurParty + 1;
        if (nextIndex > PlayerPartyManager.MaxPartyGroup)
        {
            nextIndex = 1;
        }

        isTweeining = true;

        Vector3 curPos = m_gridTeam.transform.localPosition;
        // Mirror of OnClickPrevTeam: the grid exits to the right at x = 800 and the new team
        // enters from x = -800.
        Vector3 toPos = new Vector3(800, curPos.y, 0);

        UI_Tweener.TweenPos(m_gridTeam.gameObject, 0.2f, curPos, toPos, () =>
        {
            Vector3 curPos2 = new Vector3(-800, curPos.y, 0);
            PlayerHeros.ChangePartyGroup(nextIndex);
            SetCurrentTeamSlot();
            UI_Tweener.TweenPos(m_gridTeam.gameObject, 0.2f, curPos2, curPos, () =>
            {
                AudioLive.PlayClip("UI_Tab");
                isTweeining = false;
            }, UITweener.Method.EaseIn);
        }, UITweener.Method.EaseIn);
    }

    public void SetDesc()
    {
        SetTitle(m_info.Name);
        m_lblDesc.text = m_info.Desc;
    }

    void SetCurrentTeamSlot()
    {
        // CurParty is 1-based, so party 1 maps to 'A', 2 to 'B', and so on.
        char slot = (char)('A' + (PlayerPartyManager.CurParty - 1));
        m_lblTeam.text = string.Format("{0}", slot);

        // Every icon is emptied first, so slots without a member stay blank after switching to a
        // group with fewer members.
        for (int i = 0; i < m_teamIcons.Length; i++)
        {
            m_teamIcons[i].SetEmpty();
        }

        PartyGroup group = PlayerHeros.partyGroup;
        for (int i = 0; i < m_teamIcons.Length; i++)
        {
            // Members is indexed by icon position. When it is not null, it must have at least as
            // many entries as m_teamIcons.
            if (group.Members != null && group.Members[i] != null)
            {
                // The player is matched by reference; other members are resolved to their ally
                // object by CHARID.
                if (group.Members[i] == PlayerHeros.Player)
                {
                    m_teamIcons[i].SetActor(PlayerHeros.Player);
                }
                else
                {
                    CAlly ally = PlayerAllyCharacterList.Find(group.Members[i].Status.CHARID);
                    m_teamIcons[i].SetActor(ally);
                }
            }
        }

        // The skill name and icon come from the current team skill lookup, not from the members
        // shown above.
        TeamSkill skill = PlayerTeamSkillList.GetCurrentTeamSkill();
        TeamSkillInfo info = skill.GetData();
        m_lblSkillName.text = skill.GetLvInfo().Name;
        m_skillIcon.SetSkill(skill);
    }

    void SetBattleMonster()
    {
        GameObject prefab = ResourceDB.GetResource("Prefabs/In_Asset/NGUI/_BaseObj/MonIcon");

        MapInfo mapInfo = GameData_EX<MapData, MapInfo>.GetData(m_info.MapId);
        int maxLv = 0;
        int maxGrade = 0;

        List<MonInfo> monList = new List<MonInfo>();
        // Walks every group, every monster entry and every battle monster, keeping only the first
        // occurrence of each monster id. That entry records the level cap and grade of the group
        // where it was first seen.
        for (int i = 0; i < mapInfo.Groups.Count; i++)
        {
            maxLv = mapInfo.Groups[i].MonsterMaxLv;
            maxGrade = mapInfo.Groups[i].Grade;
            for (int j = 0; j < mapInfo.Groups[i].Monsters.Count; j++)
            {
                for (int k = 0; k < mapInfo.Groups[i].Monsters[j].BattleMonsters.Count; k++)
                {
                    M_BattleMonsterInfo mon = mapInfo.Groups[i].Monsters[j].BattleMonsters[k];
                    if (monList.Find(im => im.mon.Id == mon.Id) == null)
                        monList.Add(new MonInfo(mon, maxLv, maxGrade));
                }
            }
        }
        maxLv = mapInfo.Groups[mapInfo.Groups.Count - 1].MonsterMaxLv;
        maxGrade = mapInfo.Groups[mapInfo.Groups.Count - 1].Grade;

        // Sorts by the monster's own Level, so entries with level 0, which later show the group
        // cap, come first.
        monList = monList.OrderBy(a => a.mon.Level).ToList();
        for (int k = 0; k < monList.Count; k++)
        {
            GameObject slotChild = NGUITools.AddChild(m_gridMonster.gameObject, prefab);
            slotChild.GetComponent<UIDragScrollView>().enabled = true;
            MonIcon icon = slotChild.GetComponent<MonIcon>();
            icon.SetMonster(monList[k].mon.Id);
            // A positive grade or level on the monster data wins; otherwise the group values
            // stored in MonInfo are shown.
            if (monList[k].mon.Grade > 0)
            {
                icon.SetGradeStar(monList[k].mon.Grade);
            }
            else
            {
                icon.SetGradeStar(monList[k].grade);
            }

            if (monList[k].mon.Level > 0)
            {
                icon.SetLevel(monList[k].mon.Level);
            }
            else
            {
                icon.SetLevel(monList[k].lv);
            }
        }

    }


    /// <summary>
    /// Sets the text once with ClampContent and an ellipsis at the default width, so NGUI's
    /// processedText holds the truncated string. It then switches to ResizeFreely and sets that
    /// truncated string, so the label sizes itself to it.
    /// </summary>
    void SetTitle(string title)
    {
        m_lblTitle.overflowMethod = UILabel.Overflow.ClampContent;
        m_lblTitle.overflowEllipsis = true;
        m_lblTitle.width = m_DefaultWidth;

        m_lblTitle.text = title;
        string sentence = m_lblTitle.processedText;
        m_lblTitle.overflowMethod = UILabel.Overflow.ResizeFreely;
        m_lblTitle.text = sentence;
    }
}
