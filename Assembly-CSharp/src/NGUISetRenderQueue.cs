/*
 * In Awake, in edit mode too, sets the render queue of this object's UIWidget material to
 * m_RenderQueueNum.
 */
using UnityEngine;

[ExecuteInEditMode]
public class NGUISetRenderQueue : MonoBehaviour
{
	public int m_RenderQueueNum;

	private UIWidget m_NguiWidget;
	
	// Use this for initialization
	void Awake ()
	{
		m_NguiWidget = (UIWidget)GetComponent("UIWidget");
		m_NguiWidget.material.renderQueue = m_RenderQueueNum;
	}
}
