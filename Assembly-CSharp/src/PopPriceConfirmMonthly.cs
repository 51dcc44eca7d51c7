using System;

/// <summary>
/// PopPriceConfirmPackage for the monthly card, on its own prefab.
/// </summary>
public class PopPriceConfirmMonthly : PopPriceConfirmPackage
{
	public static new PopPriceConfirmMonthly Pop(A2X_UI_Base under, bool isCanBuy, ShopPropertyInfo sInfo, Action onOk)
	{
		return Pop<PopPriceConfirmMonthly>("Prefabs/In_Asset/NGUI/_BaseObj/PopPriceConfirmMonthly", under, isCanBuy, sInfo, onOk);
	}
}
