/// <summary>
/// A row of the item, friend or elite shop as the server lists it: a ProductData id, the row's index in the
/// stock, the quality it is sold at (an ItemQualitys name, or empty) and how many are left. Field names are the
/// JSON keys.
/// </summary>
public class ShopItemInfo
{
	public string product_id;
	public int product_idx;
	public string quality;
	public int quantity;
}
