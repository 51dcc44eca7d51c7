/*
 * Shows the result screen when leaving an open field. Pop resets the static gold and elite point
 * totals, asks the server for the field inventory and stores the account totals it returns. It
 * then moves the returned items into the player's field drop lists and mail cache, and only after
 * that loads the full-screen popup. The displayed gains are the server totals minus the current
 * local values. Because OnDestroy writes the totals back, the gains must be read before the popup
 * is destroyed. Closing runs the recommend shop check and then leaves the dungeon.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using fastJSON;
using UnityEngine;

public class PopOpenFieldExit : PopResultBase
{
    /// <summary>
    /// Account totals from the last Pop response. They are static because they are filled before
    /// the popup instance exists.
    /// </summary>
    static int nTotalElitePoint = 0;

    static int nTotalGold = 0;
    protected override
    int GetGold()
    {
        // Gain is the server total minus local gold: with a total of 1500 and local gold of 1200
        // it returns 300. A zero or negative gain logs an error and returns 0.
        if ((nTotalGold - PlayerHeros.Gold) > 0)
        {
            return (nTotalGold - PlayerHeros.Gold);
        }
        else
        {
            A2X.LogError("nTotalGold - PlayerHeros.Gold");
            return 0;
        }
    }

    protected override
    int GetElitePoint()
    {
        if ((nTotalElitePoint - PlayerHeros.ElitePoint) > 0)
        {
            return (nTotalElitePoint - PlayerHeros.ElitePoint);
        }
        else
        {
            A2X.LogError("nTotalElitePoint - PlayerHeros.ElitePoint");
            return 0;
        }
    }



    public UIGrid m_evIconGrid;

    public FreeFieldEventIcon m_goldEventIcon;
    public FreeFieldEventIcon m_expEventIcon;

    public static
    void Pop(JsonData data, Action<PopOpenFieldExit> onLoad = null)
    {
        // Reset before each request so values from an earlier exit are not reused. A response
        // missing either key leaves its total at 0.
        nTotalGold = 0;
        nTotalElitePoint = 0;
        ClientNet.webServer.REQ_FreeFieldInvenRecv((rcode, dataRecv) =>
        {
            // On a non-zero result code nothing else happens: no items are cached, no popup is
            // loaded and onLoad is never called.
            if (rcode != 0)
                return;

            if (dataRecv.ContainsKey("account"))
            {
                JsonData acc_info = dataRecv.GetObject("account");
                if (acc_info.ContainsKey("gold"))
                {
                    nTotalGold = acc_info.GetInt("gold");
                }
                if (acc_info.ContainsKey("elite_point"))
                {
                    nTotalElitePoint = acc_info.GetInt("elite_point");
                }
            }

            List<object> list = new List<object>();
            string[] reward_items = new string[] { "inven_items" };
            PopItemGetList.MakeItemList(dataRecv, reward_items, ref list, false);
            // Both caches are cleared before refilling. Only the InvenItem entries of the parsed
            // list are added as field drops.
            PlayerInventory.CacheDropItemsToMail.Clear();
            PlayerInventory.CacheDropItems.Clear();

            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] is InvenItem)
                {
                    InvenItem item = list[i] as InvenItem;
                    PlayerInventory.AddFieldDropItem(item);
                }
            }


            // Each mail entry is read for type, id and amount and cached for mail, separately from
            // the inventory drops above.
            JsonData mailItems = dataRecv.GetObject("mail_items");

            if (mailItems != null && mailItems.Count > 0)
            {
                for (int i = 0; i < mailItems.Count; i++)
                {
                    fastJSON.JsonData itemData = (fastJSON.JsonData)mailItems[i];
                    string type = itemData.GetString("type");
                    string id = itemData.GetString("id");
                    int amount = itemData.GetInt("amount");

                    PlayerInventory.AddFieldDropItemToMail(type, id, amount);
                }
            }


            
            // The popup is created only inside this callback, after the totals and item caches
            // have been filled.
            A2X_Full_Popup.AddFullUI<PopOpenFieldExit>("Prefabs/In_Asset/NGUI/OpenField/PopOpenFieldExit", (pop) =>
            {
                pop.SetData(data, dataRecv);
                StatUpdate();
                UI_Utill.SetPanelDepthUp(NGUIScene.guiRoot, pop.gameObject, 1, true);

                if (onLoad != null)
                {
                    onLoad(pop);
                }
            });
        });
    }

    override protected
    void Awake()
    {
        m_goldEventIcon.gameObject.SetActive(false);
        m_expEventIcon.gameObject.SetActive(false);
        base.Awake();
    }

    override protected
    void Start()
    {
        base.Start();
        AudioLive.PlayClip("UI_StageClear");
    }

    override protected
    void OnDestroy()
    {
        // Writes each server total back only when it is positive, so a response without gold or
        // elite_point leaves the local value unchanged.
        if (nTotalGold > 0)
        {
            PlayerHeros.Gold = nTotalGold;
        }

        if (nTotalElitePoint > 0)
        {
            PlayerHeros.ElitePoint = nTotalElitePoint;
        }
        if (PlayerHeros.Account.inven_bag != null)
        {
            PlayerHeros.Account.inven_bag.is_status = false;
        }

        base.OnDestroy();
    }

    override public
    void OnClosePopup()
    {
        // The previous field is marked before the shop check; the dungeon is left only in the
        // check's callback, or an error is logged if no dungeon scene exists.
        LobbyScene.m_PrevField = "OpenField";

        UI_Utill.Get().CheckRecommendShop(GameVarData.RECOMMEND_PRODUCT_NORMAL, () =>
        {
            if (DungeonScene.Instance != null)
            {
                DungeonScene.Instance.LeaveDungeon();
            }
            else
            {
                A2X.LogError("PopOpenFieldExit OnClickClose");
            }
        });
    }

    public
    void SetData(JsonData data, JsonData dataRecv)
    {
        // Both JSON arguments go unused; the base coroutine is started with null.
        StartCoroutine(eSetData(null));
    }

    protected override
    IEnumerator SetReward(List<RewardInfo> lst)
    {
        m_expEventIcon.gameObject.SetActive(false);
        m_goldEventIcon.gameObject.SetActive(false);
        // Boost icons appear 0.4 s later while the base reward coroutine runs. Each one appears
        // only when its event exists with seconds remaining, and the grid is laid out 0.1 s after
        // that.
        DelayedCall.delayCall(0.4f, () =>
        {
            RecvFreeFieldEvent e = PopOpenFieldCharge.recvOpenFieldInfo.GetEvent("BoostGold");
            if (e != null && e.sec > 0)
            {
                m_goldEventIcon.gameObject.SetActive(true);
                m_goldEventIcon.SetData(e);
                BaseIcon.AddIconEffect(m_goldEventIcon.gameObject);
            }
            e = PopOpenFieldCharge.recvOpenFieldInfo.GetEvent("BoostExp");
            if (e != null && e.sec > 0)
            {
                m_expEventIcon.gameObject.SetActive(true);
                m_expEventIcon.SetData(e);
                BaseIcon.AddIconEffect(m_expEventIcon.gameObject);
            }
            DelayedCall.delayCall(0.1f, m_evIconGrid.Reposition);
        });
        yield return base.SetReward(lst);
    }
}
