/*
 * Package card for the recommend shop. Buying works as in the base package card, but a successful
 * payment refreshes the recommend popup's crystal list with the Package category instead of the
 * main shop list.
 */
using UnityEngine;
using fastJSON;

public class ShopProductCardRecommend : ShopProductCardPackage
{
    public override void OnClickCard()
    {
        OnClickBuy();
    }

    protected override void OnBillResult(PurchaseResult r)
    {
        if (r == PurchaseResult.PurchaseOK)
        {
            ShopPropertyInfo prop = (m_Info as ShopPropertyInfo);
            if (prop != null)
            {
                SetData(prop);

                UI_Utill.GetA2XComponent<PopRecommendShop>().m_ShopProductListCrystal.ReqData("Package"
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
}
