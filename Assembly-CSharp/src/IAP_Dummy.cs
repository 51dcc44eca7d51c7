/*
 * Stands in for a real store: a single lazily created component kept across scene loads, whose
 * payment request and error check both report PurchaseFail at once and log an error.
 */
using UnityEngine;
using System;
using fastJSON;

public class IAP_Dummy : MonoBehaviour ,IAPInterface
{
    static IAPInterface _instance = null;
    public static IAPInterface InitInstance()
    {
        if(_instance == null)
        {
            var go = new GameObject("IAP_Dummy");
            DontDestroyOnLoad(go);
            _instance = go.AddComponent<IAP_Dummy>();
        }
        return _instance;
    }
    public void Init()
    {
    }
    public void RequestPayment(CashProductInfo pInfo, System.Action<PurchaseResult> onResult)
    {
        // Calls onResult synchronously before logging, so onResult must not be null.
        onResult(PurchaseResult.PurchaseFail);
        A2X.LogError("IAP_Dummy RequestPayment");
    }

    public void CheckPurchaseError(Action<PurchaseResult> onResult)
    {
        onResult(PurchaseResult.PurchaseFail);
        A2X.LogError("IAP_Dummy CheckPurchaseError");
    }
}
