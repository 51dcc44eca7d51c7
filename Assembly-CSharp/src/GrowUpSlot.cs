using UnityEngine;

/// <summary>
/// A row of the growth materials (DetailInfo_GrowUp): the material's icon with how many the bag
/// holds, its exp, and the selection mark.
/// </summary>
public class GrowUpSlot : MonoBehaviour
{
	public MaterialIcon m_icon;
	public UILabel m_lblExp;
	public UISprite m_sprSelected;

	public void SetData(MaterialInfo info)
	{
		m_icon.SetData(info, PlayerInventory.GetMaterialCount(info.Id));
		m_lblExp.text = "+" + info.GrowExp;
	}

	public void SetSelected(bool isSelected)
	{
		m_sprSelected.gameObject.SetActive(isSelected);
	}
}
