/*
 * Binds each list row to a crystal product card, passing the ShopPropertyInfo entry at that index.
 */
using UnityEngine;
using Dalsanex.Net;
using fastJSON;

public class ShopProductListCrystal : ShopProductList
{
    public override void OnUpdateItem(int index, GameObject go)
    {
        if (m_List.Count == 0)
            return;

        ShopProductCardCrystal card = go.GetComponent<ShopProductCardCrystal>();
        ShopPropertyInfo sInfo = (ShopPropertyInfo)m_List[index];
        card.SetData(sInfo);
    }
}
