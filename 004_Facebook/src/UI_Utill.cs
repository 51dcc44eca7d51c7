using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// UI helpers. Get() gives the instance that runs downloads.
/// </summary>
public class UI_Utill : MonoBehaviour
{
	static UI_Utill ms_Instance;

	public static UI_Utill Get()
	{
		if (ms_Instance == null)
		{
			GameObject go = new GameObject("UI_Utill");
			DontDestroyOnLoad(go);
			ms_Instance = go.AddComponent<UI_Utill>();
		}
		return ms_Instance;
	}

	/// <summary>
	/// Puts pop's panel and the panels below it above the highest panel of under, keeping their order.
	/// With isRenderQ, pop's effects and models also get the render queue above pop's top panel, so
	/// they draw over it.
	/// </summary>
	public static void SetPanelDepthUp(GameObject under, GameObject pop, int add, bool isRenderQ = false)
	{
		pop.GetComponent<UIPanel>();
		UIPanel[] popPanels = pop.GetComponentsInChildren<UIPanel>(true);
		int top = under.GetComponentsInChildren<UIPanel>(true).Where(p => !popPanels.Contains(p)).Select(p => p.depth).DefaultIfEmpty(0).Max();
		int low = popPanels.Select(p => p.depth).DefaultIfEmpty(0).Min();
		foreach (UIPanel panel in popPanels)
			panel.depth = top + add + (panel.depth - low);

		if (isRenderQ)
		{
			UIPanel topPanel = GetTopDepthPanel(pop);
			setRenderQ(pop, topPanel.startingRenderQueue + topPanel.drawCalls.Count);
		}
	}

	/// <summary>
	/// The first object named name under go (go itself included), inactive ones too; null if none.
	/// </summary>
	public static GameObject findGameObjectRecursively(GameObject go, string name)
	{
		if (go.name == name)
			return go;
		foreach (Transform child in go.transform)
		{
			GameObject found = findGameObjectRecursively(child.gameObject, name);
			if (found != null)
				return found;
		}
		return null;
	}

	/// <summary>
	/// The open UI of type T, or null when none is open.
	/// </summary>
	public static T GetA2XComponent<T>() where T : Component
	{
		return FindObjectOfType<T>();
	}

	/// <summary>
	/// The deepest panel on go and its parents with inParents, else on go and its children.
	/// </summary>
	public static UIPanel GetTopDepthPanel(GameObject go, bool inParents = false)
	{
		List<UIPanel> panels = new List<UIPanel>();
		if (inParents)
		{
			for (Transform t = go.transform; t != null; t = t.parent)
				panels.AddRange(t.GetComponents<UIPanel>());
		}
		else
		{
			GetComponentsRecursively(go, panels);
		}
		return panels.OrderByDescending(p => p.depth).FirstOrDefault();
	}

	public static void setRenderQ(GameObject go, int renderQ)
	{
		go.setRenderQ(renderQ);
	}

	public static void addWidgetDepth(GameObject go, int depth)
	{
		foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>(true))
			w.depth += depth;
	}

	public static T GetComponentRecursively<T>(GameObject go)
	{
		return go.GetComponentInChildren<T>(true);
	}

	public static void GetComponentsRecursively<T>(GameObject go, List<T> list)
	{
		list.AddRange(go.GetComponentsInChildren<T>(true));
	}

	public static void ButtonEnable(UIButton btn, bool enable)
	{
		btn.isEnabled = enable;
	}

	/// <summary>
	/// Places widget, a child of the label, against a side of it: "bottom" puts it gap below.
	/// </summary>
	public static void AttachWidgetToLabel(UILabel label, UIWidget widget, string side, int gap)
	{
		Vector3 pos = Vector3.zero;
		if (side == "bottom")
			pos.y = -(label.height * 0.5f + gap + widget.height * 0.5f);
		widget.transform.localPosition = pos;
	}

	public static void ChangeAllLayerMask(GameObject go, int layer)
	{
		go.layer = layer;
		foreach (Transform child in go.transform)
			ChangeAllLayerMask(child.gameObject, layer);
	}

	/// <summary>
	/// Where a point of the 3D world shows on the UI: a UI world position, or local to parent when
	/// one is given.
	/// </summary>
	public static Vector3 WorldToLocalPoint(Vector3 worldPos, Transform parent)
	{
		Camera worldCam = Camera.main;
		Camera uiCam = NGUITools.FindCameraForLayer(NGUIScene.guiRoot.layer);
		Vector3 uiPos = uiCam.ViewportToWorldPoint(worldCam.WorldToViewportPoint(worldPos));
		if (parent != null)
			uiPos = parent.InverseTransformPoint(uiPos);
		return uiPos;
	}

	/// <summary>
	/// True when the box is at least partly inside the camera's view.
	/// </summary>
	public static bool IsVisibleFrom(Bounds bounds, Camera camera)
	{
		Plane[] planes = GeometryUtility.CalculateFrustumPlanes(camera);
		return GeometryUtility.TestPlanesAABB(planes, bounds);
	}

	/// <summary>
	/// "key=value&amp;key=value" with both sides URL-escaped.
	/// </summary>
	public static string BuildQueryString(Dictionary<string, object> param)
	{
		return string.Join("&", param.Select(kv => Uri.EscapeDataString(kv.Key) + "=" + Uri.EscapeDataString(Convert.ToString(kv.Value, System.Globalization.CultureInfo.InvariantCulture))));
	}

	/// <summary>
	/// The base name of an actor's art: the hero's by job (H001…, without the gender postfix), an
	/// ally's CharacterId.
	/// </summary>
	public static string GetJobBaseTxtrName(CActor actor)
	{
		if (actor is CHero)
		{
			switch (actor.Status.JOB)
			{
				case "BlackKnight": return "H001";
				case "Paladin": return "H002";
				case "Gunner": return "H003";
				case "Magician": return "H004";
			}
			A2X.LogError("GetJobBaseTxtrName : unknown job " + actor.Status.JOB);
			return string.Empty;
		}

		AllyCharacterInfo allyInfo = AllyCharacterData.GetData(actor.Status.ID);
		return allyInfo != null ? allyInfo.CharacterId : string.Empty;
	}

	public static string GetCallStack()
	{
		return Environment.StackTrace;
	}

	/// <summary>
	/// Loads an image from url (http or file) and calls back with the index it was given.
	/// </summary>
	public void DownLoadImage(int index, string url, Action<bool, int, Texture2D> onLoad)
	{
		StartCoroutine(DownLoading(index, url, onLoad));
	}

	IEnumerator DownLoading(int index, string url, Action<bool, int, Texture2D> onLoad)
	{
		WWW www = new WWW(url);
		yield return www;
		if (string.IsNullOrEmpty(www.error))
			onLoad(true, index, www.texture);
		else
			onLoad(false, index, null);
	}
}
