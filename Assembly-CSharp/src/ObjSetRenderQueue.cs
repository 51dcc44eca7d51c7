/*
 * Assigns render queues to the Renderer's shared materials in Awake. The main material first gets
 * 3000, then each entry of m_RenderQueueNums goes to the material at the same index, and entries
 * beyond the material count are ignored.
 */
using UnityEngine;

[RequireComponent (typeof(Renderer))]
public class ObjSetRenderQueue : MonoBehaviour {

	public int[] m_RenderQueueNums;

	private int m_RenderQueueNum = 3000;

	void Awake()
	{
		if (!GetComponent<Renderer>() || !GetComponent<Renderer>().sharedMaterial || m_RenderQueueNums == null)
		{
			return;
		}

		// The main shared material is also slot 0, so a first array entry overrides this 3000.
		// Shared materials affect every renderer that uses them.
		GetComponent<Renderer>().sharedMaterial.renderQueue = m_RenderQueueNum;
		for (int i = 0; i < m_RenderQueueNums.Length && i < GetComponent<Renderer>().sharedMaterials.Length; ++i)
		{
			GetComponent<Renderer>().sharedMaterials[i].renderQueue = m_RenderQueueNums[i];
		}
	}
}
