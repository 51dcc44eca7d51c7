/*
 * Shop product definitions: each product carries item bundles, quality odds and price options.
 * When the table loads, ProductData runs each product's PrepareData. That turns backslash-n pairs
 * in the text fields into line breaks and links every price back to its product. Price lookups
 * then search Prices by type.
 */
using UnityEngine;
using System.Collections.Generic;

public class QualityProbabilityInfo
{
    public string Quality;
    public int Probability;
}

public class ProductItemInfo
{
    public string Type;
    public string SubType;
    public string Id;
    public string Quality;
    public int Amount;
}

public class ProductInfo : GameInfo
{
    public string Name;
    public int Order;
    public string Desc;
    public string Desc2;
    public string Type;
    public string LimitedSale;
    public int LimitedValue;
    public int Quantity;
    public string Status;
    public string PRDate;
    public string StartDate;
    public string EndDate;
    public bool IsDisplay;
    public int DisplayProbability;
    public string RegDate;

    public string Icon;
    public int LevelMin;

    public List<ProductItemInfo> Items = new List<ProductItemInfo>();
    public List<QualityProbabilityInfo> QualityProbabilitys = new List<QualityProbabilityInfo>();
    public List<ProductPriceInfo> Prices = new List<ProductPriceInfo>();

    public void PrepareData() 
    {
        Name = Name.Replace("\\n", "\n");
        Desc = Desc.Replace("\\n", "\n");
        Desc2 = Desc2.Replace("\\n", "\n");

        for (int i=0; i<Prices.Count; ++i)
        {
            // Sets each price's Parent so a ProductPriceInfo can reach its owning product.
            Prices[i].Parent = this;
        }
    }

    public ProductPriceInfo GetPriceInfo(string type)
    {
        // The first price with a matching Type wins; a miss logs an error and returns null.
        var pInfo = this.Prices.Find(a => a.Type == type);
        if (pInfo == null)
        {
            A2X.LogError("pInfo == null  " + type);
            return null;
        }

        return pInfo;
    }

    /// <summary>
    /// Static variant that returns 9999999 instead of null when the type is missing, so callers
    /// always get a number; otherwise pricing by quality is left to ProductPriceInfo.GetPrice.
    /// </summary>
    public static int GetPrice(ProductInfo Info, string type, Dalsanex.Net.Constants.ItemQualitys Quality)
    {
        var pInfo = Info.Prices.Find(a => a.Type == type);
        if (pInfo == null)
        {
            A2X.LogError("pInfo == null  " + type);
            return 9999999;
        }

        return pInfo.GetPrice(Quality);
    }

}
public class ProductData : GameData_EX<ProductData, ProductInfo>
{
    protected override void PrepareData()
    {
        for (int i = 0; i < InfoList.Count; ++i)
        {
            InfoList[i].PrepareData();
        }

    }
}
