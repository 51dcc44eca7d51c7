/// <summary>
/// A WeaponData row.
/// </summary>
public class WeaponInfo : EquipItemBase
{
}
