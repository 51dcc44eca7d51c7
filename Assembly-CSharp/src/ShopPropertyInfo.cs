/// <summary>
/// A row of the Package, Crystal or Gold shop as the server lists it: a CashProductData id (a ProductData id in
/// the Gold shop). Field names are the JSON keys.
/// </summary>
public class ShopPropertyInfo
{
	public string product_id;
}
