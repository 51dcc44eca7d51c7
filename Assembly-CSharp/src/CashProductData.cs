/// <summary>
/// Game data class for CashProductInfo entries, adding nothing to GameData_EX.
/// </summary>
public class CashProductData : GameData_EX<CashProductData, CashProductInfo>
{
}
