using UnityEngine;

/// <summary>
/// The bag. Its item list is the inventory list script; this is its frame. The caller sets the
/// depth.
/// </summary>
public class PopInvenItemList : A2X_PopupBase
{
	public UIButton m_btnClose;

	public static PopInvenItemList Pop()
	{
		return AddUI<PopInvenItemList>("Prefabs/In_Asset/NGUI/Inven/PopInvenItemList", true);
	}

	void Awake()
	{
		EventDelegate.Add(m_btnClose.onClick, OnClosePopup);
	}
}
