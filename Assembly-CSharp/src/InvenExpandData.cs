/*
 * Holds the expansion steps for the weapon, armor and material inventories. Preparing the table
 * sorts each row's three lists by descending Step. GetNext reads only the first row and finds the
 * step just after the account's current expand_step.
 */
using System.Collections.Generic;
using System.Linq;

public class ExpandInfo
{
    public int Cost;
    public int Add;
    public int Step;
}

public class InvenExpandInfo : GameInfo
{
    public List<ExpandInfo> Weapon = new List<ExpandInfo>();
    public List<ExpandInfo> Armor = new List<ExpandInfo>();
    public List<ExpandInfo> Material = new List<ExpandInfo>();

    public void PrepareData()
    {
        Weapon = Weapon.OrderByDescending(a => a.Step).ToList();
        Armor = Armor.OrderByDescending(a => a.Step).ToList();
        Material = Material.OrderByDescending(a => a.Step).ToList();
    }
}
public class InvenExpandData : GameData<InvenExpandData, InvenExpandInfo>
{
    protected override void PrepareData()
    {
        for(int i=0;i<InfoList.Count;++i)
        {
            InfoList[i].PrepareData();
        }
    }
    
    /// <summary>
    /// type is matched case-insensitively through ToLower, and any value other than the three names
    /// returns null.
    /// </summary>
    public static ExpandInfo GetNext(string type)
    {
        //갯수가 차면 화살표 사라짐
        if (type.ToLower() == "weapon")
        {
            // For an expand_step of 2 this looks for Step 3. A null result means no further step
            // is listed.
            return InfoList[0].Weapon.Find(a => a.Step == PlayerHeros.Account.inven_weapon.expand_step + 1);
        }
        else if (type.ToLower() == "armor")
        {
            return InfoList[0].Armor.Find(a => a.Step == PlayerHeros.Account.inven_armor.expand_step + 1);
        }
        else if (type.ToLower() == "material")
        {
            return InfoList[0].Material.Find(a => a.Step == PlayerHeros.Account.inven_material.expand_step + 1);
        }

        return null;
    }
}
