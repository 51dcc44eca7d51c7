using System;
using System.Collections.Generic;
using UnityEngine;
using fastJSON;

/// <summary>
/// The summon screen of one gacha kind ("Ally", "Weapon", "Armor"), opened behind a fade: a row a product of
/// the kind (GachaProductData). A draw plays in the summon room (GachaScene): a marble a result, each opened in
/// turn and shown, then the list of what was got.
/// </summary>
public class PopGacha : A2X_Full_Popup
{
	public UILabel m_lblGachaType;
	public UIButton m_btnClose;
	public UIGrid m_gridProduct;
	public GameObject m_productTemplate;

	List<GachaProductInfo> m_products = new List<GachaProductInfo>();
	// The draw under way: the reply, and what each marble holds (an ally id, or the item).
	JsonData m_drawData;
	List<object> m_results = new List<object>();

	public static void Pop(string gachaType, MonoBehaviour under)
	{
		AddFullUI<PopGacha>("Prefabs/In_Asset/NGUI/Gacha/PopGacha", (pop) =>
		{
			pop.SetData(gachaType);
			UI_Utill.SetPanelDepthUp(under != null ? under.gameObject : NGUIScene.guiRoot, pop.gameObject, 1, true);
		}, true);
	}

	void Awake()
	{
		m_productTemplate.SetActive(false);
		EventDelegate.Add(m_btnClose.onClick, OnClosePopup);
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		GachaScene.DestroyRoom();
	}

	public override void OnClosePopup()
	{
		FadeClose();
	}

	// The kind's products that no event limits, one row each: the name and the price.
	void SetData(string gachaType)
	{
		m_lblGachaType.text = gachaType;
		m_products = GachaProductData.InfoList.FindAll(info => info.GachaId == gachaType && info.EventId.IsNullOrEmpty());
		for (int i = 0; i < m_products.Count; i++)
		{
			GameObject row = NGUITools.AddChild(m_gridProduct.gameObject, m_productTemplate);
			row.name = i.ToString("00");
			row.SetActive(true);
			UI_Utill.GetComponentRecursively<UILabel>(row).text = m_products[i].Name + " : " + m_products[i].Cost + " " + m_products[i].CostType;
		}
		m_gridProduct.Reposition();
	}

	/// <summary>
	/// A product's row: the server draws it and takes its price; the draw then plays in the summon room,
	/// whose start animation ends (GachAniEvent.OnGachaStartEnd) before the first marble opens.
	/// </summary>
	public void OnClickProduct()
	{
		GachaProductInfo info = m_products[int.Parse(UIButton.current.name)];
		ClientNet.webServer.REQ_ShopGacha(info.GachaId, info.Id, (int rcode, JsonData data) =>
		{
			if (rcode != 0)
				return;

			m_drawData = data;
			m_results.Clear();
			if (info.GachaId == "Ally")
			{
				JsonData shown = data.GetArray("show_gachas");
				for (int i = 0; i < shown.Count; i++)
					m_results.Add(((JsonData)shown[i]).GetString("id"));
			}
			else
				PopItemGetList.MakeItemList(data, "list", ref m_results);

			GachaScene.ExistCheckAndAction(() =>
			{
				GachaScene.Show(true);
				GachaScene.Instance.StartGacha(m_results, info.GachaId);
				GachaScene.Instance.OnStartEnd(() => ShowResult(info.GachaId, 0));
			});
		});
	}

	// Opens the marble at index; when its animation ends (GachAniEvent.OnGachaOneEnd) what it holds is shown,
	// and closing that opens the next one, or after the last, shows and applies all that was got.
	void ShowResult(string gachaId, int index)
	{
		GachaScene.Instance.GachaResult(index);
		GachaScene.Instance.OnOneGachaEnd(() =>
		{
			Action next = () =>
			{
				if (index + 1 < m_results.Count)
					ShowResult(gachaId, index + 1);
				else
					EndDraw();
			};
			if (gachaId == "Ally")
				PopCharGachaResult.Pop((string)m_results[index], next, gameObject);
			else
				PopItemGachaResult.Pop((EquipInvenItem)m_results[index], gachaId, next, gameObject);
		});
	}

	void EndDraw()
	{
		GachaScene.Instance.RewindScene();
		PopItemGetList pop = PopItemGetList.pop(LM.Tr("KEY_Recv"), gameObject);
		pop.SetDataAndRecv(m_drawData);
	}
}
