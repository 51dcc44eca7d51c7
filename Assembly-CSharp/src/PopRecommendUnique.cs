/*
 * Shows a recommended-product popup for one shop entry and runs its purchase flow. Pop loads the
 * prefab and calls SetData, which stores the shop info and looks up the matching cash product. It
 * then raises the panel depth above `under`, or above the GUI root when `under` is null. OnOK
 * chains a price confirmation, a server billing check, an age check and the platform payment
 * request, and each step starts only from the previous step's callback. OnBillResult ends the
 * flow, and Close destroys the popup only after the user confirms a warning box.
 */
using UnityEngine;
using fastJSON;

public class PopRecommendUnique : A2X_UI_Base
{
	public UITexture 	m_SceneBG;

	public UIButton m_btnOK;

	ShopPropertyInfo m_recvInfo;
	CashProductInfo m_cInfo;

	
	public static PopRecommendUnique Pop(MonoBehaviour under, ShopPropertyInfo sInfo)
	{
		PopRecommendUnique ui = AddUI<PopRecommendUnique>("Prefabs/In_Asset/NGUI/_BaseObj/PopRecommendUnique", false);
		ui.SetData(sInfo);
        if (under != null)
			UI_Utill.SetPanelDepthUp(under.gameObject, ui.gameObject, 1);
        else
            UI_Utill.SetPanelDepthUp(NGUIScene.guiRoot, ui.gameObject, 1);

		return ui;
	}

    void Awake()
    {
        m_SceneBG.mainTexture = ResourceDB.GetResource<Texture>("recommend_banner", "textures");
    }

	protected override void OnDestroy()
	{	
		base.OnDestroy();

		// Dispatched after base cleanup, on every destruction path, whether closed, paid or
		// failed.
		EventManager.dispatchEvent("PopRecommendUnique destroy", null);
	}
	
	public void	Close()
	{
		PopTitleMsgBox.Pop (string.Empty, LM.Tr ("KEY_RecommendShopCloseWarning"), PopTitleMsgBox.MT_OK_CANCEL, (object o) => {
			NGUITools.Destroy(gameObject);
		}, (object o) => {	
		});
	}

	public void SetData(ShopPropertyInfo sInfo)
	{
		m_recvInfo = sInfo;
		// m_recvInfo must be set first; the product found here supplies the Id, first price and
		// payment object that OnOK uses later.
		m_cInfo = GameData_EX<CashProductData, CashProductInfo>.GetData(m_recvInfo.product_id);
	}

	public void OnOK()
	{		
		A2X.Log("ShopProductCardPackage OnClickBuy");

		PopPriceConfirmPackage.Pop(UI_Utill.GetComponentToParent<A2X_UI_Base>(gameObject), true, m_recvInfo,
		                           () => {
		    ClientNet.webServer.REQ_BillingCheck (m_cInfo.Id, (rcode, data1) => {
				// A nonzero result code ends the chain quietly, so neither the age check nor the
				// payment request happens.
				if(rcode != 0)
					return;
				
				PopAgeCheck.Pop(UI_Utill.GetComponentToParent<A2X_UI_Base>(gameObject), m_cInfo.Prices[0].Price, () => {
					PlatformServiceInst.GetIAP().RequestPayment(m_cInfo, OnBillResult);
				});
			});
		});
	}
	
	void OnBillResult(PurchaseResult r)
	{
		if(r == PurchaseResult.Success)
		{
            if (m_recvInfo != null)
            {
			    AnalyticsTJ.TrackEvent("CashBuy", m_recvInfo.product_id, m_recvInfo.product_id, 1);

			    NGUITools.Destroy(gameObject);
            }
		}
		else
		{
			NGUITools.Destroy(gameObject);
		}
	}
}
