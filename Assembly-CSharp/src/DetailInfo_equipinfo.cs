/*
 * Drives the equipment tab of an ally's detail view. It lists the player's weapons, or armor plus
 * accessories, in a recycled list view and keeps the equipped-slot panel in step through Refresh.
 * Equip and unequip requests go to the web server, and the local actor changes only after a
 * response code of 0; chained requests stop at the first nonzero code. While the tab is enabled
 * the actor's costume is detached so equipment shows, and it is put back on disable. A mostly
 * horizontal drag on the list turns into an icon drag through the scroll callbacks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using fastJSON;

// 내정보 창의 장비 관련 UI
public class DetailInfo_EquipInfo : MonoBehaviour
{
    /// <summary>
    /// Chooses which inventory the list shows; set by the two tab toggles.
    /// </summary>
    private enum EquipType
    {
        Weapon,     // 무기
        Armor       // 방어구
    }

    // 아이템 정렬 타입
    private enum ItemSortType
    {
        Grade,      // 성급
        Combat,     // 전투력
        Build_up,   // 강화
        End         // 이넘 타입 개수
    }

    public DetailInfo_EquipInventory m_EquipInventory;
    public UILabel m_BagSizeLabel;
    public UILabel m_SortLabel;
    public UIToggle m_togWeapon;
    public UIToggle m_togArmor;
    [HideInInspector]
    public List<EquipInvenItem> m_ItemList = new List<EquipInvenItem>();

    public CUIListView m_ListView;

    EquipType m_EquipType;
    CAlly m_Actor;
    int m_nFilterIndex;
    /// <summary>
    /// Filled in Initialize with two localized sort labels.
    /// </summary>
    List<string> m_FilterList = new List<string>();
    // 스크롤시작/끝 체크(tap 시 tab하려구...)
    UIWidget m_scrollArea;
    /// <summary>
    /// Screen position where the current scroll drag began; Vector3.zero means no drag is pending,
    /// and OnScrollChange ignores that state.
    /// </summary>
    Vector3 m_scrollStartPos;

    /// <summary>
    /// Item highlighted in the list; set when an equipped icon is opened and cleared when its left
    /// info popup closes.
    /// </summary>
    EquipInvenItem m_selectedItm;

    /// <summary>
    /// 장비 리스트 초기화
    /// </summary>
    /// <param name="actor"> 타겟 오브젝트 </param>
    public void Initialize(CAlly actor)
    {
        // Runs OnDisable for the previous actor so that actor's costume is restored before
        // switching, then runs OnEnable to detach the new actor's costume.
        if (m_Actor != null)
            OnDisable();

        m_Actor = actor;
        OnEnable();
        
        // Cleared first, so repeated calls do not duplicate the labels.
        m_FilterList.Clear();
        m_FilterList.Add(LM.Tr("KEY_Sort_Star"));
        m_FilterList.Add(LM.Tr("KEY_Sort_BuildUp"));

        Refresh();
    }

    void Awake()
    {
        m_scrollArea = GetComponent<UIWidget>();

        // Scroll and list callbacks are wired before Init, so the view can query the row count
        // from the start.
        UIScrollView sv = m_ListView.m_ItemList.GetComponent<UIScrollView>();
        sv.onDragStarted += OnScrollDragStarted;
        sv.onDragFinished += OnScrollDragFinished;

        m_ListView.OnUpdateItem += OnUpdateItem;
        m_ListView.OnGetItemCount += OnGetItemCount;
        m_ListView.Init();
        
    }

    void OnEnable()
    {
        // Does nothing until Initialize has set an actor or when the actor wears no costume;
        // otherwise it detaches the costume and shows a notice for 2 seconds.
        if(m_Actor != null && string.IsNullOrEmpty(m_Actor.Feature.CostumeUID) == false)
        {
            m_Actor.ActorModel.DetachCostume(m_Actor.Feature);
            popSmallNotice.Pop(LM.Tr("KEY_EquipCostume"), 2f);
        }
    }

    void OnDisable()
    {
        if(m_Actor != null && string.IsNullOrEmpty(m_Actor.Feature.CostumeUID) == false)
        {
            // Restores the costume by its ID.
            m_Actor.SetCostume(m_Actor.Feature.CostumeID, false);
        }
    }

    /// <summary>
    /// Row objects are reused, so the selection state, the lock and the red dot are set again on
    /// every update; the selection matches by UID, not by reference.
    /// </summary>
    void OnUpdateItem(int index, GameObject go)
    {
        var itm = m_ItemList[index];

        var itemIcon = go.GetComponent<EquipInvenIcon>();
        itemIcon.SetData(itm);
        itemIcon.SetLock(itm.is_lock);

        if(m_selectedItm != null && m_selectedItm.UID == itm.UID )
        {
            itemIcon.SetSelected(true);
        }
        else
        {
            itemIcon.SetSelected(false);
        }

        RedDot redDot = null;
        // Reuses a child named RedDot when one exists; otherwise it adds one through the icon.
        Transform target = go.transform.Find("RedDot");
        if (target == null)
        {
            redDot = itemIcon.AddRedDot();
        }
        else
        {
            redDot = target.GetComponent<RedDot>();
        }

        redDot.m_EventType = "EquipItemIcon";
        redDot.UpdateData();
    }

    int OnGetItemCount()
    {
        return m_ItemList.Count;
    }

    /// <summary>
    /// 장비 리스트 새로고침
    /// </summary>
    public void Refresh(bool isReset = false)
    {
        // Rebuilds the list first, then redraws the equipped-slot panel for the same actor.
        RefreshEquipList(isReset);
        m_EquipInventory.SetEquipItem(m_Actor);
    }

    private void RefreshEquipList(bool isReset)
    {
        m_ItemList.Clear();
        if (m_EquipType == EquipType.Weapon)
        {
            // 무기 가져오기
            m_ItemList = GetItemList<WeaponItem>();

            int totalCnt = PlayerInventory.MakeArmorList().Count + PlayerInventory.MakeAccessoryList().Count;

            // 장비창 재조정
            m_BagSizeLabel.text = LocalizeManager.Translate("KEY_FormatRetention", PlayerInventory.MakeWeaponList().Count, PlayerHeros.Account.inven_weapon.MaxSize);

            // 전투력순 정렬
            if (m_Actor != null)
            {
                m_ItemList = PopSortWeapon.Sort(m_ItemList, m_Actor.Status.JOB);
            }
        }
        else
        {
            // 방어구 & 악세서리 가져오기
            m_ItemList = GetItemList<ArmorItem>();
            List<EquipInvenItem> list = GetItemList<AccessoryItem>();
            for (int i = 0; i < list.Count; i++)
                m_ItemList.Add(list[i]);

            int totalCnt = PlayerInventory.MakeArmorList().Count + PlayerInventory.MakeAccessoryList().Count;
            
            // 장비창 재조정
            m_BagSizeLabel.text = LocalizeManager.Translate("KEY_FormatRetention", totalCnt, PlayerHeros.Account.inven_armor.MaxSize);

            // 전투력순 정렬
            m_ItemList = PopSortArmor.Sort(m_ItemList);
        }

        // With isReset the view is reset before the refresh, which is what the tab toggles
        // request.
        if (isReset)
        {
            m_ListView.Reset();
        }

        m_ListView.Refresh();

        // Each row's EquipIconDrag is off while the scroll view is enabled, so scrolling wins by
        // default and an icon drag starts only through OnScrollChange; every row needs that
        // component.
        UIScrollView sv = m_ListView.m_ItemList.GetComponent<UIScrollView>();
        for (int i = 0; i < sv.transform.childCount; i++)
        {
            var drag = sv.transform.GetChild(i).GetComponent<EquipIconDrag>();
            drag.enabled = !sv.enabled;
        }
    }

    public void OnClickSortPop()
    {
        // Opens the sort popup for the current tab with the list shown now.
        if (m_EquipType == EquipType.Weapon)
            PopSortWeapon.Pop(null, m_ItemList, m_Actor);
        else
            PopSortArmor.Pop(null, m_ItemList);
    }

    // 현재 선택된 아이템의 다음 아이템 반환
    public EquipInvenItem GetNext(EquipInvenItem itm)
    {
        // Wraps around: with 3 items, the item at index 2 gives index 0. An item not in the list
        // gives null.
        int idx = m_ItemList.IndexOf(itm);
        if (idx == -1)
            return null;

        ++idx;
        if (idx >= m_ItemList.Count)
            idx = 0;

        return m_ItemList[idx];
    }

    // 현재 선택된 아이템의 이전 아이템 반환
    public EquipInvenItem GetPrev(EquipInvenItem itm)
    {
        // Wraps backward: index 0 gives the last item, Count - 1.
        int idx = m_ItemList.IndexOf(itm);
        if (idx == -1)
            return null;

        --idx;
        if (idx < 0)
            idx = m_ItemList.Count - 1;

        return m_ItemList[idx];
    }

    // 장비창 확장 버튼 클릭 
    public void OnClickIncreaseBag()
    {
        // With fewer than 5 crystals only a message box opens; otherwise the expansion popup for
        // the current tab opens, and its callback rewrites the capacity label once expansion
        // finishes.
        if (PlayerHeros.Crystal < (uint)5)
        {
            var msg_box = PopTitleMsgBox.Pop(this, string.Empty, LocalizeManager.Translate("KEY_NotEnoughCrystal"), "MT_OK");
        }
        else
        {
            if (m_EquipType == EquipType.Weapon)
            {
                PopSlotExpand.Pop("Weapon", UI_Utill.GetComponentToParent<A2X_UI_Base>(gameObject),
                () => { m_BagSizeLabel.text = LocalizeManager.Translate("KEY_FormatRetention", PlayerInventory.MakeWeaponList().Count, PlayerHeros.Account.inven_weapon.MaxSize); });
            }
            else if (m_EquipType == EquipType.Armor)
            {
                PopSlotExpand.Pop("Armor", UI_Utill.GetComponentToParent<A2X_UI_Base>(gameObject), () =>
                {
                    int totalCnt = PlayerInventory.MakeArmorList().Count + PlayerInventory.MakeAccessoryList().Count;
                    {
                        // 장비창 재조정
                        m_BagSizeLabel.text = LocalizeManager.Translate("KEY_FormatRetention", totalCnt, PlayerHeros.Account.inven_armor.MaxSize);
                    }
                });
            }
        }
    }

    public void SetFocus(EquipInvenItem invItm)
    {
        // Accessories always focus the first row; other items focus their own index and are
        // skipped when they are not listed.
        var accessory = invItm as AccessoryItem;
        if(accessory is AccessoryItem)
        {
            m_ListView.SetFocus(0, true);
        }
        else
        {
            var idx = m_ItemList.IndexOf(invItm);
            if(idx >= 0)
            {
                m_ListView.SetFocus(idx, true);
            }
        }
    }

    // 아이템 상세창 열기
    public void OnClickInven()
    {
        // Returns early while the tutorial's current type equals this value.
        if (TutorialManager._curType == 10100)
            return;

        A2X.Log("OnClickInven");
        // The clicked row is read from UIButton.current; the info popup's panel depth is raised
        // above the grandparent panel of this object.
        EquipInvenIcon itm = UIButton.current.GetComponent<EquipInvenIcon>();
        PopEquipItemInfo pop = PopEquipItemInfo.Pop(itm.Item, "MyInfo_Right", UI_Utill.GetComponentToParent<A2X_UI_Base>(gameObject));
        UI_Utill.SetPanelDepthUp(transform.parent.parent.gameObject, pop.gameObject, 1, true);

        //NewSprite 처리
        if (itm.m_NewSprite.gameObject.activeSelf == true)
        {
            RedDotMgr.RemoveNewItem(itm.Item);
            itm.m_NewSprite.gameObject.SetActive(false);
        }
    }

    public void OnLongClickItem()
    {
        EquipInvenIcon equipIcon = UIButton.current.gameObject.GetComponent<EquipInvenIcon>();
        if (equipIcon != null)
        {
            // 타입
            string type = string.Empty;
            // The accessory category is checked before the type string; any other type is logged
            // and no request is sent.
            if(equipIcon.Item.Category == ItemCategory.Accessory)
            {
                type = "Accessory";
            }
            else if(equipIcon.Item.Type == "Weapon")
            {
                type = "Weapon";
            }
            else if(equipIcon.Item.Type == "Armor")
            {
                type = "Armor";
            }
            else if(equipIcon.Item.Type == "Accessory")
            {
                type = "Accessory";
            }
            else
            {
                A2X.LogError("type :: " + equipIcon.Item.Type);
                return;
            }
            
            // Requests the opposite of the current lock state, and the local flag and icon flip
            // only when the server returns 0.
            ClientNet.webServer.REQ_ItemLock(type, equipIcon.Item.UID, !equipIcon.Item.is_lock,
            (int rcode, JsonData data) =>
            {
                if (rcode != 0)
                    return;

                equipIcon.Item.is_lock = !equipIcon.Item.is_lock;
                equipIcon.SetLock(equipIcon.Item.is_lock);
            } );
        }
        else
        {
            return;
        }
    }

    public void OnClickEquipItem()
    {
        A2X.Log("OnClickInven");
        // Opens info for an icon in the equipped-slot panel and does not check it for null, so the
        // clicked button needs an EquipIcon.
        EquipIcon itm = UIButton.current.GetComponent<EquipIcon>();
        PopEquipItemInfo pop = PopEquipItemInfo.Pop(itm.Item, "MyInfo_Left", UI_Utill.GetComponentToParent<A2X_UI_Base>(gameObject));
        UI_Utill.SetPanelDepthUp(transform.parent.parent.gameObject, pop.gameObject, 1, true);

        // Set Focus And Refresh
        if(pop.OpenType == "MyInfo_Left")
        {
            // Switches to the matching tab and sort for the item's slot, then highlights and
            // focuses it in the list.
            if(itm.Item is WeaponItem)
            {
                OnClickEmptyWeaponSlot2(true);
            }
            else
            {
                OnClickArmorSlot(PopSortArmor.ConvertType(itm.Item), true);
            }

            m_selectedItm = itm.Item;
            m_ListView.Refresh(false);
            SetFocus(m_selectedItm);

            // The listener removes itself when it fires, so the selection clears once when the
            // left popup is destroyed.
            EventManager.addEventListener("PopEquipItemInfo destroy left", (e) => 
            {
                EventManager.removeEventListener(e);
                m_selectedItm = null;
                m_ListView.Refresh(false);
            });
        }
    }

    // 외부에서 수동으로 리스트 변경 시 사용
    public void SetList(List<EquipInvenItem> ItemList)
    {
        // The caller's list becomes the displayed list as is; later changes to that list show up
        // on the next refresh.
        m_ItemList = ItemList;
        m_ListView.Refresh(true);
    }

    // Sort 버튼 클릭시 이벤트
    public void OnClickSort()
    {
    }

    // 토글 - 무기
    public void OnToggleWeapon()
    {
        // Acts only for the toggle that became active, so the toggle being switched off does not
        // rebuild the list.
        if (UIToggle.current.value)
        {
            m_EquipType = EquipType.Weapon;
            m_BagSizeLabel.text = LocalizeManager.Translate("KEY_FormatRetention", PlayerInventory.MakeWeaponList().Count, PlayerHeros.Account.inven_weapon.MaxSize);
            RefreshEquipList(true);
        }
    }

    // 토글 - 방어구
    public void OnToggleArmor()
    {
        if (UIToggle.current.value)
        {
            m_EquipType = EquipType.Armor;
            int totalCnt = PlayerInventory.MakeArmorList().Count + PlayerInventory.MakeAccessoryList().Count;
            m_BagSizeLabel.text = LocalizeManager.Translate("KEY_FormatRetention", totalCnt, PlayerHeros.Account.inven_armor.MaxSize);
            RefreshEquipList(true);
        }
    }

    /// <summary>
    /// Filters the inventory by runtime type T and keeps its order; each call returns a new list.
    /// </summary>
    List<EquipInvenItem> GetItemList<T>() where T : EquipInvenItem
    {
        List<EquipInvenItem> tempList = new List<EquipInvenItem>();

        for(int i = 0; i < PlayerInventory.InvenItemList.Count; i++)
        {
            var itmInfo = PlayerInventory.InvenItemList[i];
            if(itmInfo is T)
            {
                tempList.Add(itmInfo as EquipInvenItem);
            }
        }

        return tempList;
    }

    // 아이템 스크롤시작
    public void OnScrollChange()
    {
        // Example: start (100,200), mouse now (140,210), so gap is (-40,-10) and its length is
        // about 41.2. That is over 30, and |x| 40 beats |y| 10, so an icon drag starts.
        if (m_scrollStartPos == Vector3.zero)
            return;

        Vector3 gap = m_scrollStartPos - UI_Utill.GetMouseScreenPos();
        float len = gap.magnitude;

        A2X.Log("len " + len);
        if (len > 30.0f && Mathf.Abs(gap.x) > Mathf.Abs(gap.y))
        {
            // Clearing the start position lets only one icon drag begin per scroll gesture.
            m_scrollStartPos = Vector3.zero;

            var drag = UIDragScrollView._current.gameObject.GetComponent<EquipIconDrag>();
            drag.enabled = true;

            A2X.Log("Drag start !");
            drag.StartDragging(() =>
            {
                // When the icon drag ends and scrolling is active again, the drag component is
                // turned back off.
                if (m_ListView.m_ItemList.GetComponent<UIScrollView>().enabled)
                {
                    drag.enabled = false;
                    A2X.Log("Drag end !");
                }              
            });
        }
    }

    void OnScrollDragStarted()
    {
        m_scrollStartPos = UI_Utill.GetMouseScreenPos();
    }

    void OnScrollDragFinished()
    {
        m_scrollStartPos = Vector3.zero;
    }

    // 아이템 장착
    public void EquipItem(EquipInvenItem itm, System.Action<int, JsonData> onRecv = null)
    {
        var actor = itm.GetEquipedActor();

        // Already worn by this actor means no request is sent and onRecv is not called.
        if (actor == m_Actor) // 이미 착용중인 장비라면..
            return;

        // SendEquipItem calls back only on success, so Refresh and onRecv run only when equipping
        // succeeded.
        SendEquipItem(m_Actor, itm, (int rcode, JsonData data) => 
        {
            Refresh();

            if (onRecv != null)
                onRecv(rcode, data);
        });        
    }

    // 아이템 해제
    public void UnEquipItem(EquipInvenItem itm, System.Action<int, JsonData> onRecv = null)
    {
        // SendUnEquipItem calls back only when the item had a wearer and the server returned 0.
        SendUnEquipItem(itm, (int rcode, JsonData data) => 
        {
            Refresh();

            if (onRecv != null)
                onRecv(rcode, data);
        });
    }

    public void OnClickEmptyWeaponSlot()
    {
        OnClickEmptyWeaponSlot2(true);
    }

    public void OnClickEmptyWeaponSlot2(bool reset)
    {
        // Sets the weapon sort flag before sorting; the weapon tab is switched on if needed, and
        // the list is then sorted in both branches.
        PopSortWeapon.FLAG = 5u;

        if (m_togWeapon.value)
        {
            m_ItemList = PopSortWeapon.Sort(m_ItemList, m_Actor.Status.JOB);
        }
        else
        {
            m_togWeapon.value = true;
            m_ItemList = PopSortWeapon.Sort(m_ItemList, m_Actor.Status.JOB);
        }

        // reset chooses a full view reset over a refresh that keeps the position.
        if (reset)
            m_ListView.Reset();
        else
            m_ListView.Refresh(false);
    }

    public void OnClickArmorSlot(PopSortArmor.SORT_ENUM type, bool reset)
    {
        // Combines bit 256 with the slot type's value for the armor sort.
        PopSortArmor.FLAG = 256u | (uint)type;

        if (m_togArmor.value)
        {
            m_ItemList = PopSortArmor.Sort(m_ItemList);
        }
        else
        {
            m_togArmor.value = true;
            m_ItemList = PopSortArmor.Sort(m_ItemList);
        }

        if (reset)
            m_ListView.Reset();
        else
            m_ListView.Refresh(false);
    }

    public void OnClickEmptyHelmetSlot()
    {
        OnClickArmorSlot(PopSortArmor.SORT_ENUM.SE_Helmet, true);
    }

    public void OnClickEmptyTopSlot()
    {
        OnClickArmorSlot(PopSortArmor.SORT_ENUM.SE_Top, true);
    }

    public void OnClickEmptyPantsSlot()
    {
        OnClickArmorSlot(PopSortArmor.SORT_ENUM.SE_Pants, true);
    }

    public void OnClickEmptyHandSlot()
    {
        OnClickArmorSlot(PopSortArmor.SORT_ENUM.SE_Hand, true);
    }

    public void OnClickEmptyFootSlot()
    {
        OnClickArmorSlot(PopSortArmor.SORT_ENUM.SE_Foot, true);
    }

    public void OnClickEmptyRingSlot()
    {
        // The ring slot uses the accessory sort type.
        OnClickArmorSlot(PopSortArmor.SORT_ENUM.SE_Accessory, true);
    }

    /// <summary>
    /// 기존 아이템 해제 후 장비착용 (onRecv는 착용한 시점에 실행이됨! 해제할 때는 호출x)
    /// </summary>
    private static void SendEquipItem(CAlly actor, EquipInvenItem itm, System.Action<int, JsonData> onRecv = null)
    {
        // When the target actor already wears the item, no request is sent and onRecv gets code 0
        // with null data.
        var actor_equipped = itm.GetEquipedActor();
        if (actor == actor_equipped)
        {
            A2X.LogError("SendEquipItem   m_Actor == equippedActor");
            if (onRecv != null)
                onRecv(0, null);

            return;
        }

        System.Action On_ItemEquip = () =>
        {
            ClientNet.webServer.REQ_ItemChange(actor, itm, true,
            (int rcode0, JsonData data0) => 
            {
                if (rcode0 != 0)
                    return;

                // The costume ID is blanked around EquipItem and then restored, so the item is
                // applied without the costume; onRecv runs before the model and red dot updates.
                string costumeID = actor.Feature.CostumeID;
                actor.Feature.CostumeID = string.Empty;
                actor.EquipItem(itm);
                actor.Feature.CostumeID = costumeID;
                actor.PlaySkillBeforeAction("idle_01");

                if (onRecv != null)
                    onRecv(rcode0, data0);

                // When this actor is the player's visible ally, the model is rebuilt to show the
                // new gear.
                if (PlayerHeros.Player.VisualAllyId == actor.Status.CHARID) 
                {
                    PlayerHeros.Player.SetAllyModel(actor.Status.CHARID);
                }

                // redDot 체크
                itm.is_equip = true;
                RedDotMgr.UpdateRedDot(PopMyDetailInfo.m_Instance);
            });
        };

        // Chained order: first the actor's current item in the same slot comes off, then the item
        // comes off any other wearer, then it is equipped. Example: A wears S1 and B wears S2;
        // equipping S2 on A unequips S1, unequips S2 from B, then equips S2 on A.
        var prev_equip = actor.GetEquipedItem(CAlly.GetEquipSlot(itm));
        if (prev_equip != null)
        {
            SendUnEquipItem(prev_equip, (int rcode, JsonData data) => 
            {
                if (rcode == 0)
                {
                    if (actor != actor_equipped && actor_equipped != null)
                    {
                        SendUnEquipItem(itm, (int rcode1, JsonData data1) => 
                        {
                            if (rcode1 == 0)
                                On_ItemEquip();
                        });
                    }
                    else
                        On_ItemEquip();
                }
            });
        }
        else
        {
            if (actor != actor_equipped && actor_equipped != null)
            {
                SendUnEquipItem(itm, (int rcode, JsonData data) => 
                {
                    if (rcode == 0)
                        On_ItemEquip();
                });
            }
            else
                On_ItemEquip();
        }
    }

    /// <summary>
    /// Works from the item's current wearer; on success it clears that slot locally, calls onRecv,
    /// refreshes the visible ally model and updates the red dots.
    /// </summary>
    public static void SendUnEquipItem(EquipInvenItem itm, System.Action<int, JsonData> onRecv)
    {
        var actor = itm.GetEquipedActor();
        if(actor != null)
        {
            ClientNet.webServer.REQ_ItemChange(actor, itm, false,
            (int rcode0, JsonData data0) => 
            {
                if (rcode0 != 0)
                    return;

                actor.UnEquipItem(CAlly.GetEquipSlot(itm));

                if (onRecv != null)
                    onRecv(rcode0, data0);

                if(PlayerHeros.Player.VisualAllyId == actor.Status.CHARID)
                {
                    PlayerHeros.Player.SetAllyModel(actor.Status.CHARID);
                }

                // redDot 체크
                itm.is_equip = false;
                RedDotMgr.UpdateRedDot(PopMyDetailInfo.m_Instance);
            });
        }
        else
        {
            // With no wearer, onRecv is never called, so any chained equip stops here.
            A2X.LogError("SendUnEquipItem   m_Actor != equippedActor");
        }
    }
}
