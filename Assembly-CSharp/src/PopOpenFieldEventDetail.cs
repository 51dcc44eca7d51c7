/*
 * Shows the events active in an open field: one description line per event and, for elite-monster
 * and portal events, a grid of the items they can drop. SetData rebuilds the text and decides
 * which of the two drop panels are visible and where they sit. It uses two position markers, so
 * the first visible panel takes the first marker's spot. SetDropItem creates one icon per drop
 * entry: equipment or materials by id, or, when the entry has no id, soul stone icons for each
 * ally character that matches the entry's grade, element and class filters. Both grids are
 * repositioned after a short delay once all icons are added.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PopOpenFieldEventDetail : A2X_PopupBase
{
    public FreeFieldEventSlot m_EventSlot;
    public UILabel m_lblDesc1;
    public UILabel m_lblDesc2;

    public UIGrid m_eliteGrid;
    public UIGrid m_portalGrid;

    public GameObject m_eliteInfoRoot;
    public GameObject m_portalInfoRoot;

    public GameObject m_posDummy1;
    public GameObject m_posDummy2;

    /// <summary>
    /// Layers over the given owner; with a null owner it is layered above the GUI root instead.
    /// </summary>
    public static void Pop(MonoBehaviour under, RecvFreeFieldinfo info)
    {
        PopOpenFieldEventDetail ui = AddUI<PopOpenFieldEventDetail>("Prefabs/In_Asset/NGUI/OpenField/PopOpenFieldEventDetail", false);
        ui.SetData(info);

        if (under != null)
        {
            UI_Utill.SetPanelDepthUp(under.gameObject, ui.gameObject, 1, true);
        }
        else
        {
            UI_Utill.SetPanelDepthUp(NGUIScene.guiRoot, ui.gameObject, 1, true);
        }
    }

    override protected
    void OnDestroy()
    {
        base.OnDestroy();
    }

    public void SetData(RecvFreeFieldinfo info)
    {
        m_EventSlot.SetData(info);
        // Desc1 is cleared here because each event appends a line to it below.
        m_lblDesc1.text = string.Empty;
        m_lblDesc2.text = string.Empty;

        // Both drop panels start hidden and are shown only if their grid ends up with at least one
        // child.
        m_eliteInfoRoot.SetActive(false);
        m_portalInfoRoot.SetActive(false);

        for (int i = 0; i < info.events.Count; i++)
        {
            FieldEventInfo evData = FieldEventData.GetData(info.events[i].type);
            // The event's Desc is used as a format string with the percent as argument 0. Each
            // event adds one line, so two events give two lines plus a trailing newline.
            m_lblDesc1.text += string.Format(evData.Desc, info.events[i].percent) + "\n";

            if (evData.Type == "EliteMonster")
            {
                // The event is fetched again by type; a missing entry skips the drop panel for it.
                RecvFreeFieldEvent e = info.GetEvent(evData.Type);
                if (e == null)
                    continue;

                for (int j = 0; j < e.drop_items.Count; j++)
                {
                    SetDropItem(e.drop_items[j], m_eliteGrid);
                }
                // The panel is shown when the grid has any child at all. Nothing in SetData
                // removes earlier children from the grid first.
                if (m_eliteGrid.transform.childCount > 0)
                    m_eliteInfoRoot.SetActive(true);
                else
                {
                    m_eliteInfoRoot.SetActive(false);
                    continue;
                }

                // The first panel to reach this point takes m_posDummy1's position and clears that
                // field, so any later panel goes to m_posDummy2. The field stays null afterwards,
                // so a second SetData on the same popup places every panel at m_posDummy2.
                if (m_posDummy1 != null)
                {
                    m_eliteInfoRoot.transform.localPosition = m_posDummy1.transform.localPosition;
                    m_posDummy1 = null;
                }
                else
                {
                    m_eliteInfoRoot.transform.localPosition = m_posDummy2.transform.localPosition;
                }
            }
            else if (evData.Type == "Portal")
            {
                RecvFreeFieldEvent e = info.GetEvent(evData.Type);
                if (e == null)
                    continue;

                for (int j = 0; j < e.drop_items.Count; j++)
                {
                    SetDropItem(e.drop_items[j], m_portalGrid);
                }

                if (m_portalGrid.transform.childCount > 0)
                    m_portalInfoRoot.SetActive(true);
                else
                {
                    m_portalInfoRoot.SetActive(false);
                    continue;
                }

                // Same placement rule as the elite panel. When both panels are visible, whichever
                // event comes first in info.events gets the first position.
                if (m_posDummy1 != null)
                {
                    m_portalInfoRoot.transform.localPosition = m_posDummy1.transform.localPosition;
                    m_posDummy1 = null;
                }
                else
                {
                    m_portalInfoRoot.transform.localPosition = m_posDummy2.transform.localPosition;
                }
            }
        }
        // Both grids are laid out after a 0.1 s delay rather than immediately after the icons are
        // added.
        DelayedCall.delayCall(0.1f, m_eliteGrid.Reposition);
        DelayedCall.delayCall(0.1f, m_portalGrid.Reposition);
    }

    /// <summary>
    /// A non-empty id means a concrete item of the named type. An empty id means a soul stone
    /// reward described only by filters.
    /// </summary>
    void SetDropItem(RrecvFreeFieldDropItemInfo info, UIGrid grid)
    {
        if (StringExtension.IsNullOrEmpty(info.id) == false)
        {
            // Accessory, Weapon and Armor build the same equipment icon from different data
            // tables. A guaranteed drop (probability 100) gets the Fix child and an object name
            // different from a chance drop.
            if (info.type == "Accessory")
            {
                AccessoryInfo data = GameData_EX<AccessoryData, AccessoryInfo>.GetData(info.id);
                GameObject prefabIcon = ResourceDB.GetResource("Prefabs/In_Asset/NGUI/_BaseObj/EquipInvenIcon");
                GameObject slotChild = NGUITools.AddChild(grid.gameObject, prefabIcon);
                slotChild.GetComponent<UIDragScrollView>().enabled = true;
                slotChild.SetActive(true);

                EquipInvenIcon icon = slotChild.GetComponent<EquipInvenIcon>();
                icon.m_useDefaultClickHandler = true;
                icon.SetData(data, "Normal");
                // Frame and stars come from the drop entry, not the item data, so they reflect
                // this entry's quality and grade.
                icon.SetFrameSprite(info.quality);
                icon.SetGradeStar(info.grade);

                if (info.probability == 100)
                {
                    slotChild.name = "003";
                    GameObject fixPref = ResourceDB.GetResource("Prefabs/In_Asset/NGUI/_BaseObj/Fix");
                    NGUITools.AddChild(slotChild, fixPref);
                }
                else
                {
                    slotChild.name = "888";
                }
                
            }
            else if (info.type == "Weapon")
            {
                WeaponInfo data = GameData_EX<WeaponData, WeaponInfo>.GetData(info.id);
                GameObject prefabIcon = ResourceDB.GetResource("Prefabs/In_Asset/NGUI/_BaseObj/EquipInvenIcon");
                GameObject slotChild = NGUITools.AddChild(grid.gameObject, prefabIcon);
                slotChild.GetComponent<UIDragScrollView>().enabled = true;
                slotChild.SetActive(true);

                EquipInvenIcon icon = slotChild.GetComponent<EquipInvenIcon>();
                icon.m_useDefaultClickHandler = true;
                icon.SetData(data, "Normal");
                icon.SetFrameSprite(info.quality);
                icon.SetGradeStar(info.grade);

                if (info.probability == 100)
                {
                    slotChild.name = "001";
                    GameObject fixPref = ResourceDB.GetResource("Prefabs/In_Asset/NGUI/_BaseObj/Fix");
                    NGUITools.AddChild(slotChild, fixPref);
                }
                else
                {
                    slotChild.name = "666";
                }
                
            }
            else if (info.type == "Armor")
            {
                ArmorInfo data = GameData_EX<ArmorData, ArmorInfo>.GetData(info.id);
                GameObject prefabIcon = ResourceDB.GetResource("Prefabs/In_Asset/NGUI/_BaseObj/EquipInvenIcon");
                GameObject slotChild = NGUITools.AddChild(grid.gameObject, prefabIcon);
                slotChild.GetComponent<UIDragScrollView>().enabled = true;
                slotChild.SetActive(true);

                EquipInvenIcon icon = slotChild.GetComponent<EquipInvenIcon>();
                icon.m_useDefaultClickHandler = true;
                icon.SetData(data, "Normal");
                icon.SetFrameSprite(info.quality);
                icon.SetGradeStar(info.grade);

                if (info.probability == 100)
                {
                    slotChild.name = "002";
                    GameObject fixPref = ResourceDB.GetResource("Prefabs/In_Asset/NGUI/_BaseObj/Fix");
                    NGUITools.AddChild(slotChild, fixPref);
                }
                else
                {
                    slotChild.name = "777";
                }
            }
            else if (info.type == "Material")
            {
                // Materials use a prefab chosen by MaterialIcon.CreatePrefab for the material data
                // instead of the shared equipment icon, and they get no grade stars.
                MaterialInfo data = GameData_EX<MaterialData, MaterialInfo>.GetData(info.id);
                GameObject prefabFrame = MaterialIcon.CreatePrefab(data);
                GameObject slotChild = NGUITools.AddChild(grid.gameObject, prefabFrame);
                slotChild.GetComponent<UIDragScrollView>().enabled = true;
                slotChild.SetActive(true);

                MaterialIcon icon = slotChild.GetComponent<MaterialIcon>();
                icon.m_useDefaultClickHandler = true;
                icon.SetData(data, 1);
                icon.SetFrameSprite(info.quality);

                if (info.probability == 100)
                {
                    slotChild.name = "000";
                    GameObject fixPref = ResourceDB.GetResource("Prefabs/In_Asset/NGUI/_BaseObj/Fix");
                    NGUITools.AddChild(slotChild, fixPref);
                }
                else
                {
                    slotChild.name = "889";
                }
                
            }
            else
            {
                // An unknown type only logs; no icon is added to the grid.
                A2X.LogError("info.Type " + info.type);
            }
        }
        else
        {
            // Candidate ally characters whose soul stones can drop. The Contains check keeps each
            // info once, even if several owned allies share it.
            List<AllyCharacterInfo> list = new List<AllyCharacterInfo>();
            // With has_allys set, candidates come only from the allies the player owns; otherwise
            // they come from the whole ally character table.
            if (info.has_allys == true)
            {
                for (int j = 0; j < PlayerAllyCharacterList.AllyCharacterList.Count; j++)
                {
                    CAlly ac = PlayerAllyCharacterList.AllyCharacterList[j];
                    AllyCharacterInfo data = GameData_EX<AllyCharacterData, AllyCharacterInfo>.GetData(ac.Status.ID);
                    if (data.IsUsable == false)
                    {
                        continue;
                    }

                    // On this path, only characters with CharacterId Elchronica pass.
                    if (data.CharacterId != "Elchronica")
                    {
                        continue;
                    }
                    // For the filters, a grade of 0 or an element or class of "None" accepts any
                    // value; otherwise the value must match exactly.
                    if (info.grade != 0 && data.Grade != info.grade)
                    {
                        continue;
                    }
                    if (info.element_id != "None" && data.ElementId != info.element_id)
                    {
                        continue;
                    }
                    if (info.class_id != "None" && data.ClassId != info.class_id)
                    {
                        continue;
                    }
                    if (list.Contains(data) == false)
                    {
                        list.Add(data);
                    }
                }
            }
            else
            {
                for (int i = 0; i < GameData<AllyCharacterData, AllyCharacterInfo>.InfoList.Count; i++)
                {
                    AllyCharacterInfo data = GameData<AllyCharacterData, AllyCharacterInfo>.InfoList[i];

                    if (data.IsUsable == false)
                    {
                        continue;
                    }

                    // A non-empty collabo_id replaces the CharacterId check: characters of that
                    // collaboration pass whatever their character id.
                    if (StringExtension.IsNullOrEmpty(info.collabo_id) == false)
                    {
                        if (info.collabo_id != data.CollaboId)
                        {
                            continue;
                        }
                    }
                    else if (data.CharacterId != "Elchronica")
                    {
                        continue;
                    }

                    if (info.grade != 0 && data.Grade != info.grade)
                    {
                        continue;
                    }

                    if (info.element_id != "None" && data.ElementId != info.element_id)
                    {
                        continue;
                    }
                    if (info.class_id != "None" && data.ClassId != info.class_id)
                    {
                        continue;
                    }
                    if (list.Contains(data) == false)
                    {
                        list.Add(data);
                    }
                }
            }

            // A single candidate with a guaranteed drop gets one soul stone icon with the Fix
            // child. Otherwise every candidate gets a plain icon, including a lone candidate below
            // 100, and an empty list adds nothing.
            if (list.Count == 1 && info.probability == 100)
            {
                MaterialInfo data = SoulStoneData.GetMaterialInfo(list[0]);
                GameObject prefab = MaterialIcon.CreatePrefab(data);
                GameObject slotChild = NGUITools.AddChild(grid.gameObject, prefab);
                slotChild.name = "000";
                slotChild.GetComponent<UIDragScrollView>().enabled = true;
                slotChild.SetActive(true);

                MaterialIcon icon = slotChild.GetComponent<MaterialIcon>();
                icon.m_useDefaultClickHandler = true;
                icon.SetData(data, 1);
                GameObject fixPref = ResourceDB.GetResource("Prefabs/In_Asset/NGUI/_BaseObj/Fix");
                NGUITools.AddChild(slotChild, fixPref);
            }
            else
            {
                for (int i = 0; i < list.Count; i++)
                {
                    AllyCharacterInfo data = list[i];
                    MaterialInfo matInfo = SoulStoneData.GetMaterialInfo(list[i]);
                    GameObject prefab = MaterialIcon.CreatePrefab(matInfo);
                    GameObject slotChild = NGUITools.AddChild(grid.gameObject, prefab);
                    slotChild.name = "999";
                    slotChild.GetComponent<UIDragScrollView>().enabled = true;
                    slotChild.SetActive(true);

                    MaterialIcon icon = slotChild.GetComponent<MaterialIcon>();
                    icon.m_useDefaultClickHandler = true;
                    icon.SetData(matInfo, 1);
                }
            }
        }
    }
}
