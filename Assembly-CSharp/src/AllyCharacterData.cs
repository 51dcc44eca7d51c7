/// <summary>
/// Game data class for AllyCharacterInfo entries; PopCharGachaResult looks allies up through it.
/// </summary>
public class AllyCharacterData : GameData_EX<AllyCharacterData, AllyCharacterInfo>
{
}
