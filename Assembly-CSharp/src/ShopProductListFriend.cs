/*
 * Friend-point shop list that can be refreshed for crystals and can show a help text. A confirmed
 * refresh sends the FriendShop renew request. The returned products object then rebuilds the list
 * through OnRecv and sets the next refresh time and step shown in m_lblRemainSec.
 */
using UnityEngine;
using fastJSON;

public class ShopProductListFriend : ShopProductList
{
    public UILabel m_lblRemainSec;
    /// <summary>
    /// Refresh step used to look up the cost; it is 1 until the first renew reply replaces it.
    /// </summary>
    private int m_nRefreshStep = 1;

    public override void OnUpdateItem(int index, GameObject go)
    {
        if (m_List.Count == 0)
            return;

        ShopProductCardFriend card = go.GetComponent<ShopProductCardFriend>();
        ShopItemInfo sInfo = (ShopItemInfo)m_List[index];
        card.SetData(sInfo);
    }

    public void OnClickRenew()
    {
        int priceCrystal = ShopRenewPayData.Get(m_nRefreshStep).Cost;

        string storeType = "FriendShop";

        var ui = PopPriceConfirm.Pop(

            UI_Utill.GetComponentToParent<A2X_UI_Base>(gameObject),
            LM.Tr("KEY_FriendShopRefresh"),
            () =>
            {
                ClientNet.webServer.REQ_ShopRenew(storeType,
                    (int rcode, JsonData data) =>
                    {
                        // On an error code nothing is updated.
                        if (rcode != 0)
                            return;

                        if (data.ContainsKey("account"))
                        {
                            PlayerHeros.Account.SetData(data.GetObject("account"));
                        }

                        JsonData json = data.GetObject("products");

                        // With isRenew true, OnRecv reads the list from this object directly.
                        OnRecv(true, storeType, rcode, json);

                        SetRefreshInfo(json);
                    });
            }
            );

        ui.SetOkButtonLabel(LM.Tr("KEY_RefreshList"));
        ui.SetPrice(LM.Tr("KEY_RefreshCost") + ":", priceCrystal, "Crystal");
    }

    public void OnClickDesc()
    {
        // Shows the friend-shop description popup attached to the closest parent UI.
        PopDescMsgBox.Pop(UI_Utill.GetComponentToParent<A2X_UI_Base>(gameObject), LM.Tr("KEY_ShopFriend"));
    }

    public void SetRefreshInfo(JsonData j)
    {
        m_lblRemainSec.text = LM.Tr("KEY_NextRefresh") + " " + j.GetString("next_renew_time");
        // The next refresh time is shown exactly as the server sends it.
        m_nRefreshStep = j.GetInt("next_renew_step");
    }
}
