using System;
using UnityEngine;
using fastJSON;
using Dalsanex.Net.Constants;

/// <summary>
/// Base of the shop's rows: the offer shown (a ShopItemInfo or a ShopPropertyInfo), its labels and price, and
/// the buy request. current is the card whose purchase is under way; while it is set, taps on any card are
/// ignored, and each way out of a purchase clears it.
/// </summary>
public class ShopProductCard : MonoBehaviour
{
    public static ShopProductCard current;

    public UIButton m_btnBUY;
    public UILabel m_lblCantBuy;
    public UILabel m_lblTitle;
    public UILabel m_lblDesc;
    public UILabel m_lblLimit;
    public UILabel m_lblDiscount;
    public UISprite m_sprIcon;
    public UILabel m_lblPrice;
    public UISprite m_sprPrice;

    protected object m_Info;

    public virtual void OnClickCard()
    {
    }

    public virtual void OnClickBuy()
    {
    }

    public virtual void SetData(ShopItemInfo info)
    {
        m_Info = info;
    }

    public virtual void SetData(ShopPropertyInfo info)
    {
        m_Info = info;
    }

    public virtual void SetLimit(string type)
    {
        m_lblLimit.text = string.Empty;
    }

    /// <summary>
    /// The price of an item-shop row: the product's price in that currency at the row's quality.
    /// </summary>
    protected void SetPrice(ProductInfo info, ShopItemInfo sInfo, ItemQualitys quality, string currency)
    {
        m_lblPrice.text = ProductInfo.GetPrice(info, currency, quality).ToString("#,0");
        m_sprPrice.spriteName = currency;
    }

    protected void SetPrice(ProductPriceInfo price, ShopPropertyInfo sInfo)
    {
        m_lblPrice.text = price.Price.ToString("#,0");
        m_sprPrice.spriteName = price.Type;
    }

    /// <summary>
    /// The product's first price; with isQuality, at the quality of this card's item-shop row.
    /// </summary>
    protected ProductPriceInfo GetPrice(ProductInfo info, bool isQuality)
    {
        ProductPriceInfo price = info.Prices[0];
        ShopItemInfo sInfo = m_Info as ShopItemInfo;
        if (!isQuality || sInfo == null || sInfo.quality.IsNullOrEmpty())
            return price;

        ItemQualitys quality = (ItemQualitys)Enum.Parse(typeof(ItemQualitys), sInfo.quality);
        return new ProductPriceInfo { Type = price.Type, Price = price.GetPrice(quality), Parent = info };
    }

    /// <summary>
    /// Buys the row from the store ("Gold", "ItemShop", "FriendShop", "EliteShop"). The server checks the price
    /// against the account; on success the goods are shown and applied, an item-shop row takes its new stock,
    /// and onSuccess runs. A refusal shows the server's error.
    /// </summary>
    protected void BuyProduct(string storeType, string productId, int productIdx, Action onSuccess)
    {
        ClientNet.webServer.REQ_ShopBuy(storeType, productId, productIdx, (int rcode, JsonData data) =>
        {
            current = null;
            if (rcode != 0)
                return;

            PopItemGetList pop = PopItemGetList.pop(LM.Tr("KEY_BuyedGoods"), NGUIScene.guiRoot);
            pop.SetDataAndRecv(data);

            ShopItemInfo sInfo = m_Info as ShopItemInfo;
            if (sInfo != null)
            {
                sInfo.quantity = data.GetInt("quantity");
                SetData(sInfo);
            }

            if (onSuccess != null)
                onSuccess();
        });
    }
}
