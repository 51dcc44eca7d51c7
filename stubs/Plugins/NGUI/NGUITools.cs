// Stand-in for NGUI's NGUITools.
using UnityEngine;

public static class NGUITools
{
	// The camera that draws the layer: the main camera if its mask has the layer, else the first enabled one that does.
	public static Camera FindCameraForLayer(int layer)
	{
		int layerMask = 1 << layer;
		Camera cam = Camera.main;
		if (cam != null && (cam.cullingMask & layerMask) != 0)
			return cam;
		foreach (Camera c in Camera.allCameras)
		{
			if ((c.cullingMask & layerMask) != 0)
				return c;
		}
		return null;
	}

	// A copy of prefab under parent, at its origin, on the parent's layer; also called as parent.AddChild(prefab).
	public static GameObject AddChild(this GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab);
		Transform t = go.transform;
		t.SetParent(parent.transform, false);
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		go.layer = parent.layer;
		return go;
	}

	// Destroys the object (a GameObject or Transform: its whole object, taken off its parent at once).
	public static void Destroy(Object obj)
	{
		if (obj == null)
			return;
		GameObject go = obj is Transform ? ((Transform)obj).gameObject : obj as GameObject;
		if (go != null)
		{
			go.transform.SetParent(null, true);
			Object.Destroy(go);
		}
		else
			Object.Destroy(obj);
	}

	// Destroys every child of t, taken off it at once.
	public static void DestroyChildren(this Transform t)
	{
		while (t.childCount != 0)
			Destroy(t.GetChild(0));
	}
}
