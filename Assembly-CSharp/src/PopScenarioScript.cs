/*
 * Plays a quest's scripted dialogue as a popup, one speech at a time, then offers a start or close
 * button. Pop resolves the dialogue into static fields before the prefab is created, and SetData
 * and setDialogue read those fields; a second Pop overwrites them, and instance points to the
 * latest popup. For a "List" dialogue OnStart starts the quest, and any other type just closes the
 * popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class PopScenarioScript : PopScriptBase
{
    public UITexture m_BG;
    public UIButton m_btnStart;

    private static QuestInfo m_info;
    private static DialoguesInfo m_dInfos;
    private static DialogueInfo m_dInfo;

    public static PopScenarioScript instance;

///////////////////////////////////////////////////////////////////////////////////////////////////
    private static string m_Type = string.Empty;
    /// <summary>
    /// Returns null without creating the popup when the quest has no dialogue of this type, or none
    /// for the player's job. Only the second case clears the static fields.
    /// </summary>
    public static PopScenarioScript Pop(QuestInfo info, string type, string npcName = null)
    {
        m_Type = type;
        m_info = info;
        m_dInfos = m_info.GetDialogue(type, npcName);
        if(m_dInfos == null)
        {
            A2X.Log("m_dInfos == null " + type);
            return null;
        }

        m_dInfo = m_dInfos.GetDialogInfo(PlayerHeros.Player.Status.JOB);
        if (m_dInfo == null)
        {
            A2X.LogError("No Dialog Info : " + type);
            m_Type = null;
            m_info = null;
            m_dInfos = null;
            return null;
        }

        instance = AddUI<PopScenarioScript>("Prefabs/In_Asset/NGUI/Quest/PopScenarioScript");
        instance.SetData();
        // Raises the new popup's panel depth one step above the GUI root.
        UI_Utill.SetPanelDepthUp(NGUIScene.guiRoot, instance.gameObject, 1);

        return instance;
    }

    protected override void Start()
    {
        base.Start();
        m_btnStart.gameObject.SetActive(false);
    }

    /// <summary>
    /// Inside a dungeon, refreshes the field quest panel unless this was a "Clear_Pre" dialogue. It
    /// then clears instance and dispatches a "PopScenarioScript destroy" event.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();

        if (DungeonScene.Instance != null && m_Type != "Clear_Pre")
        {
            FieldQuestPanel panel = UI_Utill.GetComponentFromRoot<FieldQuestPanel>();
            if (panel != null)
                panel.SetData();
        }
        instance = null;

        EventManager.dispatchEvent("PopScenarioScript destroy");
    }

    /// <summary>
    /// Showing loads a texture only when none is set yet, taking the dialogue's BackImage or
    /// falling back to "Lobby_03". Hiding deactivates the object, and showing never reactivates it.
    /// </summary>
    public void ShowBG(bool show)
    {
        if (show)
        {
            if (m_BG.mainTexture == null)
            {
                if (!string.IsNullOrEmpty(m_dInfos.BackImage))
                {
                    m_BG.mainTexture = ResourceDB.GetResource<UnityEngine.Texture>(m_dInfos.BackImage, "textures");
                }
                else
                {
                    m_BG.mainTexture = ResourceDB.GetResource<UnityEngine.Texture>("Lobby_03", "textures");
                }
            }
        }
        else
        {
            m_BG.gameObject.SetActive(show);
        }
    }

    /// <summary>
    /// Disables the start button first, so repeated taps do nothing. For a listed quest with flag
    /// bit 128, the popup destroys itself when StartQuest calls back. Without that bit, no callback
    /// is passed and the popup is not destroyed here.
    /// </summary>
    public void OnStart()
    {
        UI_Utill.ButtonEnable(m_btnStart, false);
        if (m_Type == "List")
        {
            if ((m_info.Flags & 128) != 0)
            {
                PopQuestDetail.StartQuest(m_info, () =>
                {
                    Destroy(this.gameObject);
                });
            }else
            {
                PopQuestDetail.StartQuest(m_info);
            }
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    void SetData()
    {
        ShowBG(true);
        
        // The button reads "close" except for listed quests without flag 128, which keep their
        // original label.
        if (m_Type == "List")
        {
            if ((m_info.Flags & 128) != 0)
            {
                UILabel lbl = UI_Utill.GetComponentRecursively<UILabel>(m_btnStart.gameObject);
                lbl.text = LM.Tr("KEY_Close");
            }
        }
        else
        {
            UILabel lbl = UI_Utill.GetComponentRecursively<UILabel>(m_btnStart.gameObject);
            lbl.text = LM.Tr("KEY_Close");
        }

        if (m_dInfos == null)
        {
            A2X.LogError("m_dInfos == null");
        }

        string heroJob = UI_Utill.GetHeroJobBaseTxtrName(PlayerHeros.Player.Status.JOB);

        // Takes the first dialogue marked "All", or one matching the player's gender and job
        // texture name. This replaces the job-based choice Pop made; if nothing matches, that
        // earlier choice stays.
        foreach (DialogueInfo one in m_dInfos.Dialogue)
        {
            if (one.Hero == "All")
            {
                m_dInfo = one;
                break;
            }
            else if (one.Gender == PlayerHeros.Player.Feature.Gender && one.Hero == heroJob)
            {
                m_dInfo = one;
                break;
            }
        }

        if (m_dInfo == null)
        {
            A2X.LogError("m_dInfo == null");
            return;
        }

        StartCoroutine(setDialogue());
    }

    IEnumerator setDialogue()
    {
        // Auto-quest debug mode presses start after 0.25 s, even while lines are still playing.
        if (PopDebug.isAutoQuest)
        {
            DelayedCall.delayCall(0.25f, ()=> OnStart());
        }

        // For each speech, hides all three title and portrait slots and shows the speaker's image
        // at its site. The image is tinted by the optional hex Alpha color, or white when it is
        // empty. It then resets the text, touch flag and hand, and waits for setTextScript to
        // finish before the next speech.
        for (int idx = 0; idx < m_dInfo.Speech.Count; ++idx)
        {
            for (int i = 0; i < 3; ++i)
            {
                m_lblTitles[i].gameObject.SetActive(false);
                m_jobCardImage[i].gameObject.SetActive(false);
            }

            Color colorTint = Color.white;
            if (!string.IsNullOrEmpty(m_dInfo.Speech[idx].Alpha))
            {
                colorTint = UI_Utill.HexToColor(m_dInfo.Speech[idx].Alpha);
            }
            SetOneImage(m_dInfo.Speech[idx].Site, m_dInfo.Speech[idx].Speaker, colorTint);

            string msg = m_dInfo.Speech[idx].Lines;

            StopCoroutine("setTextScript");
            m_Text.text = string.Empty;
            m_isTouch = false;
            m_Hand.SetActive(false);
            yield return StartCoroutine(setTextScript(msg));
        }

        // After the last line the button appears, and a test auto-click presses it after 0.3 s.
        m_isTouch = false;
        m_btnStart.gameObject.SetActive(true);

        if (TutorialManager._autoClickForTest)
        {
            DelayedCall.delayCall(0.3f, () => OnStart());
        }
    }

    /// <summary>
    /// Disables the pressed button, then goes straight to OnStart.
    /// </summary>
    public void OnClickSkip()
    {
        UI_Utill.ButtonEnable(UIButton.current, false);

        OnStart();
    }
}
