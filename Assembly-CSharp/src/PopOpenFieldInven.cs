/*
 * Shows the open field bag: the item list, the collected gold, and used versus total slots. Pop
 * stores the single live instance in Instance, which is cleared on destroy, and Start fills the
 * view. The slot count is shown only when a bag has been selected in PopOpenFieldCharge; otherwise
 * the label keeps its placeholder text.
 */
using UnityEngine;

public class PopOpenFieldInven : A2X_PopupBase
{
    public static PopOpenFieldInven Instance;

    public BattleGainItemUnit_Gold m_gainGold;

    public UILabel m_lblBagSize;

    public OpenFieldInvenItemList m_itemList;

    public static
    PopOpenFieldInven Pop(MonoBehaviour under)
    {
        Instance = AddUI<PopOpenFieldInven>("Prefabs/In_Asset/NGUI/OpenField/PopOpenFieldInven", true);
        if (under != null)
        {
            UI_Utill.SetPanelDepthUp(under.gameObject, Instance.gameObject, 1, true);
        }
        else
        {
            UI_Utill.SetPanelDepthUp(NGUIScene.guiRoot, Instance.gameObject, 1, true);
        }
        return Instance;
    }

    void Start()
    {
        SetData();
    }

    override protected
    void OnDestroy()
    {
        base.OnDestroy();
        Instance = null;
    }

    public
    void SetData()
    {
        m_itemList.SetData();

        if (m_gainGold != null)
        {
            m_gainGold.SetValue(PlayerOpenFieldInventory.Gold);
        }

        m_lblBagSize.text = "????";
        if (PopOpenFieldCharge.selectBag == null)
            return;

        UpdateSize();
        
    }

    public void UpdateSize()
    {
        // Overflow items count as used. With 18 items, 3 overflow and a 20-slot bag, the label
        // reads 21/20 in red; red starts at exactly full.
        int size = PlayerOpenFieldInventory.ItemList.Count+PlayerOpenFieldInventory.OverflowList.Count;
        m_lblBagSize.text = size.ToString() + "/";
        m_lblBagSize.text += PopOpenFieldCharge.selectBag.SlotCount;
        if (size >= PopOpenFieldCharge.selectBag.SlotCount)
            m_lblBagSize.color = Color.red;
        else
            m_lblBagSize.color = Color.white;
    }

    public void OnClickExpand()
    {
        A2X.Log("OnClickExpand");
        // The size is refreshed in the expand callback. UpdateSize reads selectBag, so a bag must
        // already be selected.
        PlayerOpenFieldInventory.ExpandBag(true, () =>
        {
            UpdateSize();
        });
    }
}
