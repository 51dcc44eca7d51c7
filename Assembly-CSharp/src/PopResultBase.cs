/*
 * Shows the end-of-battle result popup. It hides the other UI, plays the character experience
 * panel, and then fills a scrollable reward grid one icon at a time. Awake hides the sections, and
 * eSetData reveals them in a fixed order: character result, gold and elite counters, the reward
 * grid through SetReward, and then the buttons. SetReward first lets MakeDummyIcon fill the grid
 * with chest or sack placeholders named by a two-digit running index. It then swaps each
 * placeholder for the real icon with the same name. Both walk the reward list, then the mail drop
 * cache, then the field drop cache, so the names line up; the virtual steps let subclasses change
 * data sources.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


using fastJSON;

public class PopResultBase : A2X_Full_Popup
{
    /// <summary>
    /// Grid that holds the reward icons. Its children are named "00", "01" and so on, so SetReward
    /// can find each placeholder by its index.
    /// </summary>
    public UIGrid m_gridReward;

    public CharResult m_charResult;

    public UIButton m_btnRetry;
    public UIButton m_btnGuid;

    public GameObject m_contentsRoot;
    public GameObject m_reward;
    public GameObject m_btnRoot;
    /// <summary>
    /// Template cloned for every placeholder. Awake hides it, so each clone is activated on its
    /// own.
    /// </summary>
    public GameObject m_dummyIcon;

    /// <summary>
    /// Guide entry set in Start. It stays null when there is no guide button or no "Result" guide,
    /// and OnClickGuid passes it on as it is.
    /// </summary>
    protected GuideInfo m_gInfo = null;

    public UIScrollView m_scrollView;
    /// <summary>
    /// Optional gold and elite counters. eSetData hides either one when its value is 0.
    /// </summary>
    public BattleGainItemUnit_Gold m_gainGold;
    public GainItemUnit m_gainElite;


    /// <summary>
    /// Editor context-menu helper. It hides the sections, adds 30 drops of the same material
    /// through both inventory calls (UIDs "0" to "29"), then plays the reveal with no reward list.
    /// </summary>
    [ContextMenu("Test")]
    public void Test()
    {
        m_charResult.gameObject.SetActive(false);
        m_btnRoot.SetActive(false);
        m_reward.SetActive(false);

        for (int i = 0; i < 30; ++i)
        {
            PlayerInventory.AddFieldDropItemToMail("Material", "rune_scroll_04", 1);
            PlayerInventory.AddFieldDropItem(new MaterialItem(i.ToString(), "rune_scroll_04"));
        }
        StartCoroutine(eSetData());
    }

    /// <summary>
    /// Starts with the character panel, buttons, reward area and template hidden, and the contents
    /// root flattened to y scale 0.
    /// </summary>
    protected virtual void Awake()
    {
        m_charResult.gameObject.SetActive(false);
        m_btnRoot.SetActive(false);
        m_reward.SetActive(false);
        m_contentsRoot.transform.localScale = new Vector3(1, 0, 1);
        m_dummyIcon.SetActive(false);
    }

    /// <summary>
    /// Registers the empty DoNothing as the handler for the back key's close-popup action while the
    /// popup is enabled. OnDisable removes that same delegate, so the two calls must stay paired.
    /// </summary>
    protected override void OnEnable()
    {
        BackKeyManager.Subscribe(BackKeyManager.BackKeyAction.ClosePopup, DoNothing);
    }

    protected override void OnDisable()
    {
        BackKeyManager.Unsubscribe(BackKeyManager.BackKeyAction.ClosePopup, DoNothing);
    }

    void DoNothing()
    {
    }

    /// <summary>
    /// Hides actor nickname labels, the lobby panel and the battle panel behind the popup. The
    /// retry button is hidden whenever a lobby scene exists, and an open dungeon chat dialog is
    /// closed.
    /// </summary>
    protected virtual void Start()
    {
        HasParent<CActor, Label_Nickname>.Show(false);
        LobbyUIPanel.SetVisible(false);
        if (BattlePanel.Instance != null) BattlePanel.Instance.gameObject.SetActive(false);

        if (m_btnRetry != null && LobbyScene.Instance != null)
        {
            m_btnRetry.gameObject.SetActive(false);
        }

        if(DungeonPanel.Instance != null && DungeonPanel.Instance.m_ChatDialog != null)
        {
            DungeonPanel.Instance.m_ChatDialog.OnBtnClose();
        }

        if(m_btnGuid != null)
        {
            // With a "Result" guide, the button shows its description and picks an icon by guide
            // id; without one, the button is hidden.
            m_gInfo = GuideData.Get("Result");
            if(m_gInfo == null)
            {
                m_btnGuid.gameObject.SetActive(false);
            }
            else
            {
                m_btnGuid.gameObject.SetActive(true);
                UI_Utill.GetComponentRecursively<UILabel>(m_btnGuid.gameObject).text = m_gInfo.Desc;
                UISprite spIcon = UI_Utill.findGameObjectRecursively(m_btnGuid.gameObject, "SpriteIcon").GetComponent<UISprite>();
                switch (m_gInfo.Id)
                {
                    case "result_reward_achievement": spIcon.spriteName = "icon_achievement"; break;
                    case "result_item_upgrade": spIcon.spriteName = "icon_reinforce"; break;
                    case "result_evolve": spIcon.spriteName = "icon_evolution"; break;
                    case "result_summon": spIcon.spriteName = "icon_summon"; break;
                    case "result_skill_upgrade": spIcon.spriteName = "icon_skillguide"; break;
                    // An unmatched id is logged and the sprite name is cleared, which leaves the
                    // icon blank.
                    default:
                        A2X.LogError("Id = " + m_gInfo.Id);
                        spIcon.spriteName = null;
                        break;
                }
            }
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    public void OnClickGuid()
    {
        GuideData.DoAction(m_gInfo);
    }


    /// <summary>
    /// Asks the server for the party's stats and copies them into local character data; a nonzero
    /// result code changes nothing. The player is updated only when the reply has a stats block.
    /// Each ally entry is then matched by item_id and skipped if no local ally has that id.
    /// </summary>
    public static void StatUpdate()
    {
        ClientNet.webServer.REQ_CharacterStats(PlayerHeros.partyGroup, (rcode, data) =>
        {
            if (rcode != 0) return;
            JsonData statInfo = data.GetObject("character").GetObject("stats");
            if (statInfo != null)
                PlayerHeros.UpdateCharStat(PlayerHeros.Player, statInfo);
            JsonData allyChar = data.GetObject("allys");
            for (int i = 0; i < allyChar.Count; i++)
            {
                var one = (JsonData)allyChar[i];
                var itemId = one.GetString("item_id");
                statInfo = one.GetObject("stats");
                var ally = PlayerAllyCharacterList.Find(itemId);
                if (ally != null)
                {
                    PlayerHeros.UpdateCharStat(ally, statInfo);
                }
            }
        });
    }

    /// <summary>
    /// Reads the gold shown by the dungeon's battle gain UI. Returns 0 outside a dungeon, or when
    /// that unit is missing (logged); eSetData treats 0 as nothing to show.
    /// </summary>
    protected virtual int GetGold()
    {
        if (DungeonPanel.Instance == null) return 0;

        BattleGainItemUnit_Gold bg = UI_Utill.GetComponentRecursively<BattleGainItemUnit_Gold>(DungeonPanel.Instance.m_BattleGainItemUI);
        if (bg != null)
            return bg.GetValue();

        A2X.LogError("no BattleGainItemUnit_Gold instance");
        return 0;
    }

    protected virtual int GetElitePoint()
    {
        return PlayerOpenFieldInventory.ElitePoint;
    }

    /// <summary>
    /// Fades in the character panel and waits for its experience animation. After 0.1 s it shows
    /// the reward area, fills the counters and fades it in, then waits 0.2 s and runs SetReward to
    /// completion. After another 0.2 s it shows the buttons. lst may be null, and then only the
    /// drop caches reach the grid.
    /// </summary>
    protected virtual IEnumerator eSetData(List<RewardInfo> lst = null)
    {
        m_charResult.gameObject.SetActive(true);
        UI_Tweener.TweenAlpha(m_charResult.gameObject, 0.2f, 0, 1);

        yield return StartCoroutine(m_charResult.eShowCharExp());

        yield return new WaitForSeconds(0.1f);
        m_reward.SetActive(true);

        if(m_gainGold != null)
        {
            // A zero amount hides the counter instead of showing 0; any other amount goes to
            // AddValue.
            int gold = GetGold();
            if(gold == 0)
                m_gainGold.gameObject.SetActive(false);
            else
                m_gainGold.AddValue(gold);
        }

        if(m_gainElite != null)
        {
            int point = GetElitePoint();
            if (point == 0)
                m_gainElite.gameObject.SetActive(false);
            else
                m_gainElite.AddValue(point);
        }

        UI_Tweener.TweenAlpha(m_reward.gameObject, 0.2f, 0, 1);

        yield return new WaitForSeconds(0.2f);

        yield return StartCoroutine(SetReward(lst));

        yield return new WaitForSeconds(0.2f);

        m_btnRoot.SetActive(true);

        yield return null;
    }

    /// <summary>
    /// Builds placeholders in the exact order SetReward later replaces them. Each entry advances
    /// nCount even when its type is unknown and no placeholder is made, so a name always matches
    /// the entry's position. For example, two rewards plus one mail drop yield "00", "01", "02".
    /// Materials and currencies use the chest sprite, and equipment uses the sack.
    /// </summary>
    protected virtual void MakeDummyIcon(List<RewardInfo> lst)
    {
        int nCount = 0;
        if (lst != null)
        {
            for (int i = 0; i < lst.Count; ++i)
            {
                if (lst[i].Type == "Item")
                {
                    if (lst[i].SubType == "Material")
                    {
                        GameObject icon = m_gridReward.gameObject.AddChild(m_dummyIcon);
                        icon.name = nCount.ToString("00");
                        icon.SetActive(true);
                        UISprite sp = icon.GetComponent<UISprite>();
                        UI_Utill.setTexture(sp, "Battle_Atlas", "icon_battle_chest_big");

                    }
                    else if (lst[i].SubType == "Weapon" || lst[i].SubType == "Armor" || lst[i].SubType == "Accessory")
                    {
                        GameObject icon = m_gridReward.gameObject.AddChild(m_dummyIcon);
                        icon.name = nCount.ToString("00");
                        icon.SetActive(true);
                        UISprite sp = icon.GetComponent<UISprite>();
                        UI_Utill.setTexture(sp, "Battle_Atlas", "icon_battle_sack_big");
                    }
                    else
                    {
                        A2X.LogError(lst[i].SubType);
                    }
                }
                else if (lst[i].Type == "Gold" || lst[i].Type == "Crystal" || lst[i].Type == "AccountExp")
                {
                    GameObject icon = m_gridReward.gameObject.AddChild(m_dummyIcon);
                    icon.name = nCount.ToString("00");
                    icon.SetActive(true);
                    UISprite sp = icon.GetComponent<UISprite>();
                    UI_Utill.setTexture(sp, "Battle_Atlas", "icon_battle_chest_big");
                }
                else
                {
                    A2X.LogError(lst[i].Type);
                }

                nCount++;
            }
        }

        // Mail drops carry their type on the cached ItemInfo itself. Field drops below must be
        // looked up in the inventory by UID.
        foreach (var kv in PlayerInventory.CacheDropItemsToMail)
        {
            string uid = kv.Key;
            ItemInfo itm = kv.Value;
            if (itm.Type == "Material")
            {
                GameObject icon = m_gridReward.gameObject.AddChild(m_dummyIcon);
                icon.name = nCount.ToString("00");
                icon.SetActive(true);
                UISprite sp = icon.GetComponent<UISprite>();
                UI_Utill.setTexture(sp, "Battle_Atlas", "icon_battle_chest_big");
            }
            else if (itm.Type == "Weapon" || itm.Type == "Armor" || itm.Type == "Accessory")
            {
                GameObject icon = m_gridReward.gameObject.AddChild(m_dummyIcon);
                icon.name = nCount.ToString("00");
                icon.SetActive(true);
                UISprite sp = icon.GetComponent<UISprite>();
                UI_Utill.setTexture(sp, "Battle_Atlas", "icon_battle_sack_big");
            }
            else
            {
                A2X.LogError(itm.Type);
            }
            nCount++;
        }
        foreach (var kv in PlayerInventory.CacheDropItems)
        {
            string uid = kv.Key;
            // A UID missing from the inventory gives null. No placeholder is made and nothing is
            // logged, but the index still advances.
            InvenItem itm = PlayerInventory.GetItemByUID(uid);
            if (itm is MaterialItem)
            {
                GameObject icon = m_gridReward.gameObject.AddChild(m_dummyIcon);
                icon.name = nCount.ToString("00");
                icon.SetActive(true);
                UISprite sp = icon.GetComponent<UISprite>();
                UI_Utill.setTexture(sp, "Battle_Atlas", "icon_battle_chest_big");
            }
            else if (itm is WeaponItem || itm is ArmorItem || itm is AccessoryItem)
            {
                GameObject icon = m_gridReward.gameObject.AddChild(m_dummyIcon);
                icon.name = nCount.ToString("00");
                icon.SetActive(true);
                UISprite sp = icon.GetComponent<UISprite>();
                UI_Utill.setTexture(sp, "Battle_Atlas", "icon_battle_sack_big");
            }
            else if (itm != null)
            {
                A2X.LogError(itm.Id);
            }
            nCount++;
        }

        m_gridReward.Reposition();
    }


    /// <summary>
    /// Creates a ribbon sprite and parents it under the icon with an identity local transform. It
    /// copies the parent's layer so the same camera renders it, draws at depth 21 and is moved to
    /// (-24, 24), up and left of the icon's center.
    /// </summary>
    public void AddQuestRibbone(GameObject parent)
    {
        GameObject obj = NGUIScene.AddGameObject("ribbon");
        UISprite ribbon = obj.AddComponent<UISprite>();
        UI_Utill.setTexture(ribbon, "Battle_Atlas", "ribbon_quest");
        ribbon.MakePixelPerfect();

        Transform trans = obj.transform;
        trans.parent = parent.transform;
        trans.localPosition = Vector3.zero;
        trans.localRotation = Quaternion.identity;
        trans.localScale = Vector3.one;
        obj.layer = parent.layer;

        ribbon.GetComponent<UIWidget>().depth = 21;

        obj.transform.localPosition = new Vector3(-24, 24, 0);
    }

    /// <summary>
    /// Clears the grid, lays out every placeholder at once, then replaces them one by one. For each
    /// entry it destroys the placeholder with the current index name and repositions. It then waits
    /// a frame, because Destroy only takes effect at the end of the frame. Next it creates the real
    /// icon under the same name, adds the effect and repositions again. It waits one more frame so
    /// the new layout is in place before checkScroll reads it, then pauses 0.12 s.
    /// </summary>
    protected virtual IEnumerator SetReward(List<RewardInfo> lst)
    {
        UI_Utill.DestroyAllChild(m_gridReward.gameObject);

        MakeDummyIcon(lst);

        // Jumps to horizontal drag amount 0, the left end, before any icon appears.
        m_scrollView.SetDragAmount(0f, 1f, false);
        yield return new WaitForSeconds(0.2f);

        // Found once and reused for every icon effect below.
        UIPanel effectDepthPanel = UI_Utill.GetTopDepthPanel(this.gameObject);

        // When an icon's local x is past the scroll panel's width, springs the panel left by 120
        // times the grid's x scale, keeping the z of the grid's position. For example, with a
        // 500-wide panel and scale 1, an icon at x 600 shifts the view 120 units.
        var checkScroll = new System.Action<GameObject>((icn) => {
            UnityEngine.Vector3 pos = icn.transform.localPosition;
            if (m_scrollView.panel.width < pos.x)
            {
                var newPos = icn.transform.parent.localPosition;
                newPos.x = 120 * this.m_gridReward.transform.localScale.x;
                newPos.y = 0;
                SpringPanel.Begin(m_scrollView.panel.cachedGameObject,
                    m_scrollView.panel.cachedTransform.localPosition - newPos, 1000f);
            }
        });

        int nCount = 0;
        GameObject icon = null;
        if (lst != null)
        {
            for (int i = 0; i < lst.Count; ++i)
            {
                // A missing placeholder is only logged; the real icon is still created.
                Transform dummyObj = m_gridReward.transform.Find(nCount.ToString("00"));
                if (dummyObj != null) GameObject.Destroy(dummyObj.gameObject); else A2X.LogError(nCount.ToString());
                m_gridReward.Reposition();
                yield return null;

                if (lst[i].Type == "Item")
                {
                    if (lst[i].SubType == "Material")
                    {
                        MaterialIcon icn = MaterialIcon.CreateById(lst[i].Id, m_gridReward.transform);
                        icn.name = nCount.ToString("00");
                        icn.m_useDefaultClickHandler = true;
                        icn.GetComponent<UIDragScrollView>().enabled = true;
                        icn.SetData(lst[i].Id, lst[i].Count);
                        icn.SetLock(false);
                        icon = icn.gameObject;
                    }
                    else if (lst[i].SubType == "Weapon" || lst[i].SubType == "Armor" || lst[i].SubType == "Accessory")
                    {
                        EquipIcon icn = EquipIcon.Create(m_gridReward.transform);
                        icn.name = nCount.ToString("00");
                        icn.m_useDefaultClickHandler = true;
                        icn.GetComponent<UIDragScrollView>().enabled = true;
                        icn.SetData(lst[i].Id, lst[i].SubType, lst[i].Quality);
                        icon = icn.gameObject;
                    }
                    else
                    {
                        A2X.LogError(lst[i].SubType);
                    }
                }
                else if (lst[i].Type == "Gold" || lst[i].Type == "Crystal" || lst[i].Type == "AccountExp")
                {
                    GameObject o = m_gridReward.gameObject;
                    // Currency rewards use a MaterialIcon created with no id; SetData gets the
                    // type name, such as "Gold", with the reward count.
                    MaterialIcon icn = MaterialIcon.Create(null, o.transform);
                    icn.name = nCount.ToString("00");
                    icn.m_useDefaultClickHandler = true;
                    icn.GetComponent<UIDragScrollView>().enabled = true;
                    icn.SetData(lst[i].Type, lst[i].Count);
                    icn.SetLock(false);
                    icon = icn.gameObject;
                }
                else
                {
                    A2X.LogError(lst[i].Type);
                }
                // If the type is unknown, icon still points to the previous reward's object, or is
                // null for the first one. The ribbon and effect then go to that object, or are
                // skipped when it is null.
                if (icon != null)
                {
                    AddQuestRibbone(icon);
                    BaseIcon.AddIconEffect(icon,effectDepthPanel);
                }
                m_gridReward.Reposition();
                yield return null;
                if (icon != null) checkScroll(icon);
                yield return new WaitForSeconds(0.12f);
                nCount++;
            }
        }

        // Mail drops get a post mark, and equipment from mail always shows quality "Normal".
        // Unlike MakeDummyIcon, this pass checks the cache for null first.
        if (PlayerInventory.CacheDropItemsToMail != null)
        {
            foreach (KeyValuePair<string, ItemInfo> kv in PlayerInventory.CacheDropItemsToMail)
            {
                string uid = kv.Key;
                ItemInfo itm = kv.Value;

                Transform dummyObj = m_gridReward.transform.Find(nCount.ToString("00"));
                if (dummyObj != null) GameObject.Destroy(dummyObj.gameObject);
                else A2X.LogError(nCount.ToString());
                m_gridReward.Reposition();
                yield return null;

                if (itm.Type == "Material")
                {
                    MaterialIcon icn = MaterialIcon.CreateById(itm.Id, m_gridReward.transform);
                    icn.name = nCount.ToString("00");
                    icn.m_useDefaultClickHandler = true;
                    icn.GetComponent<UIDragScrollView>().enabled = true;
                    icn.SetData(itm.Id, itm.Amount);
                    icn.SetPostMark(true);
                    icn.SetLock(false);
                    icon = icn.gameObject;
                }
                else if (itm.Type == "Weapon" || itm.Type == "Armor" || itm.Type == "Accessory")
                {
                    EquipIcon icn = EquipIcon.Create(m_gridReward.transform);
                    icn.name = nCount.ToString("00");
                    icn.m_useDefaultClickHandler = true;
                    icn.GetComponent<UIDragScrollView>().enabled = true;
                    icn.SetData(itm.Id, itm.Type, "Normal");
                    icn.SetPostMark(true);
                    icon = icn.gameObject;
                }
                else
                {
                    A2X.LogError(itm.Type);
                }
                // Only reward-list icons get the quest ribbon; drop icons get just the effect. As
                // in the first pass, an unmatched entry leaves icon on the previous object.
                if (icon != null) BaseIcon.AddIconEffect(icon, effectDepthPanel);
                m_gridReward.Reposition();
                yield return null;
                if (icon != null) checkScroll(icon);
                yield return new WaitForSeconds(0.12f);
                nCount++;
            }
        }

        foreach (KeyValuePair<string, int> kv in PlayerInventory.CacheDropItems)
        {
            string uid = kv.Key;
            int nc = kv.Value;

            Transform dummyObj = m_gridReward.transform.Find(nCount.ToString("00"));
            if (dummyObj != null) GameObject.Destroy(dummyObj.gameObject); else A2X.LogError(nCount.ToString());
            m_gridReward.Reposition();
            yield return null;

            InvenItem item = PlayerInventory.GetItemByUID(uid);
            if (item is MaterialItem)
            {
                MaterialIcon icn = MaterialIcon.CreateById(item.Id, m_gridReward.transform);
                icn.name = nCount.ToString("00");
                icn.m_useDefaultClickHandler = true;
                icn.GetComponent<UIDragScrollView>().enabled = true;
                icn.SetData(item as MaterialItem);
                icn.SetLock(false);
                // Overwrites the count label that SetData filled from the item with nc, the amount
                // stored in the drop cache for this UID.
                icn.m_lblCount.text = nc.ToString();
                icon = icn.gameObject;
            }
            else if (item is WeaponItem || item is ArmorItem || item is AccessoryItem)
            {
                EquipIcon icn = EquipIcon.Create(m_gridReward.transform);
                icn.name = nCount.ToString("00");
                icn.m_useDefaultClickHandler = true;
                icn.GetComponent<UIDragScrollView>().enabled = true;
                icn.SetData(item as EquipInvenItem);
                icon = icn.gameObject;
            }
            else if (item != null)
            {
                A2X.LogError(item.Id);
            }
            if (icon != null) BaseIcon.AddIconEffect(icon, effectDepthPanel);
            m_gridReward.Reposition();
            yield return null;
            if (icon != null) checkScroll(icon);
            yield return new WaitForSeconds(0.12f);
            nCount++;
        }

        yield return null;
    }
}
