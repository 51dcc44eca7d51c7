using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The lobby's goods bar (gold), at the top right; screens that need the right side move it to the
/// left.
/// </summary>
public class UserGoodsInfo : MonoBehaviour
{
	public static UserGoodsInfo instance = null;

	public UILabel m_lblGold;

	Vector3 m_NormalPos;

	void Awake()
	{
		instance = this;
		m_NormalPos = transform.localPosition;
	}

	void OnDestroy()
	{
		if (instance == this)
			instance = null;
	}

	void Update()
	{
		if (PlayerHeros.Account != null)
			m_lblGold.text = PlayerHeros.Gold.ToString("N0");
	}

	/// <summary>
	/// "normal" puts the bar where the lobby has it; "left" mirrors it to the left side.
	/// </summary>
	public void SetPos(string pos)
	{
		if (pos == "normal")
			transform.localPosition = m_NormalPos;
		else if (pos == "left")
			transform.localPosition = new Vector3(-m_NormalPos.x, m_NormalPos.y, m_NormalPos.z);
		else
			A2X.LogError("UserGoodsInfo.SetPos : " + pos);
	}

	/// <summary>
	/// Draws the goods bar over the screen go until restoreEvent is sent (the screen closing), then
	/// puts the bar back to its depth.
	/// </summary>
	public static void AdjustGoodsDepthOver(GameObject go, string restoreEvent)
	{
		if (instance == null)
			return;

		UIPanel[] panels = instance.GetComponentsInChildren<UIPanel>(true);
		Dictionary<UIPanel, int> depths = new Dictionary<UIPanel, int>();
		foreach (UIPanel panel in panels)
			depths[panel] = panel.depth;

		UI_Utill.SetPanelDepthUp(go, instance.gameObject, 1);

		EventManager.addEventListener(restoreEvent, (e) =>
		{
			EventManager.removeEventListener(e);
			foreach (KeyValuePair<UIPanel, int> pair in depths)
			{
				if (pair.Key != null)
					pair.Key.depth = pair.Value;
			}
		});
	}
}
