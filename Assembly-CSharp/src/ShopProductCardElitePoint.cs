/*
 * Shows one elite-point shop offer and buys it from the EliteShop list after a confirm popup.
 * SetData fills the labels, builds the reward icon under m_iconDummy and prices the card in
 * ElitePoint. OnClickBuy reads the stored shop entry from m_Info only after the player presses OK.
 * Unlike the item-shop card, it makes no stock or inventory check before asking.
 */
using UnityEngine;
using Dalsanex.Net;


public class ShopProductCardElitePoint : ShopProductCard
{
    public UILabel m_lblRemainCount;
    public GameObject m_iconDummy;
    public override void OnClickCard()
    {
        OnClickBuy();
    }

    public override void OnClickBuy()
    {
        if (current != null)
            return;
        current = this;
        A2X.Log("ShopProductCardElitePoint OnClickBuy");

        // Fixed fallback text, replaced when the localisation table has an entry for the key.
        string msg = "この商品を購入しますか？";
        if (LM.GetTrInfo("KEY_ProductBuyMsg") != null)
            msg = LM.Tr("KEY_ProductBuyMsg");

        // Cancel releases current. OK passes the product id and slot index to BuyProduct, whose
        // success callback does nothing here.
        PopTitleMsgBox.Pop(string.Empty, msg,
            PopTitleMsgBox.MT_OK_CANCEL,
            (o) =>
            {
                ShopItemInfo sInfo = (ShopItemInfo)m_Info;
                BuyProduct("EliteShop", sInfo.product_id, sInfo.product_idx, () =>
                {
                //결제 성공!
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

        // Quality 0 is used when the entry names none; otherwise the name must parse as an
        // ItemQualitys member.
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

        UI_Utill.DestroyAllChild(m_iconDummy);

        var itemInfo = iInfo.Items[0];
        BaseIcon icon = null;

        // Weapons, armour and accessories get an equipment icon, and materials, gold and crystal
        // get a material icon. Other rewards get no icon, so the collider step is skipped.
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
            icon.GetComponent<BoxCollider>().enabled = false;
        }

        SetPrice(iInfo, (ShopItemInfo)m_Info, quality, "ElitePoint");
    }
}
