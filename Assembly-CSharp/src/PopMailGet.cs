using System.Collections.Generic;
using UnityEngine;
using fastJSON;

/// <summary>
/// What one received mail gave: its first reward and how many there are.
/// </summary>
public class PopMailGet : A2X_PopupBase
{
	public UILabel m_lblName;
	public UILabel m_lblCount;
	public UIButton m_btnOk;

	// data is the receive reply, which SetDataAndRecv then shows.
	public static PopMailGet Pop(JsonData data, GameObject under)
	{
		PopMailGet ui = AddUI<PopMailGet>("Prefabs/In_Asset/NGUI/Lobby/PopMailGet");
		UI_Utill.SetPanelDepthUp(under, ui.gameObject, 1, true);
		return ui;
	}

	void Awake()
	{
		EventDelegate.Add(m_btnOk.onClick, OnClosePopup);
	}

	/// <summary>
	/// Shows the rewards of the mail receive reply data and returns their number. A single reward is
	/// received here; several are left to the item list that the caller opens for them.
	/// </summary>
	public int SetDataAndRecv(JsonData data)
	{
		List<object> itemList = new List<object>();
		PopItemGetList.MakeItemList(data, "items", ref itemList);
		PopItemGetList.MaterialCountSubFromInven(itemList);

		List<object> rows = new List<object>();
		PopItemGetList.MakeGoodsList(data.GetObject("account"), rows);
		rows.AddRange(itemList);

		if (rows.Count <= 1)
		{
			PopItemGetList.SetDataAndRecv(data, itemList, new List<object>());
		}
		else
		{
			// The item list makes its own allies from the reply.
			for (int i = 0; i < itemList.Count; ++i)
			{
				if (itemList[i] is CAlly)
					Destroy((itemList[i] as CAlly).gameObject);
			}
		}

		m_lblName.text = rows.Count > 0 ? PopItemGetList.GetRowText(rows[0]) : string.Empty;
		m_lblCount.text = rows.Count.ToString();
		return rows.Count;
	}
}
