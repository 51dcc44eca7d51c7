/*
 * Shows the quest-clear result popup. Pop loads the prefab and calls SetData, which applies the
 * server response to account, quest progress, inventory and mail, sends gold analytics, and then
 * starts eSetData. eSetData shows a rank effect based on the death count, then lets the base class
 * show the first-clear or regular rewards. The Next, Retry and close handlers reset death flags
 * and open the next or current quest's detail popup, or leave the scene through CloseQuestResult.
 * OnDestroy records any rank change for the lobby-entry sequence.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using fastJSON;

/// <summary>
/// 퀘스트 완료 후 결과 팝업(승리 팝업)
/// </summary>
public class PopQuestResult : PopResultBase
{
    /// <summary>
    /// Indexed 0 to 3 by eSetData, so it needs at least four entries; Awake hides them all so that
    /// only the chosen one becomes visible.
    /// </summary>
    public GameObject[] m_rankEffect;
    public UIGrid m_btnGrid;
    public UIButton m_btnNext;
    
    public static void Pop(JsonData data, System.Action<PopQuestResult> onLoad = null)
    {
        // The popup is set up in the load callback: data first, then StatUpdate, then the depth
        // raise, so onLoad gets a filled popup drawn one depth above the GUI root.
        A2X_Full_Popup.AddFullUI<PopQuestResult>("Prefabs/In_Asset/NGUI/Quest/PopQuestResult", (PopQuestResult pop) =>
        {
            pop.SetData(data);
            PopQuestResult.StatUpdate();

            UI_Utill.SetPanelDepthUp(NGUIScene.guiRoot, pop.gameObject, 1);

            if (onLoad != null)
            {
                onLoad(pop);
            }
        });
    }
    protected override void Awake()
    {
        base.Awake();

        for (int i = 0; i < m_rankEffect.Length; i++)
        {
            m_rankEffect[i].SetActive(false);
        }
    }

    protected override void Start()
    {
        base.Start();
        // Other code can listen for this event; eSetData sends the matching "PopQuestResult End"
        // event once the rewards have been shown.
        EventManager.dispatchEvent("PopQuestResult Start", null);
        AudioLive.PlayClip("UI_StageClear");
    }
    
    //파괴될때 문제 되는 일들 정리
    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Only when the level went up. curRank is written only if no earlier result stored it, so
        // it keeps the first starting rank, while nextRank is always overwritten with the latest
        // one.
        if(m_charResult.nextLevel > m_charResult.curlevel)
        {
            if(!UI_Utill.LobbyEnterSequence.meta.ContainsKey("curRank"))
            {
                UI_Utill.LobbyEnterSequence.AddOrUpdate("curRank", m_charResult.curlevel);
            }
            UI_Utill.LobbyEnterSequence.AddOrUpdate("nextRank", m_charResult.nextLevel);
        }

        if (LobbyScene.Instance != null)
        {
            LobbyScene.Instance.PopUp();
        }
    }

    public override void OnClosePopup()
    {
        // Inside a dungeon or continuous battle the base close is skipped, and the popup is left
        // to the scene exit that CloseQuestResult starts.
        if (DungeonScene.Instance == null && ContinuousBattleScene.Instance == null)
        {
            base.OnClosePopup();
        }

        if (QuestManager.m_progressQuestInfo != null)
            UI_Utill.LobbyEnterSequence.AddOrUpdate("Quest_Clear_Town", QuestManager.m_curQuestInfo.Id);

        if (LobbyScene.Instance == null)
        {
            LobbyScene.m_PrevField = "ScenarioField";

            // On the first success of QS_0010, QS_0015 or QS_0020 (never QS_0002), and while the
            // account flag is false, an extra lobby-entry step is queued with an empty value.
            if (QuestManager.m_progressQuestInfo.success_count == 1 && QuestManager.m_progressQuestInfo.quest_id != "QS_0002")
            {
                if (PlayerHeros.Account.is_review == false)
                {
                    if (QuestManager.m_progressQuestInfo.quest_id == "QS_0010" ||
                        QuestManager.m_progressQuestInfo.quest_id == "QS_0015" ||
                        QuestManager.m_progressQuestInfo.quest_id == "QS_0020")
                        UI_Utill.LobbyEnterSequence.AddOrUpdate("PopReview", string.Empty);
                }
            }

            // CloseQuestResult runs only from the callback of the recommended-shop check, so the
            // shop check comes before the scene is left or the data is cleared.
            UI_Utill.Get().CheckRecommendShop(GameVarData.RECOMMEND_PRODUCT_NORMAL, () =>
            {
                CloseQuestResult();
            });
        }
    }

    /// <summary>
    /// Chooses one exit path: leave the dungeon, return from continuous battle, or destroy this
    /// popup, clear QuestManager and refresh an open PopQuest list.
    /// </summary>
    public static void CloseQuestResult()
    {
        if (DungeonScene.Instance != null)
        {
            DungeonScene.Instance.LeaveDungeon();
        }
        else if (ContinuousBattleScene.Instance != null)
        {
            ContinuousBattleScene.Instance.ReturnToLobby();        
        }
        else
        {
            UI_Utill.Destroy<PopQuestResult>();
            QuestManager.ClearAllData();

            PopQuest popQuest = UI_Utill.GetComponentFromRoot<PopQuest>();
            if (popQuest != null)
            {
                popQuest.SetData();
            }
        }
    }
    
    public void OnClickRetry()
    {
        // Clears the death flags on the player and every ally before the current quest's detail
        // popup opens again, one depth above the GUI root.
        PlayerHeros.Player.Status.IsDie = false;

        foreach (CAlly ally in PlayerAllyCharacterList.AllyCharacterList)
            ally.Status.IsDie = false;

        QuestInfo qInfo = QuestManager.m_curQuestInfo;
        RecvQuestInfo rqInfo = QuestManager.m_progressQuestInfo;

        PopQuestDetail pop = PopQuestDetail.Pop(qInfo, rqInfo);
        UI_Utill.SetPanelDepthUp(NGUIScene.guiRoot, pop.gameObject, 1);
    }
    
    public void OnClickNext()
    {
        PlayerHeros.Player.Status.IsDie = false;

        foreach (CAlly ally in PlayerAllyCharacterList.AllyCharacterList)
            ally.Status.IsDie = false;

        // A null result, meaning no next quest, is logged and nothing opens.
        QuestInfo qInf = QuestData.GetNextQuest(QuestManager.m_curQuestInfo.Id);

        if (qInf == null)
        {
            A2X.LogError("qInfo == null");
            return;
        }

        string lastScene = qInf.SceneId;

        string chapterId = QuestChapterData.GetChapterID(qInf.SceneId);

        // First loads the chapter's scene-open info. If the scene's quest info is not cached yet,
        // it loads the scene's quest list before opening the detail popup.
        QuestManager.GetSceneOpenInfoList(chapterId, () => {
        
            RecvQuestInfo recvInfo = QuestManager.GetQuestInfo(lastScene, qInf.Id);

            if (recvInfo != null)
            {
                recvInfo = QuestManager.GetQuestInfo(lastScene, qInf.Id);
                PopQuestDetail pop = PopQuestDetail.Pop(qInf, recvInfo);
                UI_Utill.SetPanelDepthUp(NGUIScene.guiRoot, pop.gameObject, 1);
            }
            else
            {
                QuestManager.GetQuestList(lastScene, () =>
                {
                    recvInfo = QuestManager.GetQuestInfo(lastScene, qInf.Id);
                    PopQuestDetail pop = PopQuestDetail.Pop(qInf, recvInfo);
                    UI_Utill.SetPanelDepthUp(NGUIScene.guiRoot, pop.gameObject, 1);
                });
            }
        });
    }

    public static void SendAnalytics()
    {
        // Gold earned is current gold minus the saved amount. The quest's Gold reward is taken out
        // and tracked on its own, and only the rest is tracked under the map. Example: saved 1000,
        // now 1500, reward 300 gives a "Quest" event of 300 and a map event of 200.
        int gold = PlayerHeros.Gold - QuestManager.SaveGold;

        RecvQuestInfo questInfo = QuestManager.m_progressQuestInfo;
        QuestInfo clearQuestInfo = QuestData.GetData(questInfo.quest_id);

        List<RewardInfo> rwlst = null;
        // success_count 1 means first clear, which selects FirstRewards; eSetData uses the same
        // rule.
        if (questInfo.success_count == 1)
        {
            rwlst = clearQuestInfo.FirstRewards;
        }
        else
        {
            rwlst = clearQuestInfo.Rewards;
        }

        RewardInfo rwInfo = rwlst.Find((RewardInfo info) =>
        {
            if (info.Type == "Gold")
                return true;

            return false;
        });

        if (rwInfo != null)
        {
            gold -= rwInfo.Count;
            AnalyticsTJ.TrackEvent("GoldEarn", "Quest", null, rwInfo.Count);
        }

        string qid = QuestManager.m_progressQuestInfo.quest_id;
        QuestInfo qInfo = QuestData.GetData(qid);

        if(gold > 0)
            AnalyticsTJ.TrackEvent("GoldEarn", qInfo.MapId, qInfo.MapGroupId.ToString(), gold);

    }
    
    public void SetData(JsonData data)
    {
        // The Next button is hidden on the last quest of the scene. The grid is repositioned 0.1 s
        // later, after the button's active state has changed.
        if (QuestData.isLastQuestOfScene(QuestManager.m_curQuestInfo.SceneId, QuestManager.m_curQuestInfo.Id))
        {
            m_btnNext.gameObject.SetActive(false);
        }
        else
        {
            m_btnNext.gameObject.SetActive(true);
        }


        DelayedCall.delayCall(0.1f, m_btnGrid.Reposition);

        JsonData accountData = data.GetObject("account");
        PlayerHeros.Account.SetData(data.GetObject("account"), true);

        // Runs after the account data is applied but before m_progressQuestInfo is replaced, so it
        // reads the quest progress stored before this response.
        SendAnalytics();

        JsonData qLog = data.GetObject("quest");
        RecvQuestInfo rqInfo = new RecvQuestInfo();
        qLog.FillObject(rqInfo);
        QuestManager.m_progressQuestInfo = rqInfo;

        //획득한 아이템이 있으면 추가
        JsonData newItems = data.GetObject("new_items");
        if (newItems != null)
        {
            JsonData items = newItems.GetObject("items");
            PlayerInventory.AddItems(items);
        }


        JsonData mailItems = data.GetObject("mail_items");
        // Each mail entry is added by its type, id and amount; a missing or empty list adds
        // nothing.
        if (mailItems != null && mailItems.Count > 0)
        {
            for (int i = 0; i < mailItems.Count; i++)
            {
                JsonData mailItemData = (JsonData)mailItems[i];

                string type = mailItemData.GetString("type");// -> Item
                string id = mailItemData.GetString("id");// -> 아이템 코드
                int amount = mailItemData.GetInt("amount");

                PlayerInventory.AddFieldDropItemToMail(type, id, amount);
            }
        }




        StartCoroutine(eSetData());
    }

    protected override IEnumerator eSetData(List<RewardInfo> lst = null)
    {
        // Pauses 1 s, picks the rank, pauses 0.2 s, shows it, pauses 0.2 s, then runs the base
        // reward display.
        yield return new WaitForSeconds(1f);

        RecvQuestInfo pqInfo = QuestManager.m_progressQuestInfo;

        GameObject sprRank = null;
        int dead_count = 0;

        List<RewardInfo> rwlst = null;
        
        if (pqInfo != null)
        {
            QuestInfo qInfo = QuestData.GetData(pqInfo.quest_id);

            dead_count = pqInfo.dead_prog_count;

            // Deaths map to rank effects: 0 gives 0, 1 gives 1, 2 or 3 give 2, and 4 or more give
            // 3. With no progress info, no rank is shown and the base receives a null list.
            if(dead_count == 0)
            {
                sprRank = m_rankEffect[0];
            }
            else if (dead_count <= 1)
            {
                sprRank = m_rankEffect[1];
            }
            else if (dead_count <= 3)
            {
                sprRank = m_rankEffect[2];
            }
            else
            {
                sprRank = m_rankEffect[3];
            }

            if (pqInfo.success_count == 1)
            {
                rwlst = qInfo.FirstRewards;
            }
            else
            {
                rwlst = qInfo.Rewards;
            }
        }

        yield return new WaitForSeconds(0.2f);

        if (sprRank != null)
            sprRank.SetActive(true);

        yield return new WaitForSeconds(0.2f);

        yield return StartCoroutine(base.eSetData(rwlst));

        EventManager.dispatchEvent("PopQuestResult End", null);

        yield return null;
    }
}
