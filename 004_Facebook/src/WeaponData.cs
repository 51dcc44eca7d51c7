public class WeaponData : GameData_EX<WeaponData, WeaponInfo>
{
}
