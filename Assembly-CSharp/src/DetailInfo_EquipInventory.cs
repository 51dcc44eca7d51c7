/*
 * Shows an ally's seven equipped items as icons in fixed positions and marks one position with a
 * movable highlight effect. SetEquipItem fills the icons from the actor, hides positions with
 * nothing equipped, and lets only filled icons be dragged off. SetEffect and HideEffect move and
 * toggle the shared effect object. Both methods use the same position order: weapon, helmet, body,
 * pants, hand, foot and accessory at indexes 0 to 6.
 */
using UnityEngine;

public class DetailInfo_EquipInventory : MonoBehaviour
{
    public GameObject m_iconEfft;
    /// <summary>
    /// Both arrays are indexed in that position order and need seven entries, because every loop
    /// and fixed index here reads positions 0 to 6.
    /// </summary>
    public EquipIcon[] m_Items = new EquipIcon[7];
    public UISprite[] m_ItemsBg = new UISprite[7];

	void Start ()
    {
        m_iconEfft.SetActive(false);
    }

    public void SetEffect(EquipInvenItem itm)
    {
        // Maps the item's slot to the index SetEquipItem uses, so the effect lands on the
        // background of the matching icon; for example, Armor_Hand gives 4. A slot that matches
        // none of the branches keeps index 0, the weapon position.
        EquipSlot slot = CAlly.GetEquipSlot(itm);
        int iconEffect = 0;

        if (slot == EquipSlot.Weapon)
        {
            iconEffect = 0;
        }
        else if (slot == EquipSlot.Accessory)
        {
            iconEffect = 6;
        }
        else if (slot == EquipSlot.Armor_Body)
        {
            iconEffect = 2;
        }
        else if (slot == EquipSlot.Armor_Foot)
        {
            iconEffect = 5;
        }
        else if (slot == EquipSlot.Armor_Hand)
        {
            iconEffect = 4;
        }
        else if (slot == EquipSlot.Armor_Helmet)
        {
            iconEffect = 1;
        }
        else if (slot == EquipSlot.Armor_Pants)
        {
            iconEffect = 3;
        }

        m_iconEfft.SetActive(true);
        // Reparenting under the chosen background and zeroing the local position centres the one
        // effect object on that slot; a later call just moves it.
        m_iconEfft.transform.parent = m_ItemsBg[iconEffect].gameObject.transform;
        m_iconEfft.transform.localPosition = Vector3.zero;
    }

    public void HideEffect()
    {
        m_iconEfft.SetActive(false);
    }
    public void SetEquipItem(CAlly actor)
    {
        // Clears the equip base on all seven icons before each slot is applied again below.
        for (int i = 0; i < 7; ++i)
            m_Items[i].ActiveEquipBase(false);

        // Each slot is looked up on its own; an empty slot hides its icon rather than clearing the
        // icon's data.
        var item = actor.GetEquipedItem(EquipSlot.Weapon);
        if (item != null)
        {
            m_Items[0].gameObject.SetActive(true);
            m_Items[0].SetData(item);
        }
        else
        {
            m_Items[0].gameObject.SetActive(false);
        }

        item = actor.GetEquipedItem(EquipSlot.Armor_Helmet);
        if (item != null)
        {
            m_Items[1].gameObject.SetActive(true);
            m_Items[1].SetData(item);
        }
        else
        {
            m_Items[1].gameObject.SetActive(false);
        }

        item = actor.GetEquipedItem(EquipSlot.Armor_Body);
        if (item != null)
        {
            m_Items[2].gameObject.SetActive(true);
            m_Items[2].SetData(item);
        }
        else
        {
            m_Items[2].gameObject.SetActive(false);
        }

        item = actor.GetEquipedItem(EquipSlot.Armor_Pants);
        if (item != null)
        {
            m_Items[3].gameObject.SetActive(true);
            m_Items[3].SetData(item);
        }
        else
        {
            m_Items[3].gameObject.SetActive(false);
        }

        item = actor.GetEquipedItem(EquipSlot.Armor_Hand);
        if (item != null)
        {
            m_Items[4].gameObject.SetActive(true);
            m_Items[4].SetData(item);
        }
        else
        {
            m_Items[4].gameObject.SetActive(false);
        }

        item = actor.GetEquipedItem(EquipSlot.Armor_Foot);
        if (item != null)
        {
            m_Items[5].gameObject.SetActive(true);
            m_Items[5].SetData(item);
        }
        else
        {
            m_Items[5].gameObject.SetActive(false);
        }

        item = actor.GetEquipedItem(EquipSlot.Accessory);
        if (item != null)
        {
            m_Items[6].gameObject.SetActive(true);
            m_Items[6].SetData(item);
        }
        else
        {
            m_Items[6].gameObject.SetActive(false);
        }

        // Only icons that hold an item get an enabled UnEquipIconDrag, so empty positions cannot
        // start an unequip drag; every icon needs that component, or the access below throws.
        for(int i = 0; i < 7; ++i)
        {
            var drag = m_Items[i].GetComponent<UnEquipIconDrag>();
            if(m_Items[i].Item != null)
            {
                drag.enabled = true;
            }
            else
            {
                drag.enabled = false;
            }
        }
    }
}
