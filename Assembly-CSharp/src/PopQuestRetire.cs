/*
 * Shows the retire popup after a failed quest. SetData applies the account data if present, sends
 * gold analytics, stores the new quest progress and adds new items, then starts the base reward
 * display. The close handler runs the lose-case shop check and then leaves the dungeon or
 * continuous battle scene. Retry revives the party and reopens the current quest's detail popup.
 */
using UnityEngine;
using fastJSON;

public class PopQuestRetire : PopResultBase
{
    public static void Pop(JsonData data, System.Action<PopQuestRetire> onLoad = null)
    {
        A2X_Full_Popup.AddFullUI<PopQuestRetire>("Prefabs/In_Asset/NGUI/Quest/PopQuestRetire", (PopQuestRetire pop) =>
        {
            pop.SetData(data);
            PopQuestRetire.StatUpdate();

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
    }

    protected override void Start()
    {
        base.Start();
        AudioLive.PlayClip("UI_Retire");
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    public override void OnClosePopup()
    {
        // Unlike the clear popup, the base close is never called here; the popup goes away only
        // through the scene exit in the shop callback.
        LobbyScene.m_PrevField = "ScenarioField";

        UI_Utill.Get().CheckRecommendShop(GameVarData.RECOMMEND_PRODUCT_LOSE, () =>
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
                A2X.LogError("PopQuestRetire OnClosePopup");
            }
        });
    }

    public void OnClickRetry()
    {
        PlayerHeros.Player.Status.IsDie = false;

        foreach (CAlly ally in PlayerAllyCharacterList.AllyCharacterList)
            ally.Status.IsDie = false;

        // Unlike the clear popup, the characters are also laid out for the UI before the detail
        // popup opens.
        UI_Utill.PlaceCharListForUI(PlayerHeros.Player, PlayerAllyCharacterList.AllyCharacterList);

        QuestInfo qInfo = QuestManager.m_curQuestInfo;
        RecvQuestInfo rqInfo = QuestManager.m_progressQuestInfo;

        PopQuestDetail pop = PopQuestDetail.Pop(qInfo, rqInfo);
        UI_Utill.SetPanelDepthUp(NGUIScene.guiRoot, pop.gameObject, 1);
    }

    public static void SendAnalytics()
    {
        // All gold gained since the saved amount is tracked under the quest's map, with no reward
        // share taken out first; nothing is sent if the gain is zero or less.
        int gold = PlayerHeros.Gold - QuestManager.SaveGold;

        RecvQuestInfo questInfo = QuestManager.m_progressQuestInfo;
        QuestInfo clearQuestInfo = QuestData.GetData(questInfo.quest_id);

        string qid = QuestManager.m_progressQuestInfo.quest_id;
        QuestInfo qInfo = QuestData.GetData(qid);

        if (gold > 0)
            AnalyticsTJ.TrackEvent("GoldEarn", qInfo.MapId, qInfo.MapGroupId.ToString(), gold);

    }

    public void SetData(JsonData data)
    {
        JsonData accountData = data.GetObject("account");
        // A missing account object is skipped here, while the clear popup applies it without
        // checking.
        if (accountData != null)
        {
            PlayerHeros.Account.SetData(data.GetObject("account"), true);
        }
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

        StartCoroutine(eSetData());
    }
}
