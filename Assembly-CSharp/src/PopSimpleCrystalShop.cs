/*
 * Crystal shop popup: Create adds the prefab to the GUI scene and raises its panel depth above
 * `under` or the GUI root. Awake requests the "Crystal" product list and shows the player's
 * crystal count, then keeps the label current through the CrystalModifier event until OnDestroy
 * unsubscribes.
 */
using UnityEngine;

public class PopSimpleCrystalShop : A2X_UI_Base 
{
	public ShopProductListCrystal m_ShopProductListCrystal;
	public UILabel m_CurCrystal;
	
	public static void Create(GameObject under)
	{
		string resPath = "Prefabs/In_Asset/NGUI/_BaseObj/PopSimpleCrystalShop";
		GameObject go = NGUIScene.AddChild(resPath);
		
		if (under != null)
			UI_Utill.SetPanelDepthUp(under, go, 1);
		else	
			UI_Utill.SetPanelDepthUp(NGUIScene.guiRoot, go, 1);
	}

	void Awake()
	{
		m_ShopProductListCrystal.ReqData("Crystal");//크리스탈 상점 ID
		SetCrystal(PlayerHeros.Crystal);
		PlayerHeros.CrystalModifier += SetCrystal;
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		PlayerHeros.CrystalModifier -= SetCrystal;
	}

	private void SetCrystal(int crystal)
	{
		// The "#,0" format groups thousands with the current culture's separator, e.g. 12345
		// becomes 12,345.
		m_CurCrystal.text = crystal.ToString("#,0");
	}
	
	public void OnBtnClose()
	{
		OnClosePopup();
	}
}
