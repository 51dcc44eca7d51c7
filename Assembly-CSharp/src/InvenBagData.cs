/*
 * Holds inventory bag rows. Preparing the table reorders them by slot count, and Clone copies a
 * row field by field.
 */
using System.Linq;

public class InvenBagInfo : GameInfo
{
    public int RuneValue;        
    public int SlotCount;        
    public int ExtendPrice;    
    public int ExtendSlot;

    public InvenBagInfo Clone()
    {
        return new InvenBagInfo()
        {
            Id = this.Id,
            RuneValue = this.RuneValue,
            SlotCount = this.SlotCount,
            ExtendPrice = this.ExtendPrice,
            ExtendSlot = this.ExtendSlot
        };
    }
}
public class InvenBagData : GameData_EX<InvenBagData, InvenBagInfo>
{
    protected override void PrepareData()
    {
        // Stores in m_InfoList a new list sorted by ascending SlotCount, so counts of 60, 30, 90
        // become 30, 60, 90.
        m_InfoList = InvenBagData.InfoList.OrderBy(item => item.SlotCount).ToList();

        for (int i = 0; i < InvenBagData.InfoList.Count; ++i)
        {
        }
    }
}
