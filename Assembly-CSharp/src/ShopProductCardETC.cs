/*
 * Shows one crystal-priced item-shop offer and runs its purchase. SetData fills the card from the
 * shop entry and its product record, builds an icon under m_iconDummy from the first reward item
 * and prices the card in Crystal. OnClickBuy reads that entry back from m_Info later. A purchase
 * is refused before any popup when stock is gone or a stackable material would overflow its stack.
 * Otherwise a confirm popup leads to BuyProduct on the ItemShop list.
 */
using UnityEngine;
using fastJSON;
using Dalsanex.Net;


public class ShopProductCardETC : ShopProductCard
{
    /// <summary>
    /// Stock label. Start hides it, but SetData still writes the count into it, so quantity 3 shows
    /// as ×3.
    /// </summary>
    public UILabel m_lblRemainCount;
    public GameObject m_iconDummy;
    /// <summary>
    /// Tapping anywhere on the card does the same as the buy button.
    /// </summary>
    public override void OnClickCard()
    {
        OnClickBuy();
    }

    public override void OnClickBuy()
    {
        // Shared guard across all cards: while one purchase flow holds current, taps on any card
        // are ignored; each way out of the flow clears it.
        if (current != null)
            return;
        current = this;
        A2X.Log("ShopProductCardETC OnClickBuy");

        ShopItemInfo sInfo = (ShopItemInfo)m_Info;
        ProductInfo info = ProductData.GetData(sInfo.product_id);

        // Zero or negative stock stops here and releases current, because no purchase flow will
        // start.
        if (sInfo.quantity <= 0)
        {
            PopTitleMsgBox.Pop(string.Empty, LM.Tr("KEY_SoldOutDesc"), "MT_OK");
            current = null;
            return;
        }

        // Only the first reward item is checked. The capacity test runs only when the player
        // already holds that material; with no inventory entry it is skipped.
        var itemInfo = info.Items[0];
        if (itemInfo.SubType == "Material")
        {
            InvenItem item = PlayerInventory.GetItemByID(itemInfo.Id);
            if (item != null)
            {
                MaterialInfo material = item.GetStaticInfo() as MaterialInfo;

                if (material.IsStackable == true)
                {
                    // The event rune gets its own message, which includes the stack limit. The
                    // test itself matches the other branch.
                    if (material.Id == "event_rune")
                    {
                        // Example: holding 95 with a stack limit of 99 and a reward of 5 gives 100
                        // > 99, so the buy is refused.
                        if (item.Count + itemInfo.Amount > material.StackCount())
                        {
                            PopTitleMsgBox.Pop(string.Empty, LM.Tr("KEY_RuneInvenFullMsg", material.StackCount()), "MT_OK");
                            current = null;
                            return;
                        }
                    }
                    else
                    {
                        if (item.Count + itemInfo.Amount > material.StackCount())
                        {
                            PopTitleMsgBox.Pop(string.Empty, LM.Tr("KEY_InvenFullMsg"), "MT_OK");
                            current = null;
                            return;
                        }
                    }
                }
            }
        }

        string msg = LM.Tr("KEY_ProductBuyMsg");

        // OK calls BuyProduct, whose success callback sends the product's price to analytics;
        // Cancel only releases current.
        PopTitleMsgBox.Pop(string.Empty, msg,
            PopTitleMsgBox.MT_OK_CANCEL,
            (o) =>
            {
                BuyProduct("ItemShop", sInfo.product_id, sInfo.product_idx, () =>
                {
                //결제 성공!
                ProductPriceInfo price = GetPrice(info, false);
                    AnalyticsTJ.TrackEvent("CyrtalUse", "BuyProduct", null, price.Price);
                });
            },
            (o) => current = null);
    }

    void Start()
    {
        if (m_lblRemainCount != null)
            m_lblRemainCount.gameObject.SetActive(false);
    }

    public override void SetData(ShopItemInfo info)
    {
        ProductInfo iInfo = ProductData.GetData(info.product_id);
        m_Info = info;

        // Quality stays 0 when the entry names none. A non-empty name must match an ItemQualitys
        // member, or Enum.Parse throws.
        Dalsanex.Net.Constants.ItemQualitys quality = 0;
        if (!info.quality.IsNullOrEmpty())
            quality = (Dalsanex.Net.Constants.ItemQualitys)System.Enum.Parse(typeof(Dalsanex.Net.Constants.ItemQualitys), info.quality);

        SetLimit(iInfo.LimitedSale);
        m_btnBUY.gameObject.SetActive(true);
        m_lblCantBuy.gameObject.SetActive(false);

        m_lblTitle.text = iInfo.Name;
        m_lblDesc.text = iInfo.Desc;

        if (m_lblRemainCount != null)
        {
            m_lblRemainCount.text = "×" + info.quantity;
        }

        // SetData can run again on the same card, so earlier icons are removed before a new one is
        // built.
        UI_Utill.DestroyAllChild(m_iconDummy);

        var itemInfo = iInfo.Items[0];
        BaseIcon icon = null;

        // Equipment gets a frame coloured by quality, materials are shown by id, and gold or
        // crystal rewards are shown by type. Any other reward leaves the slot empty and skips the
        // collider step.
        if (itemInfo.SubType == "Weapon" ||
            itemInfo.SubType == "Armor" ||
            itemInfo.SubType == "Accessory")
        {
            var i = EquipIcon.Create(m_iconDummy.transform);
            i.SetData(itemInfo.Id, itemInfo.SubType, "Normal");
            i.SetFrameSprite(quality);
            icon = i;
        }
        else if (itemInfo.SubType == "Material")
        {
            var i = MaterialIcon.CreateById(itemInfo.Id, m_iconDummy.transform);
            i.SetData(itemInfo.Id, itemInfo.Amount);
            icon = i;
        }
        else if (itemInfo.Type == "Gold" || itemInfo.Type == "Crystal")
        {
            var i = MaterialIcon.Create(null, m_iconDummy.transform);
            i.SetData(itemInfo.Type, itemInfo.Amount);
            icon = i;
        }

        if (icon != null)
        {
            // The icon's collider is turned off so the icon does not react to taps of its own.
            icon.GetComponent<BoxCollider>().enabled = false;
        }

        SetPrice(iInfo, (ShopItemInfo)m_Info, quality, "Crystal");
    }
}
