/*
 * Shows one trade row: a grid of materials given, the material received, and dimmed and selected
 * overlays. setData rebuilds the give icons from a hidden template, and clicks on any icon are
 * forwarded to the slot's own OnClick handlers.
 */
using UnityEngine;
using fastJSON;

public class ExchangeSlot : MonoBehaviour
{
	public UIButton		m_btnThis;
	public UIGrid		m_gridFrom;
	public MaterialIcon m_matIconFromTemplate;
	public MaterialIcon m_matIconTo;

	public UISprite		m_sprDimmed;
	public UISprite 	m_sprSelected; 	// 선택시

	[HideInInspector]
	public TradeInfo	m_matInfo;

	// Use this for initialization
	void Awake ()
	{
		// The template is only cloned, so it is hidden and only its clones show.
		m_matIconFromTemplate.gameObject.SetActive(false);
	}
	
	void OnDestroy() {
	}
	
	// control
	public void setDimmed(bool isDimmed)
	{
		if (isDimmed) {
			m_btnThis.enabled = false;
			m_sprDimmed.gameObject.SetActive(true);
		} else {
			m_btnThis.enabled = true;
			m_sprDimmed.gameObject.SetActive(false);
		}
	}
	
	
	public void setSelected(bool isSelected)
	{
		if (isSelected) {
			m_sprSelected.gameObject.SetActive(true);
		} else {
			m_sprSelected.gameObject.SetActive(false);
		}
	}
	
	public void setData(TradeInfo cInfo)
	{	
		gameObject.SetActive(true);
		m_matInfo = cInfo;
		
		// construct icon
		// ------------------------------------------------------------
		NGUITools.DestroyChildren(m_gridFrom.transform);

		for (int i = 0; i < cInfo.GiveMaterials.Count; i++) {
			GameObject go = NGUITools.AddChild(m_gridFrom.gameObject, m_matIconFromTemplate.gameObject);
			go.SetActive(true);
			go.name = i.ToString("00");
			go.transform.localScale = new Vector3 (1.3f, 1.3f, 1.0f);

			MaterialIcon icon = go.GetComponent<MaterialIcon>();
			// The icon's own click handling is off, so clicks go through OnClickIcon instead.
			icon.m_useDefaultClickHandler = false;

			MaterialInfo mInfo = GameData_EX<MaterialData, MaterialInfo>.GetData(cInfo.GiveMaterials[i].Id);
			icon.SetData(mInfo, cInfo.GiveMaterials[i].Amount);
			// These icons are new objects, so adding the handler cannot stack.
			UIEventListener.Get(go).onClick += OnClickIcon;
		}
		m_gridFrom.Reposition();

		MaterialInfo m = GameData_EX<MaterialData, MaterialInfo>.GetData(cInfo.TakeItemId);
		// The received material always shows amount 1.
		m_matIconTo.SetData(m, 1);
		m_matIconTo.m_useDefaultClickHandler = false;
		RedDot redDotItem = transform.Find("RedDot").GetComponent<RedDot>();
		redDotItem.UpdateData();
		// Set, not added, as setData runs again on each reuse of the slot.
		UIEventListener.Get(m_matIconTo.gameObject).onClick = OnClickIcon;

		// ------------------------------------------------------------
	}

	public void OnClickIcon(GameObject btn)
	{
		// DontRequireReceiver avoids an error when nothing on the slot handles OnClick.
		gameObject.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
	}
}
