/// <summary>
/// An ArmorData row; its Type is the slot it is worn in.
/// </summary>
public class ArmorInfo : EquipItemBase
{
}
