/// <summary>
/// Binds each row to a gold card using the ShopPropertyInfo entry at that index.
/// </summary>
public class ShopProductListGold : ShopProductList
{
    public override void OnUpdateItem(int index, UnityEngine.GameObject go)
    {
        if (m_List.Count == 0)
            return;

        ShopProductCardGold card = go.GetComponent<ShopProductCardGold>();
        ShopPropertyInfo sInfo = (ShopPropertyInfo)m_List[index];
        card.SetData(sInfo);
    }
}
