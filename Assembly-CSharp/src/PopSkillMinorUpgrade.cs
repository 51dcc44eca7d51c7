using UnityEngine;
using Dalsanex.Net.Constants;
using fastJSON;
using System;

/// <summary>
/// Runs a popup that spends gold and one material to add mastery to a skill. The skill is either a
/// character skill with an owner (m_skill) or a team skill (m_teamSkill). Each public SetData fills
/// the title, description and icon from the current level, looks up the cost entry for the next
/// level, and passes it to the private SetData. That method builds the material icon, marks
/// shortfalls in red and decides whether the upgrade button is enabled. OnClickUp sends the
/// matching server request. When the result code is 0, it applies the returned account, item and
/// skill data, refreshes other open popups, and then runs SetData again.
/// </summary>
public class PopSkillMinorUpgrade : A2X_PopupBase
{
	public SkillIcon m_SkillIcon;

	public UISprite m_sprFormation;

	public UILabel m_lblTitle;

	public UILabel m_lblDesc;

	public UIGrid m_GridMaterialList;

	public UILabel m_lblPrice;
	public GameObject m_priceRoot;

	public UIButton m_btnUpgrade;

	/// <summary>
	/// Which of these two is non-null decides whether the popup works on a character skill or a
	/// team skill.
	/// </summary>
	CSkill m_skill;
    TeamSkill m_teamSkill;

	CAlly m_owner;

	/// <summary>
	/// Holds the cost entry for the next level. OnClickMaterial reads the required material count
	/// from it.
	/// </summary>
	SkillUpgradeChargeInfo m_upgradeInfo;

	public static void Pop(CAlly owner , CSkill skill , MonoBehaviour goUnder = null)
	{
		PopSkillMinorUpgrade p = A2X_UI_Base.AddUI<PopSkillMinorUpgrade>("Prefabs/NGUI/PartyManager/PopSkillMinorUpgrade" , true);
		p.SetData(owner , skill);

		// Places the popup one depth above the caller's panel, or above the GUI root when no
		// caller is given.
		if (goUnder != null)
			UI_Utill.SetPanelDepthUp(goUnder.gameObject , p.gameObject, 1);
		else 
			UI_Utill.SetPanelDepthUp(NGUIScene.guiRoot , p.gameObject , 1);
	}

    public static void Pop(TeamSkill skill, MonoBehaviour goUnder = null)
    {
        PopSkillMinorUpgrade p = A2X_UI_Base.AddUI<PopSkillMinorUpgrade>("Prefabs/NGUI/PartyManager/PopSkillMinorUpgrade", true);
        p.SetData(skill);

        if (goUnder != null)
            UI_Utill.SetPanelDepthUp(goUnder.gameObject, p.gameObject, 1);
        else
            UI_Utill.SetPanelDepthUp(NGUIScene.guiRoot, p.gameObject, 1);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Sends a named event on teardown so that other UI can react when this popup closes.
        EventManager.dispatchEvent("PopSkillMinorUpgrade OnDestroy", null);
    }

	public void OnClose()
	{
		A2X.Log("TeamSkillCard :: OnClose");
		Destroy(gameObject);
	}

    public void SetData(TeamSkill tSkill)
    {
        // Team skills have no owner of their own, so the player is used. OnClickUp passes this
        // value on as a CHero.
        m_owner = PlayerHeros.Player;
        m_teamSkill = tSkill;

        SkillLevelEffect l_effectInfo = m_teamSkill.GetData().GetLevelEffect(m_teamSkill.Level);
        m_lblTitle.text = l_effectInfo.Name;
		m_lblDesc.text = l_effectInfo.Desc;
        m_SkillIcon.SetSkill(m_teamSkill);

        // The cost is looked up for the next level, so a team skill at level 3 reads entry 4.
        var l_upgradeInfo = TeamSkillUpgradeChargeData.GetData(m_teamSkill.Level + 1);
        SetData(l_upgradeInfo);
    }

	/// <summary>
	/// Rebuilds the popup from the stored skill, choosing the overload that matches the mode that
	/// was set.
	/// </summary>
	public void UpdateData()
	{
		if (m_skill != null && m_owner != null)
		{
			SetData(m_owner , m_skill);
		}
		else if (m_teamSkill != null)
        {
            SetData(m_teamSkill);
        }
	}

