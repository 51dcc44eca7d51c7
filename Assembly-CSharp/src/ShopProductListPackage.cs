/*
 * Binds each row to a package card with its ShopPropertyInfo entry; the card then sets its own
 * price and limit.
 */
using UnityEngine;
using fastJSON;

public class ShopProductListPackage : ShopProductList
{
    public override void OnUpdateItem(int index, GameObject go)
    {
        if (m_List.Count == 0)
            return;

        ShopProductCardPackage card = go.GetComponent<ShopProductCardPackage>();
        ShopPropertyInfo sInfo = (ShopPropertyInfo)m_List[index];
        card.SetData(sInfo);
    }
}
