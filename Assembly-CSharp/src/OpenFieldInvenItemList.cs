/*
 * Shows the open-field inventory as a scrolling grid. The grid is built from a copy of the
 * player's open-field item list, padded with placeholder entries whose UID is "empty" up to the
 * selected bag's slot count, and closed by a null entry that hosts the expand-bag button.
 * UpdateList turns each entry into a material, soulstone piece, equipment or empty cell, and
 * SetData rebuilds the list and resets the view. ExpandSlot runs a coroutine that scrolls to the
 * end, rebuilds the list with the new slot count, scrolls again and plays an effect on the added
 * cells.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class OpenFieldInvenItemList : CUIListViewMultiSizeMono
{
    public GameObject m_btnExpandRoot;

    List<InvenItem> m_InvenItems = new List<InvenItem>();

    void Awake()
    {
        // The expand button stays hidden until UpdateList reaches the trailing null entry and
        // moves it under that cell.
        m_btnExpandRoot.gameObject.SetActive(false);
        base.Init(5);
    }

    protected override void UpdateList(int idx, GameObject listObj)
    {
        // Each cell has four child objects, one per kind of entry; every branch below turns on the
        // ones it needs and hides the rest.
        GameObject materialIconPieceGo  = listObj.transform.FindChild("MaterialIconPiece").gameObject;
        var materialIconGo          = listObj.transform.FindChild("MaterialIcon").gameObject;
        var equipInvenIconGo        = listObj.transform.FindChild("EquipInvenIcon").gameObject;
        var emptyIconGo            = listObj.transform.FindChild("Empty").gameObject;

        // null은 다음 가방 확장 버튼
        if (m_InvenItems[idx] == null) {
            emptyIconGo.SetActive(false);
            equipInvenIconGo.SetActive(false);
            materialIconGo.SetActive(true);
            materialIconPieceGo.SetActive(false);

            // All children of the material cell are hidden, so only the expand button, reparented
            // here at local zero, shows in that cell.
            Transform materialSlotTransform = materialIconGo.transform;
            int childCount = materialSlotTransform.childCount;
            for (int i = 0; i != childCount; ++i) {
                materialSlotTransform.GetChild(i).gameObject.SetActive(false);
            }

            m_btnExpandRoot.SetActive(true);
            m_btnExpandRoot.transform.parent = materialSlotTransform;
            m_btnExpandRoot.transform.localPosition = Vector3.zero;

            return ;
        }

        if (m_InvenItems[idx].UID == "empty") {
            emptyIconGo.SetActive(true);
            equipInvenIconGo.SetActive(false);
            materialIconGo.SetActive(false);
            materialIconPieceGo.SetActive(false);

            // Cells are reused, so if the expand button still sits under this cell's material
            // icon, it is hidden when the cell now shows something else.
            if (m_btnExpandRoot.transform.parent == materialIconGo.transform)
                m_btnExpandRoot.SetActive(false);

            return ;
        }

        if (m_InvenItems[idx] is MaterialItem) {
            equipInvenIconGo.SetActive(false);

            MaterialIcon icon = null;
            MaterialItem item = m_InvenItems[idx] as MaterialItem;

            // LeaderSoulstone and AllySoulstone materials use the piece icon; all other materials
            // use the plain material icon.
            if (item.GetStaticInfo<MaterialInfo>().SubType == "LeaderSoulstone" ||
                item.GetStaticInfo<MaterialInfo>().SubType == "AllySoulstone") {
                materialIconGo.SetActive(false);
                materialIconPieceGo.SetActive(true);
                icon = materialIconPieceGo.GetComponent<MaterialIconPiece>();                
            } else {
                materialIconGo.SetActive(true);
                materialIconPieceGo.SetActive(false);
                icon = materialIconGo.GetComponent<MaterialIcon>();
            }

            // The reused icon is cleared before the new item is set on it.
            icon.SetEmpty();
            icon.SetData(item);
            emptyIconGo.SetActive(true);

            if (m_btnExpandRoot.transform.parent == materialIconGo.transform)
                m_btnExpandRoot.SetActive(false);

        } else if (m_InvenItems[idx] is EquipInvenItem) {
            equipInvenIconGo.SetActive(true);
            materialIconGo.SetActive(false);
            materialIconPieceGo.SetActive(false);
            emptyIconGo.SetActive(true);

            EquipInvenItem item = m_InvenItems[idx] as EquipInvenItem;
            EquipInvenIcon icon = equipInvenIconGo.GetComponent<EquipInvenIcon>();
            icon.SetData(item);

        } else {
            A2X.LogError("!!!!!!!!!!!");
        }
    }

    public override int GetItemCount()
    {
        return m_InvenItems.Count;
    }

    /// <summary>
    /// Returns true only for the LeaderSoulstone and AllySoulstone sub types; the cast throws if
    /// mat is not a MaterialInfo.
    /// </summary>
    bool isSoulStone(ItemBase mat)
    {
        MaterialInfo info = (MaterialInfo)mat;
        if (info.SubType == "LeaderSoulstone" ||
            info.SubType == "AllySoulstone") {
            return true;
        } else {
            return false;
        }
    }

    public void SetData()
    {
        m_InvenItems.Clear();

        // A new list copies the inventory, so the padding and the null entry added below don't
        // touch PlayerOpenFieldInventory.ItemList.
        m_InvenItems = new List<InvenItem>(PlayerOpenFieldInventory.ItemList);

        // A 20-slot bag holding 12 items adds 8 "empty" entries, and the null entry then makes 21.
        // Without a selected bag, or when the items fill the bag, no padding is added.
        if (PopOpenFieldCharge.selectBag != null && 
            PopOpenFieldCharge.selectBag.SlotCount > m_InvenItems.Count) {
            
            int emptySlot = PopOpenFieldCharge.selectBag.SlotCount - m_InvenItems.Count;
            for (int i = 0; i < emptySlot; ++i) {
                InvenItem inv = new InvenItem();
                inv.UID = "empty";
                m_InvenItems.Add(inv);
            }
        }
        
        m_InvenItems.Add(null);

        base.Reset();
        RefreshInitPanelPos();
    }

    public void OnClickItem()
    {
        // UIButton.current is the clicked button. A material icon is checked first, then
        // equipment, and anything else is ignored.
        var matIcon = UIButton.current.gameObject.GetComponent<MaterialIcon>();
        if (matIcon != null) {
            InstantMaterialItemInfo info = InstantMaterialItemInfo.Pop(matIcon.m_info, matIcon, this);
            return;
        }

        EquipInvenIcon equIcon = UIButton.current.gameObject.GetComponent<EquipInvenIcon>();
        if (equIcon != null) {
            var pop = InstantEquipItemInfoNoStat.Pop(equIcon.Item, equIcon, this);
        }
    }

    public void ExpandSlot()
    {
        // The coroutine runs only while the selected bag has more slots than the current list
        // length, which counts the padding and the trailing null entry.
        if (PopOpenFieldCharge.selectBag == null) {
            return ;
        }

        if (PopOpenFieldCharge.selectBag.SlotCount <= m_InvenItems.Count) {
            return ;
        }

        StartCoroutine(eExpandSlot());
    }

    IEnumerator eExpandSlot()
    {
        // The wait indicator stays up through both scrolls and is hidden just before the effects
        // play.
        WaitPrgs.show(false, false);

        // Scrolls to the last cell and yields each frame until the spring panel reports it has
        // finished; when SetFocus returns null the wait is skipped.
        SpringPanel panel = SetFocus(m_InvenItems.Count - 1);
        if (panel != null) {
            panel.strength = 30;
            bool isFinished = false;
            panel.onFinished = () => {
                isFinished = true;
            };
            while (isFinished == false)
                yield return null;
        }

        // Taken before the rebuild: the new slot count minus the old list length. An old list of
        // 21 (12 items, 8 empty, null) with the bag now at 25 slots gives 4.
        int addCount = PopOpenFieldCharge.selectBag.SlotCount - m_InvenItems.Count;

        m_InvenItems.Clear();

        m_InvenItems = new List<InvenItem>(PlayerOpenFieldInventory.ItemList);

        if (PopOpenFieldCharge.selectBag != null && 
            PopOpenFieldCharge.selectBag.SlotCount > m_InvenItems.Count) {
            
            int emptySlot = PopOpenFieldCharge.selectBag.SlotCount - m_InvenItems.Count;
            for (int i = 0; i < emptySlot; ++i) {
                InvenItem inv = new InvenItem();
                inv.UID = "empty";
                m_InvenItems.Add(inv);
            }
        }
        
        m_InvenItems.Add(null);

        Refresh(false);

        // One frame passes after Refresh before the view focuses again.
        yield return null;

        panel = SetFocus(m_InvenItems.Count - 1);
        if (panel != null) {
            panel.strength = 60;
            bool isFinished = false;
            panel.onFinished = () => {
                isFinished = true;
            };
            while (isFinished == false)
                yield return null;
        }

        UIPanel effectDepthPanel = UI_Utill.GetTopDepthPanel(this.gameObject);
        WaitPrgs.hide();

        // Walks down from the cell just before the trailing null entry. In that example the new
        // list has 26 entries, so i runs from 24 down to 26-4-2=20, and five cells get the effect.
        for (int i = m_InvenItems.Count - 2; i >= m_InvenItems.Count - addCount - 2; --i) {
            GameObject icon = GetItem(i);
            BaseIcon.AddIconEffect(icon, effectDepthPanel);
        }

        WaitPrgs.hide();
    }
}
