/*
 * Scales a product's base price by a ratio chosen from the item's quality and truncates the result
 * to an int.
 */
using UnityEngine;
using Dalsanex.Net.Constants;

public class ProductPriceInfo
{
    public string     Type;
    public int        Price;

    public ProductInfo Parent;

    public int GetPrice(ItemQualitys Quality)
    {
        float saleRatio = 0;
        switch (Quality)
        {
		case ItemQualitys.QUALITY_LEGEND:
                saleRatio = GameVarData.SHOP_QUALITY_LEGEND_PRICE;
                break;
        case ItemQualitys.QUALITY_EPIC:
                saleRatio = GameVarData.SHOP_QUALITY_RARE_PRICE;
                break;
        case ItemQualitys.QUALITY_MAGIC:
                saleRatio = GameVarData.SHOP_QUALITY_MAGIC_PRICE;
                break;
            // Any quality not listed above uses the normal-quality ratio.
            default:
                saleRatio = GameVarData.SHOP_QUALITY_NORMAL_PRICE;
                break;
        }

        // The cast truncates toward zero, so a ratio of 0.5 on a price of 15 gives 7, not 8.
        return (int)(saleRatio * this.Price);
    }
}
