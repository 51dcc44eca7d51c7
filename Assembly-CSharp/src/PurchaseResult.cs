/// <summary>
/// How a store payment ended. Success is another name for PurchaseOK.
/// </summary>
public enum PurchaseResult
{
	PurchaseOK,
	PurchaseFail,
	Success = PurchaseOK,
}
