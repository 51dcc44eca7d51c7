using UnityEngine;

/// <summary>
/// A crystal pack: a cash product bought as a package is. Nothing of its list changes with a purchase (the
/// balance follows PlayerHeros.CrystalModifier), so no list is fetched again, in whichever screen it is.
/// </summary>
public class ShopProductCardCrystal : ShopProductCardPackage
{
    protected override void OnBillResult(PurchaseResult r)
    {
        if (r == PurchaseResult.PurchaseOK)
        {
            ShopPropertyInfo prop = (ShopPropertyInfo)m_Info;
            AnalyticsTJ.TrackEvent("CashBuy", prop.product_id, prop.product_id, 1);
        }
    }
}
