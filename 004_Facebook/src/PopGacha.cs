using UnityEngine;

/// <summary>
/// The summon screen of one gacha kind ("Ally", "Weapon", "Armor"), opened behind a fade.
/// </summary>
public class PopGacha : A2X_Full_Popup
{
	public UILabel m_lblGachaType;
	public UIButton m_btnClose;

	public static void Pop(string gachaType, MonoBehaviour under)
	{
		AddFullUI<PopGacha>("Prefabs/In_Asset/NGUI/Gacha/PopGacha", (pop) =>
		{
			pop.m_lblGachaType.text = gachaType;
			UI_Utill.SetPanelDepthUp(under != null ? under.gameObject : NGUIScene.guiRoot, pop.gameObject, 1, true);
		}, true);
	}

	void Awake()
	{
		EventDelegate.Add(m_btnClose.onClick, OnClosePopup);
	}

	public override void OnClosePopup()
	{
		FadeClose();
	}
}
