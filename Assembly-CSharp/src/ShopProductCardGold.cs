/*
 * Shows one gold product from the property list and buys it at once on tap, with no confirm popup,
 * passing slot index 0 to BuyProduct. The icon comes from the product record's sprite name.
 */
using UnityEngine;

public class ShopProductCardGold : ShopProductCard
{
    public override void OnClickCard()
    {
        OnClickBuy();
    }

    public override void OnClickBuy()
    {
        if (current != null)
            return;
        current = this;
        A2X.Log("ShopProductCardGold OnClickBuy");

        ShopPropertyInfo sInfo = (ShopPropertyInfo)m_Info;
        BuyProduct("Gold", sInfo.product_id, 0, () =>
        {
            //결제 성공!
        });
    }

    public override void SetData(ShopPropertyInfo sInfo)
    {
        ProductInfo iInfo = ProductData.GetData(sInfo.product_id);
        m_Info = sInfo;

        m_lblTitle.text = iInfo.Name;
        m_lblDesc.text = iInfo.Desc;
        m_btnBUY.gameObject.SetActive(true);
        m_lblCantBuy.gameObject.SetActive(false);

        //아이콘 set
        m_sprIcon.spriteName = iInfo.Icon;
    }
}