	public void SetData(CAlly owner , CSkill skill)
	{
		m_owner = owner;
		m_skill = skill;

		SkillLevelEffect info = m_skill.SkillInfo.GetLevelEffect(m_skill.Level);
		m_lblTitle.text = info.Name;
		m_lblDesc.text = info.Desc;
        m_SkillIcon.SetSkill(skill);

		// Reads the character-skill cost table by the next level, in the same way as the
		// team-skill path.
		SkillUpgradeChargeInfo l_upgradeInfo = SkillUpgradeChargeData.GetData(m_skill.Level + 1);
		SetData(l_upgradeInfo);
	}

	void SetData(SkillUpgradeChargeInfo upgradeInfo)
	{
		// Starts enabled. Each check below can only switch this off, so the button is enabled only
		// if every check passes.
		bool l_IsEnable = true;

		m_upgradeInfo = upgradeInfo;
		// Past the last level there is no cost to show, and nothing to upgrade.
		if (upgradeInfo == null)
		{
			UI_Utill.ButtonEnable(m_btnUpgrade , false , Color.gray);
			return;
		}
		var l_material = upgradeInfo.MasteryCost.Material;
		// The material ID is lowercased before the lookup in the material table.
		var l_minfo = GameData_EX<MaterialData , MaterialInfo>.GetData(l_material.Id.ToLower());

		// Clears the grid first, so each refresh shows exactly the one material icon added next.
		UI_Utill.DestroyAllChild(m_GridMaterialList.gameObject, false);

		var go = MaterialIcon.CreatePrefab(l_minfo);
		go = NGUITools.AddChild(m_GridMaterialList.gameObject, go);
		var icon = go.GetComponent<MaterialIcon>();
		// Clicking the material opens the popup that shows where to get it (see OnClickMaterial).
		UIEventListener.Get(go).onClick += OnClickMaterial;
		icon.SetData(l_minfo, l_material.Count);
		InvenItem inven = PlayerInventory.GetItemByID(l_minfo.Id);
		// A shortfall shows "0/needed" in red, so holding 2 of 5 reads "0/5". Enough stock shows
		// "held/needed", such as "7/5".
		if (inven == null || inven.Count < l_material.Count)
        {
            l_IsEnable = false;
			icon.m_lblCount.color = Color.red;
			icon.m_lblCount.text = "0/" + l_material.Count;
        }
        else
        {
			icon.m_lblCount.text = inven.Count.ToString() + "/" + l_material.Count;
        }

		m_lblPrice.text = upgradeInfo.MasteryCost.Gold.ToString();
		
		// Not enough gold disables the upgrade and turns the price red.
		if (PlayerHeros.Gold < upgradeInfo.MasteryCost.Gold)
        {
            l_IsEnable = false;
			m_lblPrice.color = Color.red;
        }

        // The upgrade is refused when there is no next-level entry or when mastery has already
        // reached that level's TargetMastery.
        if (m_teamSkill != null)
        {
            var l_upgradeData = TeamSkillUpgradeChargeData.GetData(m_teamSkill.Level + 1);
            if (l_upgradeData == null)
            {
                l_IsEnable = false;
            }
            else if (m_teamSkill.Mastery >= l_upgradeData.TargetMastery)
            {
                l_IsEnable = false;
            }
        }
        else if (m_skill != null &&
                 m_owner.IsSkillActive(m_skill))
        {
            // A character skill passes this check only if its owner reports it as active;
            // otherwise the else branch disables it.
            var l_upgradeData = SkillUpgradeChargeData.GetData(m_skill.Level + 1);
            if (l_upgradeData == null)
            {
                l_IsEnable = false;
            }
            else if (m_skill.Mastery >= l_upgradeData.TargetMastery)
            {
                l_IsEnable = false;
            }
        }
        else
        {
            l_IsEnable = false;
        }

        // The button's look follows the combined result: gray when disabled, white when enabled.
        if (!l_IsEnable)
        {
			UI_Utill.ButtonEnable(m_btnUpgrade , false , Color.gray);
        }
        else
        {
			UI_Utill.ButtonEnable(m_btnUpgrade , true , Color.white);
        }
	}

