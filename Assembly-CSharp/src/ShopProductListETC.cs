/*
 * Item-shop list with a paid refresh. OnClickRenew prices the refresh from the current step, asks
 * for confirmation, then sends the renew request. The reply's products object replaces the list
 * through OnRecv and supplies the next refresh time and step.
 */
using UnityEngine;
using fastJSON;

public class ShopProductListETC : ShopProductList
{
    public UILabel m_lblRemainSec;
    /// <summary>
    /// Step 1 is used until a renew reply reports next_renew_step.
    /// </summary>
    private int m_nRefreshStep = 1;

    public override void OnUpdateItem(int index, GameObject go)
    {
        if (m_List.Count == 0)
            return;

        ShopProductCardETC card = go.GetComponent<ShopProductCardETC>();
        ShopItemInfo sInfo = (ShopItemInfo)m_List[index];
        card.SetData(sInfo);
    }

    public void OnClickRenew()
    {
        int priceCrystal = ShopRenewPayData.Get(m_nRefreshStep).Cost;

        string storeType = "ItemShop";

        var ui = PopPriceConfirm.Pop(

            UI_Utill.GetComponentToParent<A2X_UI_Base>(gameObject),
            LM.Tr("KEY_ETC_Refresh"),
            () =>
            {
                ClientNet.webServer.REQ_ShopRenew(storeType,
                    (int rcode, JsonData data) =>
                    {
                        if (rcode != 0)
                            return;

                        // Account data is updated only when the reply carries it.
                        if (data.ContainsKey("account"))
                        {
                            PlayerHeros.Account.SetData(data.GetObject("account"));
                        }

                        JsonData json = data.GetObject("products");

                        // isRenew true makes OnRecv read the list straight from the products
                        // object, without a category search.
                        OnRecv(true, storeType, rcode, json);

                        SetRefreshInfo(json);
                    });
            }
            );

        ui.SetOkButtonLabel(LM.Tr("KEY_RefreshList"));
        // The cost shown is the one looked up at tap time, before the server answers.
        ui.SetPrice(LM.Tr("KEY_RefreshCost") + ":", priceCrystal, "Crystal");
    }

    public void SetRefreshInfo(JsonData j)
    {
        m_lblRemainSec.text = LM.Tr("KEY_NextRefresh") + " " + j.GetString("next_renew_time");
        m_nRefreshStep = j.GetInt("next_renew_step");
    }
}
