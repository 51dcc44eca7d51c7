// Stand-in for NGUI's NGUIMath: pivot offsets, widget bounds and the spring step.
using UnityEngine;

public static class NGUIMath
{
	// The pivot as a fraction of the widget's size: x 0 left to 1 right, y 0 bottom to 1 top.
	public static Vector2 GetPivotOffset(UIWidget.Pivot pv)
	{
		Vector2 v = Vector2.zero;
		if (pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Bottom)
			v.x = 0.5f;
		else if (pv == UIWidget.Pivot.TopRight || pv == UIWidget.Pivot.Right || pv == UIWidget.Pivot.BottomRight)
			v.x = 1f;
		if (pv == UIWidget.Pivot.Left || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Right)
			v.y = 0.5f;
		else if (pv == UIWidget.Pivot.TopLeft || pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.TopRight)
			v.y = 1f;
		return v;
	}

	// Active widgets only.
	public static Bounds CalculateRelativeWidgetBounds(Transform trans)
	{
		return CalculateRelativeWidgetBounds(trans, false);
	}

	// The box around the enabled widgets under trans (itself included), in trans's local space. A
	// child panel that clips counts as its clip region. Zero-sized at the origin when there are none, except
	// for missing prefab content, which is a widget's default size (a list's row template has a size).
	public static Bounds CalculateRelativeWidgetBounds(Transform trans, bool considerInactive)
	{
		Matrix4x4 toLocal = trans.worldToLocalMatrix;
		Vector3 vMin = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
		Vector3 vMax = new Vector3(float.MinValue, float.MinValue, float.MinValue);
		bool isSet = false;
		AddWidgetBounds(trans, considerInactive, true, ref toLocal, ref vMin, ref vMax, ref isSet);
		if (!isSet)
			return new Bounds(Vector3.zero, EngineLoop.IsPlaceholder(trans.gameObject) ? new Vector3(100f, 100f, 0f) : Vector3.zero);
		return new Bounds((vMin + vMax) * 0.5f, vMax - vMin);
	}

	static void AddWidgetBounds(Transform content, bool considerInactive, bool isRoot, ref Matrix4x4 toLocal, ref Vector3 vMin, ref Vector3 vMax, ref bool isSet)
	{
		if (!considerInactive && !content.gameObject.activeInHierarchy)
			return;
		UIPanel p = isRoot ? null : Find<UIPanel>(content);
		if (p != null && !p.enabled)
			return;
		if (p != null && p.clipping != UIDrawCall.Clipping.None)
		{
			foreach (Vector3 corner in p.worldCorners)
				Encapsulate(toLocal.MultiplyPoint3x4(corner), ref vMin, ref vMax);
			isSet = true;
			return;
		}
		UIWidget w = Find<UIWidget>(content);
		if (w != null && w.enabled)
		{
			// UIWidget has no pivot here, so widgets are centred on their transform (NGUI's default pivot).
			float x0 = -0.5f * w.width, y0 = -0.5f * w.height;
			float x1 = x0 + w.width, y1 = y0 + w.height;
			Matrix4x4 m = toLocal * content.localToWorldMatrix;
			Encapsulate(m.MultiplyPoint3x4(new Vector3(x0, y0)), ref vMin, ref vMax);
			Encapsulate(m.MultiplyPoint3x4(new Vector3(x0, y1)), ref vMin, ref vMax);
			Encapsulate(m.MultiplyPoint3x4(new Vector3(x1, y1)), ref vMin, ref vMax);
			Encapsulate(m.MultiplyPoint3x4(new Vector3(x1, y0)), ref vMin, ref vMax);
			isSet = true;
		}
		for (int i = 0; i < content.childCount; ++i)
			AddWidgetBounds(content.GetChild(i), considerInactive, false, ref toLocal, ref vMin, ref vMax, ref isSet);
	}

	static void Encapsulate(Vector3 v, ref Vector3 vMin, ref Vector3 vMax)
	{
		vMin = new Vector3(Mathf.Min(vMin.x, v.x), Mathf.Min(vMin.y, v.y), Mathf.Min(vMin.z, v.z));
		vMax = new Vector3(Mathf.Max(vMax.x, v.x), Mathf.Max(vMax.y, v.y), Mathf.Max(vMax.z, v.z));
	}

	// The component if present; unlike GetComponent it adds nothing to placeholder objects.
	static T Find<T>(Transform t) where T : Component
	{
		T[] found = t.GetComponents<T>();
		return found.Length > 0 ? found[0] : null;
	}

	// One frame of NGUI's spring: the fraction covered is built up a millisecond at a time.
	public static Vector3 SpringLerp(Vector3 from, Vector3 to, float strength, float deltaTime)
	{
		if (deltaTime > 1f)
			deltaTime = 1f;
		int ms = Mathf.RoundToInt(deltaTime * 1000f);
		float step = 0.001f * strength;
		float cumulative = 0f;
		for (int i = 0; i < ms; ++i)
			cumulative = Mathf.Lerp(cumulative, 1f, step);
		return Vector3.Lerp(from, to, cumulative);
	}
}
