/*
 * Fills a recommended-products shop list from server JSON. Only products whose cash data has a
 * recommend probability above zero are kept, sorted by order id. OnRecv passes successful replies
 * to SetJsonData, which then resets the list view, and OnUpdateItem binds each visible row to a
 * package card.
 */
using System;
using UnityEngine;

public class ShopProductListRecommend : ShopProductList
{
    public ShopProductListRecommend()
        : base()
    {
    }

    public override void OnUpdateItem(int index, GameObject go)
    {
        // With an empty list, rows are left unbound.
        if (m_List.Count == 0)
            return ;

        ShopProductCardPackage cardPackage = go.GetComponent<ShopProductCardPackage>();
        ShopPropertyInfo item = (ShopPropertyInfo)m_List[index];
        cardPackage.SetData(item);
    }

    public void SetJsonData(bool isRenew, fastJSON.JsonData data)
    {
        m_List.Clear();

        fastJSON.JsonData jsonList = null;

        // A renewal reply carries the list directly; otherwise the list comes from the first
        // category whose category_id is Package.
        if (isRenew) {
            jsonList = data.GetObject("list");
        } else {
            for (int i = 0; i < data.Count; ++i) {
                fastJSON.JsonData j = (fastJSON.JsonData)data[i];
                if (j.GetString("category_id") != "Package")
                    continue;
                jsonList = j.GetObject("list");
                break;
            }
        }

        for (int i = 0; i < jsonList.Count; ++i) {
            ShopPropertyInfo item = new ShopPropertyInfo();
            ((fastJSON.JsonData)jsonList[i]).FillObject(item);
            var data2 = CashProductData.GetData(item.product_id);
            if (data2.RecommendProbability > 0)
            {
                m_List.Add(item);
            }
        }

        // Products sort by ascending OrderId, with the cash data looked up again for each
        // comparison.
        m_List.Sort((object a, object b) => {
            var data2 = CashProductData.GetData(((ShopPropertyInfo)a).product_id);
            var data3 = CashProductData.GetData(((ShopPropertyInfo)b).product_id);
            return data2.OrderId.CompareTo(data3.OrderId);
        });

        gameObject.SetActive(true);
        m_ListView.Reset();
        m_ListView.RefreshInitPanelPos();
    }

    protected override void OnRecv(bool isRenew, string type, int rcode, fastJSON.JsonData data)
    {
        if (rcode != 0)
            return ;

        SetJsonData(isRenew, data);
    }
}