	/// <summary>
	/// Sends the team-skill request when m_teamSkill is set, and otherwise the character-skill
	/// request with the owner, activation type and skill index.
	/// </summary>
	public void OnClickUp()
	{
        if (m_teamSkill != null)
        {
            ClientNet.webServer.REQ_SkillupgradeMasteryTeam(m_teamSkill.Id , (rcode, data) =>
                {
                    // A nonzero result code ends the callback, leaving every local state and
                    // display unchanged.
                    if (rcode != 0)
                        return;

                    JsonData l_data;
                    if ((l_data = data.GetObject("account")) != null)
                        PlayerHeros.Account.SetData(l_data, true);


					UI_Utill.MakeDeleteItemList(data , true);
                    // Applies the returned character data to the owner. For team skills this is
                    // the player set in SetData.
                    PlayerHeros.HeroSkillSetting(m_owner as CHero, data.GetObject("character"));
                   
                    if (PopMyInfoTeamSetting.m_Instance != null)
                    {
                        PopMyInfoTeamSetting.m_Instance.m_SkillList.SetData();
                    }

                    var l_teamSkillInfo = UI_Utill.GetA2XComponent<PopTeamSkillInfo>();
                    if (l_teamSkillInfo != null)
                    {
                        l_teamSkillInfo.UpdateData();
                    }

                    // Runs after the data update, so the popup shows the new mastery and the next
                    // cost.
                    SetData(m_teamSkill);

                    AnalyticsTJ.TrackEvent("GoldUse", "TeamSkillSmelt", null, m_upgradeInfo.MasteryCost.Gold);
                    popSmallNotice.Pop(this, LM.Tr("KEY_BeSkilled") + " +1", 2f, false, false);
                });
        }
        else
        {
            ClientNet.webServer.REQ_SkillUpgradeMastery(m_owner, m_skill.SkillInfo.ActivationType, m_skill.Index.ToString(), (rcode, data) =>
                {
                    if (rcode != 0)
                        return;

                    JsonData l_data;
                    if ((l_data = data.GetObject("account")) != null)
                        PlayerHeros.Account.SetData(l_data, true);

                    UI_Utill.MakeDeleteItemList(data , true);

                    // Heroes take the "character" object from the response, and other allies take
                    // the "ally" object.
                    if (m_owner is CHero)
                        PlayerHeros.HeroSkillSetting(m_owner as CHero, data.GetObject("character"));
                    else
                        PlayerHeros.AllySkillSetting(m_owner, data.GetObject("ally"));
                
                    if (PopMyDetailInfo.m_Instance != null)
                    {
                        PopMyDetailInfo.m_Instance.m_SkillInfo.UpdateData();
                    }

                    // Rebuilds from the updated skill, so the price and button state reflect the
                    // new level.
                    SetData(m_owner, m_skill);

                    AnalyticsTJ.TrackEvent("GoldUse", "SkillSmelt", null, m_upgradeInfo.MasteryCost.Gold);
                    popSmallNotice.Pop(this, LM.Tr("KEY_BeSkilled") + " +1", 2f, false, false);
                });
        }
	}

    public void OnClickMaterial(GameObject kBtn)
    {
        MaterialIcon l_icon = kBtn.GetComponent<MaterialIcon>();
        // Opens the material source popup under this one, then sets its count label using the same
        // shortfall rule as SetData.
        PopGetSkillMaterialItem l_pop = PopGetSkillMaterialItem.Pop(l_icon.m_info, gameObject);
        
        var l_material = m_upgradeInfo.MasteryCost.Material;
        var l_minfo = l_icon.m_info;
        InvenItem inven = PlayerInventory.GetItemByID(l_minfo.Id);
        if (inven == null || inven.Count < l_material.Count)
        {
            l_pop.m_materialIcon.m_lblCount.color = Color.red;
            l_pop.m_materialIcon.m_lblCount.text = "0/" + l_material.Count;
        }
        else
        {
			l_pop.m_materialIcon.m_lblCount.text = inven.Count.ToString() + "/" + l_material.Count;
        }
    }
}
