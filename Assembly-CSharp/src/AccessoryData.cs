/// <summary>
/// Game data class for AccessoryInfo entries, adding nothing to GameData_EX.
/// </summary>
public class AccessoryData : GameData_EX<AccessoryData, AccessoryInfo>
{
}
