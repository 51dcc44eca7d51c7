using UnityEngine;

/// <summary>
/// A row of the costume shop: the costume, when its sale ends, and whether it is the one selected.
/// </summary>
public class ShopCostumeCard : CostumeCard
{
	public UILabel m_lblName;
	public UILabel m_lblSaleEnd;
	public UISprite m_sprSelected;

	[HideInInspector]
	public CostumeInfo m_info;

	public void SetData(CostumeInfo info)
	{
		m_info = info;
		m_lblName.text = info.Id;
		m_lblSaleEnd.text = info.SaleEnd;
	}

	public void SetSelected(bool isSelected)
	{
		m_sprSelected.gameObject.SetActive(isSelected);
	}
}
