/// <summary>
/// Game data class for AchievementInfo entries, adding nothing to GameData_EX.
/// </summary>
public class AchievementData : GameData_EX<AchievementData, AchievementInfo>
{
}
