/*
 * Pop loads the popup prefab, keeps the callback, fills the labels from actor.Status and sets the
 * panel depth above under, or above NGUIScene.guiRoot when under is null. Awake wires OK to the
 * base OnClosePopup, and OnDestroy runs the base cleanup first, then the callback if one was
 * given.
 */
using System;
using UnityEngine;

/// <summary>
/// The ally an evolution made: name, grade and level. onEnd runs when it closes.
/// </summary>
public class PopCharEvolveResult : A2X_PopupBase
{
	public UILabel m_lblName;
	public UILabel m_lblGrade;
	public UILabel m_lblLevel;
	public UIButton m_btnOk;

	Action m_onEnd;

	public static PopCharEvolveResult Pop(CAlly actor, Action onEnd, MonoBehaviour under)
	{
		PopCharEvolveResult ui = AddUI<PopCharEvolveResult>("Prefabs/In_Asset/NGUI/PartyManager/PopCharEvolveResult");
		ui.m_onEnd = onEnd;
		ui.m_lblName.text = actor.Status.NAME;
		ui.m_lblGrade.text = actor.Status.GRADE.ToString();
		ui.m_lblLevel.text = actor.Status.LV.ToString();
		UI_Utill.SetPanelDepthUp(under != null ? under.gameObject : NGUIScene.guiRoot, ui.gameObject, 1, true);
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
}
