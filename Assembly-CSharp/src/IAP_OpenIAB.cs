/*
 * Runs in-app purchases through OpenIAB on the Google store and settles them with the game server.
 * Init subscribes to billing events, maps each cash product Id to its store code and starts
 * OpenIAB. The billing-supported event marks the class ready and queries inventory, which sends
 * any owned purchases to the server. RequestPayment fetches a payment code from the server and
 * starts the store purchase; a successful purchase goes to A2XServerProcess, which bills it on the
 * server, consumes it and grants the rewards. The pending product, the payload and the result
 * callback are shared fields, set by RequestPayment and read by the event handlers.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using fastJSON;
using TapjoyUnity;

public class IAP_OpenIAB : MonoBehaviour, IAPInterface
{
    private static IAPInterface _instance = null;
    /// <summary>
    /// Static, and set only once billing is reported as supported; RequestPayment refuses to run
    /// before that.
    /// </summary>
    static bool _isInited = false;
    /// <summary>
    /// Product of the current purchase; when it is null, as for purchases replayed from inventory,
    /// A2XServerProcess looks it up by SKU.
    /// </summary>
    CashProductInfo cInfo;
    /// <summary>
    /// Payment code from the server; if it is still empty when a purchase arrives, the purchase's
    /// own developer payload is used.
    /// </summary>
    string devPayload = string.Empty;
    public static IAPInterface InitInstance()
    {
        if (_instance == null)
        {
            var go = new GameObject("IAP_OpenIAB");
            DontDestroyOnLoad(go);
            _instance = go.AddComponent<IAP_OpenIAB>();
        }
        return _instance;
    }

    public void Init()
    {
        OpenIABEventManager.billingSupportedEvent += OnBillingSupportedEvent;
        OpenIABEventManager.billingNotSupportedEvent += OnBillingNotSupportedEvent;
        OpenIABEventManager.queryInventorySucceededEvent += OnQueryInventorySucceededEvent;
        OpenIABEventManager.queryInventoryFailedEvent += OnQueryInventoryFailedEvent;
        OpenIABEventManager.purchaseSucceededEvent += OnPurchaseSucceededEvent;
        OpenIABEventManager.purchaseFailedEvent += OnPurchaseFailedEvent;
        OpenIABEventManager.consumePurchaseSucceededEvent += OnConsumeSucceededEvent;
        OpenIABEventManager.consumePurchaseFailedEvent += OnConsumeFailedEvent;
        OnePF.Options options = new OnePF.Options();

        var list = GameData<CashProductData, CashProductInfo>.InfoList;
        foreach (var info in list)
        {
            // Maps each product Id to its store code, so purchaseProduct can be called with the
            // game's Id.
            OnePF.OpenIAB.mapSku(info.Id, OnePF.OpenIAB_Android.STORE_GOOGLE, info.GStoreCode);
        }

        options.availableStoreNames = new string[] { OnePF.OpenIAB_Android.STORE_GOOGLE };
        options.storeSearchStrategy = OnePF.SearchStrategy.INSTALLER_THEN_BEST_FIT;
        // Inventory is not checked at init; it is queried once billing is reported as supported.
        // Store-side verification is skipped, and the signature is sent to the server with
        // REQ_Billing instead.
        options.checkInventory = false;
        options.verifyMode = OnePF.OptionsVerifyMode.VERIFY_SKIP;
        OnePF.OpenIAB.init(options);
    }

    void OnPurchaseFailedEvent(int rcode, string error)
    {
        // Hides the waiting overlay and reports the failure to the pending callback.
        A2X.LogWarning(error);
        WaitPrgs.hide();
        if (m_onResult != null)
            m_onResult(PurchaseResult.PurchaseFail);
    }

    void OnPurchaseSucceededEvent(OnePF.Purchase p)
    {
        A2X.Log("결제 성공 : " + p.Serialize());
        A2XServerProcess(p);
    }
    void OnConsumeSucceededEvent(OnePF.Purchase p)
    {
        A2X.Log("소비 성공 : " + p.Serialize());
    }
    void OnQueryInventorySucceededEvent(OnePF.Inventory inven)
    {
        // Each owned purchase goes through the same server path as a new one, so purchases left
        // unconsumed are settled when billing next initialises.
        List<OnePF.Purchase> iventories = inven.GetAllPurchases();
        foreach (var info in iventories)
        {
            A2XServerProcess(info);
        }
    }

    void OnBillingSupportedEvent()
    {
        // Both handlers are removed, so this runs once per subscription.
        OpenIABEventManager.billingSupportedEvent -= OnBillingSupportedEvent;
        OpenIABEventManager.billingNotSupportedEvent -= OnBillingNotSupportedEvent;
        _isInited = true;
        Debug.Log("IAP Init Success! - Query Inventory");
        OnePF.OpenIAB.queryInventory();
    }

    void OnConsumeFailedEvent(string error)
    {
        A2X.LogWarning(error);
    }

    void OnQueryInventoryFailedEvent(string error)
    {
        A2X.LogWarning(error);
    }

    void OnBillingNotSupportedEvent(string error)
    {
        OpenIABEventManager.billingSupportedEvent -= OnBillingSupportedEvent;
        OpenIABEventManager.billingNotSupportedEvent -= OnBillingNotSupportedEvent;
        A2X.LogWarning(error);
    }



    /// <summary>
    /// Static and single: a new RequestPayment replaces any callback that is still pending.
    /// </summary>
    static Action<PurchaseResult> m_onResult;
    public void RequestPayment(CashProductInfo pInfo, System.Action<PurchaseResult> onResult = null)
    {
        if (!_isInited)
        {
            A2X.LogError("Error RequestPayment : IAP_OpenIAB not yet inited");
            if (onResult != null)
                onResult(PurchaseResult.PurchaseFail);
            return;
        }
        // The opaque overlay blocks input until a store or server result hides it.
        WaitPrgs.show(isOpaque: true);

        ClientNet.webServer.REQ_BillingPayload((rcode, json) =>
        {
            if (rcode == 0)
            {
                // Pending state is set only after the server issues a payload, just before the
                // store purchase starts.
                cInfo = pInfo;
                m_onResult = onResult;
                devPayload = json.GetString("payment_code");

                OnePF.OpenIAB.purchaseProduct(pInfo.Id, devPayload);

            }
            else
            {
                if (onResult != null)
                    onResult(PurchaseResult.PurchaseFail);
            }
        });

    }


    /// <summary>
    /// Sends the receipt and signature to the server, consumes the purchase whatever the response
    /// code, and on success applies the returned account and items.
    /// </summary>
    void A2XServerProcess(OnePF.Purchase purchase)
    {
        string originalJson = purchase.OriginalJson;
        if (devPayload.IsNullOrEmpty())
        {
            devPayload = purchase.DeveloperPayload;
        }

        A2X.Log("결제 성공 : " + purchase.Serialize());
        if (cInfo == null)
        {
            cInfo = GameData_EX<CashProductData, CashProductInfo>.GetData(purchase.Sku);
            if (cInfo == null)
            {
                A2X.LogError(purchase.Sku + "@ : 없음");
            }
        }
        WaitPrgs.hide();
        ClientNet.webServer.REQ_Billing(cInfo.Id, devPayload, originalJson, purchase.Signature, (rcode, json) =>
        {
            // Consumed before rcode is checked, so the store purchase is consumed even when the
            // server response is not zero.
            OnePF.OpenIAB.consumeProduct(purchase);

            if (rcode == 0)
            {
                if(EditedBuildOption.ConnectServer == ServerConnect.Service_jp_live)
                {
                    // Purchase tracking runs only on the live server, using the first listed price
                    // in JPY.
                    Tapjoy.TrackPurchase(cInfo.Id, "JPY", cInfo.Prices[0].Price, null);
                }
                bool is_send_mail = json.GetBool("is_send_mail");
                // When the server mailed the goods, a message is shown and the returned items and
                // allies are still added to local state; otherwise the item popup is given the
                // response.
                if (is_send_mail)
                {
                    PopTitleMsgBox.Pop(string.Empty,LM.Tr("KEY_BuySendByPost"), PopTitleMsgBox.MT_OK, null, null, null);
                    List<object> AR_ITEMS = new List<object>();
                    string[] ar_keys = new string[] { "items", "list" };
                    PopItemGetList.MakeItemList(json, ar_keys, ref AR_ITEMS, true);
                    var account = json.GetObject("account");
                    PlayerHeros.Account.SetData(account, true);

                    for (int i = 0; i < AR_ITEMS.Count; ++i)
                    {
                        if (AR_ITEMS[i] is InvenItem)
                        {
                            PlayerInventory.AddItem(AR_ITEMS[i] as InvenItem,false);
                        }
                        else if (AR_ITEMS[i] is CAlly)
                        {
                            PlayerAllyCharacterList.Add(AR_ITEMS[i] as CAlly, true);
                        }
                    }
                }
                else
                {
                    PopItemGetList pop = PopItemGetList.pop(LM.Tr("KEY_BuyedGoods"), NGUIScene.guiRoot);
                    pop.SetDataAndRecv(json);

                    var arJson = json.GetObject("account");
                    if (arJson != null)
                    {
                        PlayerHeros.Account.SetData(arJson, true);
                    }
                }

                // Cleared after the call, so the callback fires once per purchase.
                if (m_onResult != null)
                {
                    m_onResult(PurchaseResult.PurchaseOK);
                    m_onResult = null;
                }
            }
            else
            {
                if (m_onResult != null)
                {
                    m_onResult(PurchaseResult.PurchaseFail);
                    m_onResult = null;
                }
            }
        });
    }
}
