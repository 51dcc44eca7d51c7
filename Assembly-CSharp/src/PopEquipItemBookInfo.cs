/*
 * Shows an equipment item's reference card: title, description, category and stat labels, chosen
 * by the item's runtime type. Pop returns the filled popup.
 */
using UnityEngine;


public class PopEquipItemBookInfo : A2X_PopupBase
{
    public static PopEquipItemBookInfo Pop( EquipItemBase itm, MonoBehaviour under )
    {
        PopEquipItemBookInfo pop = AddUI<PopEquipItemBookInfo>("Prefabs/In_Asset/NGUI/PartyManager/PopEquipItemBookInfo");
        pop.SetData(itm);
        // The depth is raised only when a parent popup is given, so the card draws above it.
        if (under)
        {
            UI_Utill.SetPanelDepthUp(under.gameObject, pop.gameObject, 1);
        }
        return pop;
	}
	
	void Start()
	{
	}
	
	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

    public void SetData(EquipItemBase itmInfo)
	{
        m_icon.SetData(itmInfo, "Normal");

        m_lblTitle.text = itmInfo.Name;

        // The job suffix is appended only when the item has a job and the job translates to
        // non-empty text.
        if(!string.IsNullOrEmpty(itmInfo.JobId))
        {
            string jobText = UI_Utill.translateJob(itmInfo.JobId);
            if(!string.IsNullOrEmpty(jobText))
                m_lblTitle.text += "(" + UI_Utill.translateJob(itmInfo.JobId) + LM.Tr("KEY_OnlyForOne") + ")";
        }

        m_lblDesc.text = itmInfo.Desc;

        // The category label is set only for weapon, armor and accessory types. Any other type
        // leaves the label unchanged.
        if (itmInfo is WeaponInfo)
        {
            m_lblItemCategory.text = LM.Tr("KEY_WeaponDesc");
        }
        else if (itmInfo is ArmorInfo)
        {
            m_lblItemCategory.text = LM.Tr("KEY_ArmorDesc");
        }
        else if (itmInfo is AccessoryInfo)
        {
            m_lblItemCategory.text = LM.Tr("KEY_AccessoryDesc");
        }

        // Weapons show offence power. Every other item type shows the armor stat text.
        if (itmInfo is WeaponInfo)
            m_lblMainStat.text = LM.Tr("KEY_OffencePower");
        else
            m_lblMainStat.text = LM.Tr("KEY_EquipArmorDesc");
        m_lblSubStat.text = LM.Tr("KEY_SubStatDesc");
    }

    public EquipIcon m_icon;

    public UILabel m_lblTitle;
    public UILabel m_lblDesc;

    public UILabel m_lblMainStat;
    public UILabel m_lblSubStat;
    public UILabel m_lblItemCategory;
    
}
