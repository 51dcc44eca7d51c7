/*
 * Shows one banner's texture in a slider image; a child named Label shows the banner's parent link
 * only when A2X logging is on and is hidden otherwise.
 */
using UnityEngine;

public class BannerImage : SliderImage {
	public GameBannerBase	m_info;
	public UITexture		m_Texture;
	
	public void SetData(GameBannerBase info) {
		m_info = info;
		m_Texture.mainTexture = m_info.txtr;
		
		GameObject lblObj = UI_Utill.findGameObjectRecursively(gameObject, "Label");
		if (lblObj != null) {
			UILabel lbl = lblObj.GetComponent<UILabel>();
			if (A2X.isLog()) {
				lbl.text = m_info.parent.link;
			}
			else {
				lbl.gameObject.SetActive(false);
			}
		}
	}
	
	// 배너 버튼
	public void OnClickBanner() {
	}
}
