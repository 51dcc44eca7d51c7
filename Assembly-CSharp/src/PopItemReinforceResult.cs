/*
 * Shows the result of an equipment reinforcement: first the item as it was, then, after a delay,
 * the item as it is now. Pop creates the popup, records it, fills it and may raise its depth.
 * Awake hides the shared goods display, and OnDestroy shows it again before calling the end
 * callback. SetData sets the item's quality and level back on the item object itself, then
 * restores them in a delayed callback.
 */
using System;
using UnityEngine;
using Dalsanex.Net.Constants;

public class PopItemReinforceResult : TELSAVAN_PopupBase
{
    public static PopItemReinforceResult m_Instance = null;
    public EquipInvenIcon m_icon;
    public UILabel m_level;
    public UIWidget m_txtRoot;
    public GameObject m_txtrUltra;
    public GameObject m_txtrSuper;
    public GameObject m_txtrSuccess;
    public UILabel m_labelStat;

    private System.Action m_onEnd;

    public static PopItemReinforceResult Pop(EquipInvenItem item, ItemQualitys beforeQuality, int offset, System.Action onEnd, GameObject goUnder = null)
    {
        PopItemReinforceResult pop = TELSAVAN_UI_Base.AddUI<PopItemReinforceResult>("Prefabs/In_Asset/NGUI/Gacha/PopItemReinforceResult");
        m_Instance = pop;

        m_Instance.SetData(item, beforeQuality, offset, onEnd);
        if (goUnder != null)
        {
            UI_Utill.SetPanelDepthUp(goUnder, pop.gameObject, 1);
        }
        return m_Instance;
    }


    void Awake()
    {
        if (UserGoodsInfo.instance != null)
        {
            UserGoodsInfo.instance.gameObject.SetActive(false);
        }


    }

    void Start()
    {

        AudioLive.PlayFxMusic("summon");
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        if (UserGoodsInfo.instance != null)
        {
            UserGoodsInfo.instance.gameObject.SetActive(true);
        }

        if (m_onEnd != null)
        {
            m_onEnd();
        }
    }

    public void SetData(EquipInvenItem item, ItemQualitys beforeQuality, int offset, System.Action onEnd)
    {
        m_onEnd = onEnd;

        EquipItemBase ei = item.GetStaticInfo();


        // The level gain picks the headings. A gain of 1 shows "success" only, 2 adds "super", and
        // any other value, 3 or more, adds "ultra" as well.
        if (offset == 1)
        {
            m_txtrUltra.gameObject.SetActive(false);
            m_txtrSuper.gameObject.SetActive(false);
            m_txtrSuccess.gameObject.SetActive(true);
        }
        else if (offset == 2)
        {
            m_txtrUltra.gameObject.SetActive(false);
            m_txtrSuper.gameObject.SetActive(true);
            m_txtrSuccess.gameObject.SetActive(true);
        }
        else
        {
            m_txtrUltra.gameObject.SetActive(true);
            m_txtrSuper.gameObject.SetActive(true);
            m_txtrSuccess.gameObject.SetActive(true);
        }

        int beforeLevel = item.ItemLv - offset;
        int currentLevel = item.ItemLv;
        int startSkillIndex = -1;

        EquipItemBase e = item.GetStaticInfo();
        if ((beforeLevel < 3) && (3 <= currentLevel))
        {
            if (beforeQuality == ItemQualitys.Normal)
            {
                startSkillIndex = 1;
            }
        }
        else if ((beforeLevel < 6) && (6 <= currentLevel))
        {
            if (beforeQuality == ItemQualitys.Regular)
            {
                startSkillIndex = 1;
            }
        }
        else if ((beforeLevel < 9) && (9 <= currentLevel))
        {
            if (beforeQuality == ItemQualitys.Premium)
            {
                startSkillIndex = 1;
            }
        }

        m_labelStat.text = string.Empty;   

        // Like the gacha popup, the heading row is recentred horizontally on the bounds of its
        // visible widgets.
        Bounds bb = NGUIMath.CalculateRelativeWidgetBounds(this.m_txtRoot.transform);
        Vector3 vv = m_txtRoot.transform.localPosition;
        vv.x = -bb.center.x;
        m_txtRoot.transform.localPosition = vv;

        // The item object is changed in place so the icon draws its earlier state. Until the
        // delayed callback runs, any other code reading this item sees the earlier quality and
        // level.
        ItemQualitys saveQuality = item.Quality;

        item.Quality = beforeQuality;
        item.ItemLv = item.ItemLv - offset;
        this.m_icon.SetData(item);
        // Level 0 shows no label. For example, ItemLv 7 with offset 2 first shows "+5" and later
        // shows "+7".
        if (item.ItemLv == 0)
        {
            m_level.text = string.Empty;
        }
        else
        {
            m_level.text = "+" + item.ItemLv.ToString();
        }

        WaitPrgs.show(false);
        // After 2.3 seconds, the saved quality and the offset are restored, the icon and label are
        // redrawn with the new state, and an equipped ally gets its weapon effect. The wait
        // indicator is hidden at the same time.
        DelayedCall.delayCall(2.3f, () =>
        {
            WaitPrgs.hide();

            item.Quality = saveQuality;
            item.ItemLv = item.ItemLv + offset;
            m_level.text = "+" + item.ItemLv.ToString();
            this.m_icon.SetData(item);

            CAlly ally = item.GetEquipedActor();
            if (ally != null)
            {
                ally.WeaponEffect();
            }

        });
    }
}
