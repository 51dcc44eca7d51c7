using System;
using UnityEngine;

/// <summary>
/// Debug text input: OK hands the text to the caller, cancel closes without it.
/// </summary>
public class PopInstantInput : A2X_PopupBase
{
	public UIInput m_input;
	public UIButton m_btnOk;
	public UIButton m_btnCancel;

	Action<string> m_onInput;

	/// <summary>
	/// text is what the input starts with.
	/// </summary>
	public static PopInstantInput Pop(Action<string> onInput, MonoBehaviour under, string text = null)
	{
		PopInstantInput ui = AddUIFromResource<PopInstantInput>("Prefabs/UI_Rsc/PopInstantInput");
		ui.m_onInput = onInput;
		ui.m_input.value = text ?? string.Empty;
		UI_Utill.SetPanelDepthUp(under != null ? under.gameObject : NGUIScene.guiRoot, ui.gameObject, 1);
		return ui;
	}

	void Awake()
	{
		EventDelegate.Add(m_btnOk.onClick, OnClickOk);
		EventDelegate.Add(m_btnCancel.onClick, OnClosePopup);
	}

	public void OnClickOk()
	{
		string text = m_input.value;
		Destroy(gameObject);
		if (m_onInput != null)
			m_onInput(text);
	}
}
