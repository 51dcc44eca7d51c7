/*
 * Shows the result of a skill or team-skill reinforcement and calls a callback when the popup is
 * destroyed. The two Pop overloads differ only in skill type. Both raise the new panel above
 * goUnder, or above the GUI root when none is given. The goods display is hidden while the popup
 * exists.
 */
using System;
using UnityEngine;

public class PopSkillReinforceResult : TELSAVAN_PopupBase
{
	public static PopSkillReinforceResult m_Instance = null;
	public SkillIcon m_icon;
	public UILabel m_level;

	private System.Action m_onEnd;
	
	public static PopSkillReinforceResult Pop(CSkill skill, System.Action onEnd, GameObject goUnder = null)
	{
		PopSkillReinforceResult pop = TELSAVAN_UI_Base.AddUI<PopSkillReinforceResult>("Prefabs/In_Asset/NGUI/Gacha/PopSkillReinforceResult");
		m_Instance = pop;

		m_Instance.SetData(skill, onEnd);
		if (goUnder != null)
		{
			UI_Utill.SetPanelDepthUp(goUnder, pop.gameObject, 1);
		}
		else
		{
			// Without goUnder, the panel is raised one step above the GUI root.
			UI_Utill.SetPanelDepthUp(NGUIScene.guiRoot, pop.gameObject, 1);
		}
		return m_Instance;
	}

	public static PopSkillReinforceResult Pop(TeamSkill skill, System.Action onEnd, GameObject goUnder = null)
	{
		PopSkillReinforceResult pop = TELSAVAN_UI_Base.AddUI<PopSkillReinforceResult>("Prefabs/In_Asset/NGUI/Gacha/PopSkillReinforceResult");
		m_Instance = pop;

		m_Instance.SetData(skill, onEnd);
		if (goUnder != null)
		{
			UI_Utill.SetPanelDepthUp(goUnder, pop.gameObject, 1);
		}
		else
		{
			UI_Utill.SetPanelDepthUp(NGUIScene.guiRoot, pop.gameObject, 1);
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
		base.OnDestroy ();
		
		if (UserGoodsInfo.instance != null)
		{
			UserGoodsInfo.instance.gameObject.SetActive(true);
		}
		
		if (m_onEnd != null)
		{
			m_onEnd();
		}
	}

	public void SetData(CSkill skill, System.Action onEnd)
	{
		m_onEnd = onEnd;

		m_icon.SetSkill(skill);
		// The icon is given level 0, and the reached level is written only to the separate label.
		m_icon.SetLevel(0);
		SetLevel(skill.Level);
	}

	public void SetData(TeamSkill skill, System.Action onEnd)
	{
		m_onEnd = onEnd;
		
		m_icon.SetSkill(skill);
		m_icon.SetLevel(0);
		SetLevel(skill.Level);
	}

	private void SetLevel(int level)
	{
		string txtLevel = string.Empty;
		
		if(level > 0)
		{
			// The level picks a character counted up from code point 8544. For example, level 3
			// gives 8546. A level of 0 or below leaves the label empty.
			txtLevel = ((char)(8544 + (level - 1))).ToString();
		}
		m_level.text = txtLevel;
	}
}
