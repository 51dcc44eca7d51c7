/// <summary>
/// Game data class for ArmorInfo entries, adding nothing to GameData_EX.
/// </summary>
public class ArmorData : GameData_EX<ArmorData, ArmorInfo>
{
}
