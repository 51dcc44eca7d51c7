/// <summary>
/// An AccessoryData row.
/// </summary>
public class AccessoryInfo : EquipItemBase
{
}
