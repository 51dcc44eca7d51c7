using System.Collections.Generic;

/// <summary>
/// A CashProductData row: a product paid through the store (packages, crystals, the monthly card). GStoreCode
/// is its store SKU; RecommendProbability above 0 puts it among the recommended offers.
/// </summary>
public class CashProductInfo : GameInfo
{
	public string Name;
	public string Desc;
	public string Icon;
	public string Type;
	public string LimitedSale;
	public string GStoreCode;
	public int OrderId;
	public int RecommendProbability;
	public List<ProductPriceInfo> Prices = new List<ProductPriceInfo>();
}
