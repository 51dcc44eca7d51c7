/// <summary>
/// Game data class for TradeInfo entries, built on GameData rather than GameData_EX like the
/// others.
/// </summary>
public class TradeData : GameData<TradeData, TradeInfo>
{
}
