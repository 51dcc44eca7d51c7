using System.Text;
using UnityEngine;

/// <summary>
/// Debug view of the UI root's hierarchy as it was when opened: one object a line, indented by depth.
/// </summary>
public class PopHierarchy : A2X_PopupBase
{
	public UILabel m_lblHierarchy;
	public UIButton m_btnClose;

	public static PopHierarchy Pop()
	{
		PopHierarchy ui = AddUIFromResource<PopHierarchy>("Prefabs/UI_Rsc/PopHierarchy");
		UI_Utill.SetPanelDepthUp(NGUIScene.guiRoot, ui.gameObject, 1);

		StringBuilder text = new StringBuilder();
		AppendTree(NGUIScene.guiRoot.transform, 0, text);
		ui.m_lblHierarchy.text = text.ToString();
		return ui;
	}

	void Awake()
	{
		EventDelegate.Add(m_btnClose.onClick, OnClosePopup);
	}

	// An inactive object is marked "(off)".
	static void AppendTree(Transform t, int depth, StringBuilder text)
	{
		text.Append(' ', depth * 2).Append(t.name);
		if (!t.gameObject.activeSelf)
			text.Append(" (off)");
		text.Append('\n');
		foreach (Transform child in t)
			AppendTree(child, depth + 1, text);
	}
}
