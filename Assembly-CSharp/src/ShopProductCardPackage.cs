/*
 * Shows a real-money package card and drives its store purchase. SetData reads the cash product
 * record and sets the limit text. It then shows either a price or, for the monthly package while
 * its card is active, a remaining-days note; OnClickBuy reads that state back through the cant-buy
 * label. A confirm popup leads to a server billing check, an age check and then the platform
 * payment, whose result arrives in OnBillResult to refresh the card and the shop's package list.
 * testBuy is a separate static path that asks the server to grant the product directly.
 */
using UnityEngine;
using fastJSON;

public class ShopProductCardPackage : ShopProductCard
{
    /// <summary>
    /// On success, the server reply feeds the obtained-items popup and, when present, the account
    /// data. The callback is nulled after its first call, so a repeated response cannot report
    /// twice.
    /// </summary>
    public static void testBuy(CashProductInfo cInfo, System.Action<PurchaseResult> onResult)
    {
        ClientNet.webServer.REQ_BillingTest(cInfo.Id, (int rcode, JsonData json) =>
        {
            // The wait indicator is hidden on both success and failure.
            WaitPrgs.hide();
            if (rcode == 0)
            {
                PopItemGetList list = PopItemGetList.pop(LM.Tr("KEY_BuyedGoods"), NGUIScene.guiRoot);
                list.SetDataAndRecv(json);

                #region account
                JsonData acc = json.GetObject("account");
                if (acc != null)
                    PlayerHeros.Account.SetData(acc);
                #endregion

                if (onResult != null)
                {
                    onResult(PurchaseResult.PurchaseOK);
                    onResult = null;
                }
            }
            else
            {
                if (onResult != null)
                {
                    onResult(PurchaseResult.PurchaseFail);
                    onResult = null;
                }
            }
        });
    }

    public override void OnClickCard()
    {
        OnClickBuy();
    }

    public override void OnClickBuy()
    {
        if (current != null)
            return;
        current = this;
        A2X.Log("ShopProductCardPackage OnClickBuy");

        CashProductInfo cInfo = CashProductData.GetData((m_Info as ShopPropertyInfo).product_id);

        // The monthly package uses its own confirm popup. Both branches otherwise run the same
        // billing-check, age-check and payment steps.
        if ((m_Info as ShopPropertyInfo).product_id == "Package_Month")
        {
            // Buyable means the cant-buy label is hidden. SetData shows that label while a monthly
            // card is active, so isCanBuy is then false.
            bool isCanBuy = m_lblCantBuy.gameObject.activeSelf == false;
            PopPriceConfirmMonthly.Pop(UI_Utill.GetComponentToParent<A2X_UI_Base>(gameObject), isCanBuy, (ShopPropertyInfo)m_Info, () =>
            {
                ClientNet.webServer.REQ_BillingCheck(cInfo.Id, (int rcode, JsonData data) =>
                {
                    // From here the age check and the store's payment hold the purchase.
                    current = null;
                    // A non-zero billing-check code ends the flow without a message; current is
                    // already cleared, so the card can be tapped again.
                    if (rcode != 0)
                        return;

                    // The age check receives the first listed price, and the platform payment is
                    // requested only after it passes.
                    PopAgeCheck.Pop(UI_Utill.GetComponentToParent<A2X_UI_Base>(gameObject), cInfo.Prices[0].Price, () =>
                    {
                        PlatformServiceInst.GetIAP().RequestPayment(cInfo, OnBillResult);
                    });
                });
            });
        }
        else
        {
            bool isCanBuy = m_lblCantBuy.gameObject.activeSelf == false;
            PopPriceConfirmPackage.Pop(UI_Utill.GetComponentToParent<A2X_UI_Base>(gameObject), isCanBuy, (ShopPropertyInfo)m_Info, () =>
            {
                ClientNet.webServer.REQ_BillingCheck(cInfo.Id, (int rcode, JsonData data) =>
                {
                    // From here the age check and the store's payment hold the purchase.
                    current = null;
                    if (rcode != 0)
                        return;

                    PopAgeCheck.Pop(UI_Utill.GetComponentToParent<A2X_UI_Base>(gameObject), cInfo.Prices[0].Price, () =>
                    {
                        PlatformServiceInst.GetIAP().RequestPayment(cInfo, OnBillResult);
                    });
                });
            });
        }
    }

    /// <summary>
    /// Virtual so a subclass can refresh a different list. A failed result changes nothing.
    /// </summary>
    protected virtual void OnBillResult(PurchaseResult r)
    {
        if (r == PurchaseResult.PurchaseOK)
        {
            ShopPropertyInfo prop = (m_Info as ShopPropertyInfo);
            if (prop != null)
            {
                // Rebuilding the card reapplies the current account state, for example hiding the
                // buy button for the monthly package.
                SetData(prop);

                // Refetches the Package category with checkCache false, so the already loaded list
                // is not reused.
                UI_Utill.GetA2XComponent<PopShop>().m_packageList.ReqData("Package"
                    , false
                    , data => { });

                AnalyticsTJ.TrackEvent("CashBuy", prop.product_id, prop.product_id, 1);
            }
        }
        else
        {
            //구매 실패?
        }
    }

    public override void SetData(ShopPropertyInfo sInfo)
    {
        CashProductInfo cInfo = CashProductData.GetData(sInfo.product_id);
        m_Info = sInfo;

        // A MonthlyCard-type product always shows the per-month limit, whatever its LimitedSale
        // value.
        if (cInfo.Type == "MonthlyCard")
            SetLimit("Month");
        else
            SetLimit(cInfo.LimitedSale);

        m_lblTitle.text = cInfo.Name;
        m_lblDesc.text = cInfo.Desc;

        if (sInfo.product_id == "Package_Month")
        {
            // The lobby panel, when present, is told to refresh its monthly-package display each
            // time this card is bound.
            if (LobbyUIPanel.instance != null)
                LobbyUIPanel.instance.UpdateMonthPackage();

            if (PlayerHeros.Account.month_card.is_apply)
            {
                //월카드 구매가능한 기간이 아니면 이렇게 날짜 몇일 남았는지...
                m_btnBUY.gameObject.SetActive(false);
                m_lblCantBuy.gameObject.SetActive(true);
                m_lblDiscount.gameObject.SetActive(false);
                // The remaining-days text uses daily_count from the account's month card.
                m_lblCantBuy.text = LM.Tr("KEY_PostRemainDayTime", PlayerHeros.Account.month_card.daily_count);
            }
            else
            {
                m_btnBUY.gameObject.SetActive(true);
                m_lblCantBuy.gameObject.SetActive(false);
                SetPrice(cInfo.Prices[0], sInfo);
            }
        }
        else
        {
            m_btnBUY.gameObject.SetActive(true);
            m_lblCantBuy.gameObject.SetActive(false);
            SetPrice(cInfo.Prices[0], sInfo);
        }

        //아이콘 set
        m_sprIcon.spriteName = cInfo.Icon;
    }

    /// <summary>
    /// Maps the four known limit kinds to label text; any other value, null included, clears the
    /// label.
    /// </summary>
    public override void SetLimit(string type)
    {
        if (type == "Account")
            m_lblLimit.text = LM.Tr("KEY_OnePerAccount_Card");
        else if (type == "Month")
            m_lblLimit.text = LM.Tr("KEY_OnePerMonth_Card");
        else if (type == "Daily")
            m_lblLimit.text = LM.Tr("KEY_OnePerDay_Card");
        else if (type == "Period")
            m_lblLimit.text = LM.Tr("KEY_OnePerInDur_Card");
        else
            m_lblLimit.text = string.Empty;
    }
}
