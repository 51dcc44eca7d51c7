using System.Collections.Generic;
using System.Text;
using fastJSON;

/// <summary>
/// The reward for helping in a battle: the helper gacha's items {list} and account. They are received
/// as the popup opens; the battle scene waits until it is closed.
/// </summary>
public class PopHelpResult : A2X_PopupBase
{
	public UILabel m_lblReward;
	public UIButton m_btnOk;

	public static PopHelpResult Pop(JsonData data)
	{
		PopHelpResult ui = AddUI<PopHelpResult>("Prefabs/In_Asset/NGUI/Battle/PopHelpResult");
		ui.SetData(data);
		UI_Utill.SetPanelDepthUp(NGUIScene.guiRoot, ui.gameObject, 1, true);
		return ui;
	}

	void Awake()
	{
		EventDelegate.Add(m_btnOk.onClick, OnClosePopup);
	}

	void SetData(JsonData data)
	{
		List<object> itemList = new List<object>();
		PopItemGetList.MakeItemList(data, "list", ref itemList);
		PopItemGetList.MaterialCountSubFromInven(itemList);

		List<object> rows = new List<object>();
		PopItemGetList.SetDataAndRecv(data, itemList, rows);

		StringBuilder text = new StringBuilder();
		for (int i = 0; i < rows.Count; ++i)
		{
			if (i > 0)
				text.Append('\n');
			text.Append(PopItemGetList.GetRowText(rows[i]));
		}
		m_lblReward.text = text.ToString();
	}
}
