using UnityEngine;

/// <summary>
/// The recommended packages: the Package shop's products that have a RecommendProbability, in their list
/// (named m_ShopProductListCrystal, it holds the recommend list).
/// </summary>
public class PopRecommendShop : A2X_PopupBase
{
	public ShopProductList m_ShopProductListCrystal;
	public UIButton m_btnClose;

	public static PopRecommendShop Pop(MonoBehaviour under)
	{
		PopRecommendShop ui = AddUI<PopRecommendShop>("Prefabs/In_Asset/NGUI/Shop/PopRecommendShop", true);
		UI_Utill.SetPanelDepthUp(under != null ? under.gameObject : NGUIScene.guiRoot, ui.gameObject, 1, true);
		return ui;
	}

	void Awake()
	{
		EventDelegate.Add(m_btnClose.onClick, OnClosePopup);
	}

	void Start()
	{
		m_ShopProductListCrystal.ReqData("Package");
	}
}
