// Stand-in for NGUI's UIPanel: depth, render queue and clip region, with no draw calls.
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public int depth;
	public int startingRenderQueue = 3000;
	public Vector4 baseClipRegion;
	public Vector2 clipSoftness = new Vector2(4f, 4f);
	public List<UIDrawCall> drawCalls = new List<UIDrawCall>();

	public Transform cachedTransform
	{
		get { return transform; }
	}

	// The clip region's corners in world space: bottom-left, top-left, top-right, bottom-right.
	public Vector3[] worldCorners
	{
		get
		{
			float x0 = baseClipRegion.x - baseClipRegion.z * 0.5f, x1 = x0 + baseClipRegion.z;
			float y0 = baseClipRegion.y - baseClipRegion.w * 0.5f, y1 = y0 + baseClipRegion.w;
			Matrix4x4 m = transform.localToWorldMatrix;
			return new[]
			{
				m.MultiplyPoint3x4(new Vector3(x0, y0)),
				m.MultiplyPoint3x4(new Vector3(x0, y1)),
				m.MultiplyPoint3x4(new Vector3(x1, y1)),
				m.MultiplyPoint3x4(new Vector3(x1, y0)),
			};
		}
	}
}
