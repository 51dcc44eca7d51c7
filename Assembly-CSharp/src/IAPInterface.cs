using System;

/// <summary>
/// A billing back end: Init once, then RequestPayment per purchase, which reports how the payment ended.
/// </summary>
public interface IAPInterface
{
	void Init();
	void RequestPayment(CashProductInfo pInfo, Action<PurchaseResult> onResult);
}
