/*
 * Base list that fetches one shop category from the server, turns its entries into shop info
 * objects and feeds them to a list view. ReqData asks the server and passes the reply to OnRecv,
 * which selects the category, fills and sorts m_List, then resets the view. The view pulls rows
 * through OnGetItemCount and OnUpdateItem, which subclasses override to bind their own card type.
 */
using UnityEngine;
using System.Collections.Generic;
using fastJSON;

public class ShopProductList : MonoBehaviour
{
    public CUIListView m_ListView;
    /// <summary>
    /// Holds ShopPropertyInfo or ShopItemInfo objects, depending on the category last loaded.
    /// </summary>
    protected List<object> m_List = new List<object>();

    void Awake()
    {
		m_ListView.OnGetItemCount += OnGetItemCount;
		m_ListView.OnUpdateItem += OnUpdateItem;
		m_ListView.Init();
        m_ListView.m_Item.SetActive(false);
    }

    public virtual void OnUpdateItem(int index, GameObject go)
    {
        if (m_List.Count == 0)
            return;
    }

    public virtual int OnGetItemCount()
    {
        return m_List.Count;
    }


    public void ReqData(string type)
    {
        ReqData(type, false, null);
    }

    public void ReqData(string type, bool checkCache, System.Action<JsonData> onRecvCall)
    {
        // A filled list skips the request, and the callback then receives null instead of server
        // data.
        if (checkCache && m_List.Count > 0)
        {
            gameObject.SetActive(true);
            if (onRecvCall != null)
                onRecvCall(null);
            return;
        }

        ClientNet.webServer.REQ_ShopList(type, (int rcode, JsonData data) =>
        {
            // On an error code, neither OnRecv nor the caller's callback runs.
            if (rcode != 0)
                return;

            OnRecv(false, type, rcode, data);

            if (onRecvCall != null)
                onRecvCall(data);
        });
    }

    protected virtual void OnRecv(bool isRenew, string type, int rcode, JsonData data)
    {
        if (rcode != 0)
            return;

        JsonData list = null;
        // A renew reply is a single category object. A normal list reply is an array of
        // categories, searched for the one whose category_id equals type.
        if (isRenew)
        {
            list = data.GetObject("list");
        }
        else
        {
            for (int i = 0; i < data.Count; i++)
            {
                JsonData j = (JsonData)data[i];
                if (j.GetString("category_id") == type)
                {
                    list = j.GetObject("list");
                    break;
                }
            }
        }

        if (list == null)
            A2X.LogError("list == null " + type);

        // Gold sorts ascending by first price, so prices 300, 100, 200 become 100, 200, 300.
        // Package and Crystal sort by OrderId. List.Sort is not stable, so entries with equal keys
        // may change places.
        if (type == "Package" || type == "Crystal" || type == "Gold")
        {
            m_List.Clear();
            for (int i = 0; i < list.Count; i++)
            {
                ShopPropertyInfo sInfo = new ShopPropertyInfo();
                ((JsonData)list[i]).FillObject(sInfo);
                m_List.Add(sInfo);
            }

            //정렬

            if (type == "Gold")
            {
                m_List.Sort((a, b) =>
                {
                    //정렬을 상품의 가격으로 합니다. - design 결정 사항
                    ProductInfo ia = ProductData.GetData(((ShopPropertyInfo)a).product_id);
                    ProductInfo ib = ProductData.GetData(((ShopPropertyInfo)b).product_id);
                    return ia.Prices[0].Price.CompareTo(ib.Prices[0].Price);
                });
            }
            else
            {
                m_List.Sort((a, b) =>
                {
                    CashProductInfo ia = CashProductData.GetData(((ShopPropertyInfo)a).product_id);
                    CashProductInfo ib = CashProductData.GetData(((ShopPropertyInfo)b).product_id);
                    return ia.OrderId.CompareTo(ib.OrderId);
                });
            }
        }
        else if (type == "ItemShop" || type == "FriendShop" || type == "EliteShop")
        {
            // Item, friend and elite shops build ShopItemInfo entries and sort them by the product
            // record's Order.
            m_List.Clear();

            for (int i = 0; i < list.Count; i++)
            {
                ShopItemInfo sInfo = new ShopItemInfo();
                ((JsonData)list[i]).FillObject(sInfo);
                m_List.Add(sInfo);
            }

            //정렬
            m_List.Sort((a, b) =>
            {
                ProductInfo ia = ProductData.GetData(((ShopItemInfo)a).product_id);
                ProductInfo ib = ProductData.GetData(((ShopItemInfo)b).product_id);
                return ia.Order.CompareTo(ib.Order);
            });
        }
        else
        {
            // Unknown types leave m_List as it was but still reactivate and reset the view.
            A2X.LogError("type = " + type);
        }

        gameObject.SetActive(true);
        m_ListView.Reset();
        m_ListView.RefreshInitPanelPos();
    }
}
