/*
 * Renewal cost per step: Get returns the row for the step, or the last row in the list when that
 * step has no row.
 */
using fastJSON;


public class ShopRenewPayInfo
{
    public int Step;
    public int Cost;
}

public class ShopRenewPayData : GameData<ShopRenewPayData, ShopRenewPayInfo>
{
    override protected void PrepareData() { }

    static public ShopRenewPayInfo Get(int step)
    {
        ShopRenewPayInfo info = InfoList.Find(i => i.Step == step);

        if (info == null)
            info = InfoList[InfoList.Count - 1];

        return info;
    }
}
