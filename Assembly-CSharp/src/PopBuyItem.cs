/*
 * Shows a material icon together with the translated "needed count" label for that material.
 */
using UnityEngine;


public class PopBuyItem : A2X_PopupBase
{
	public static void Pop(MaterialInfo mInfo, int nC)
	{
		PopBuyItem pop = AddUI<PopBuyItem>( "Prefabs/In_Asset/NGUI/_BaseObj/PopBuyItem" );
		pop.SetData(mInfo, nC);
	}

	void Start()
	{
	}
	
	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	public		MaterialIcon	m_materialIcon;
	public		UILabel			m_lblCount;
	public		UILabel			m_lblPrice;

	public void SetData(MaterialInfo info, int nC)
	{
		m_materialIcon.SetData(info, 1);
		// nC is shown as the required amount, while the icon itself always gets a count of 1.
		m_lblCount.text = LocalizeManager.Translate("KEY_NeedCount") + " : " + nC.ToString();
	}

	public void OnClickBuy()
	{
		A2X.Log( "PopBuyItem : OnClickBuy" );
	}
	
	
	
}
