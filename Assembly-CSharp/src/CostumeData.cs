/// <summary>
/// Game data class for CostumeInfo entries, adding nothing to GameData_EX.
/// </summary>
public class CostumeData : GameData_EX<CostumeData, CostumeInfo>
{
}
