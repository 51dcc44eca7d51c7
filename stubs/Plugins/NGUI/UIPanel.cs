// Stand-in for NGUI's UIPanel: depth, render queue, and a clip region shifted by its clip offset; no draw calls.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public delegate void OnClippingMoved(UIPanel panel);

	public int depth;
	public int startingRenderQueue = 3000;
	public UIDrawCall.Clipping clipping = UIDrawCall.Clipping.None;
	public Vector4 baseClipRegion;
	public Vector2 clipSoftness = new Vector2(4f, 4f);
	public List<UIDrawCall> drawCalls = new List<UIDrawCall>();
	public OnClippingMoved onClipMove;
	[SerializeField] Vector2 m_ClipOffset;

	[SerializeField] float m_Alpha = 1f;

	// The view of a missing prefab's panel, for lists to lay out rows in: one default-sized row (100) across, and
	// ten along the way its scroll view moves.
	void Awake()
	{
		if (!EngineLoop.IsPlaceholder(gameObject) || baseClipRegion.z != 0f || baseClipRegion.w != 0f)
			return;
		UIScrollView view = GetComponents<UIScrollView>().FirstOrDefault();
		bool vertical = view != null && view.movement == UIScrollView.Movement.Vertical;
		baseClipRegion = vertical ? new Vector4(0f, 0f, 100f, 1000f) : new Vector4(0f, 0f, 1000f, 100f);
	}

	// 0-1, multiplied into every widget it draws.
	public float alpha
	{
		get { return m_Alpha; }
		set { m_Alpha = Mathf.Clamp01(value); }
	}

	// The width of the view: the clip region's, or the screen's when it doesn't clip.
	public float width
	{
		get { return GetViewSize().x; }
	}

	public Transform cachedTransform
	{
		get { return transform; }
	}

	public GameObject cachedGameObject
	{
		get { return gameObject; }
	}

	// Whoever moves the panel (UIScrollView, SpringPanel) shifts this by the opposite amount, so the
	// clip region stays put on screen while the content moves. A change fires onClipMove.
	public Vector2 clipOffset
	{
		get { return m_ClipOffset; }
		set
		{
			if (Mathf.Abs(m_ClipOffset.x - value.x) > 0.001f || Mathf.Abs(m_ClipOffset.y - value.y) > 0.001f)
			{
				m_ClipOffset = value;
				if (onClipMove != null)
					onClipMove(this);
			}
		}
	}

	// The clip region in the panel's local space: centre x, y and size z, w. Unclipped, it is the
	// screen's size at the origin (no UIRoot scaling here).
	// The clip region's size, or the screen's when the panel doesn't clip.
	public Vector2 GetViewSize()
	{
		Vector4 region = finalClipRegion;
		return new Vector2(region.z, region.w);
	}

	public Vector4 finalClipRegion
	{
		get
		{
			if (clipping != UIDrawCall.Clipping.None)
				return new Vector4(baseClipRegion.x + m_ClipOffset.x, baseClipRegion.y + m_ClipOffset.y, baseClipRegion.z, baseClipRegion.w);
			return new Vector4(0f, 0f, Screen.width, Screen.height);
		}
	}

	// The clip region's corners in world space: bottom-left, top-left, top-right, bottom-right.
	public Vector3[] worldCorners
	{
		get
		{
			Vector2 offset = clipping != UIDrawCall.Clipping.None ? m_ClipOffset : Vector2.zero;
			float x0 = offset.x + baseClipRegion.x - baseClipRegion.z * 0.5f, x1 = x0 + baseClipRegion.z;
			float y0 = offset.y + baseClipRegion.y - baseClipRegion.w * 0.5f, y1 = y0 + baseClipRegion.w;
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
