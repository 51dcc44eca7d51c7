/*
 * Pop loads the popup prefab, has SetData fill it from the ally's AllyCharacterData entry and sets
 * its panel depth above under, or NGUIScene.guiRoot if null; OK goes to the base OnClosePopup, and
 * OnDestroy calls the callback after the base cleanup.
 */
using System;
using UnityEngine;

/// <summary>
/// The ally a summon gave: name and grade. onEnd runs when it closes.
/// </summary>
public class PopCharGachaResult : A2X_PopupBase
{
	public UILabel m_lblName;
	public UILabel m_lblGrade;
	public UIButton m_btnOk;

	Action m_onEnd;

	public static PopCharGachaResult Pop(string charId, Action onEnd, GameObject under)
	{
		PopCharGachaResult ui = AddUI<PopCharGachaResult>("Prefabs/In_Asset/NGUI/Gacha/PopCharGachaResult");
		ui.SetData(charId, onEnd);
		UI_Utill.SetPanelDepthUp(under != null ? under : NGUIScene.guiRoot, ui.gameObject, 1, true);
		return ui;
	}

	void Awake()
	{
		EventDelegate.Add(m_btnOk.onClick, OnClosePopup);
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		if (m_onEnd != null)
			m_onEnd();
	}

	void SetData(string charId, Action onEnd)
	{
		m_onEnd = onEnd;
		AllyCharacterInfo info = GameData_EX<AllyCharacterData, AllyCharacterInfo>.GetData(charId);
		// An unknown id is logged and shown raw with an empty grade, so the popup still opens.
		if (info == null)
		{
			A2X.LogError("PopCharGachaResult no ally : " + charId);
			m_lblName.text = charId;
			m_lblGrade.text = string.Empty;
			return;
		}
		m_lblName.text = info.Name;
		m_lblGrade.text = info.Grade.ToString();
	}
}
