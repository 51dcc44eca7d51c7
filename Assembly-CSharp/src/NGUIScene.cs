using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The NGUI root of the current scene, which every screen and popup is put under.
/// </summary>
public static class NGUIScene
{
	static GameObject ms_GuiRoot;
	static Dictionary<string, UIAtlas> ms_Atlases = new Dictionary<string, UIAtlas>();

	public static GameObject guiRoot
	{
		get
		{
			if (ms_GuiRoot == null)
				ResetNGUI();
			return ms_GuiRoot;
		}
	}

	/// <summary>
	/// Takes the UI root of the scene now loaded, or makes one (with its UI camera) when the scene
	/// has none.
	/// </summary>
	public static void ResetNGUI()
	{
		UIRoot root = Object.FindObjectOfType<UIRoot>();
		ms_GuiRoot = root != null ? root.gameObject : CreateRoot();
	}

	static GameObject CreateRoot()
	{
		GameObject root = new GameObject("UI Root");
		root.layer = LayerMask.NameToLayer("UI");
		root.AddComponent<UIRoot>();
		root.AddComponent<UIPanel>();

		GameObject cam = new GameObject("Camera");
		cam.layer = root.layer;
		cam.transform.SetParent(root.transform, false);
		cam.AddComponent<Camera>().cullingMask = 1 << root.layer;
		cam.AddComponent<UICamera>();
		return root;
	}

	/// <summary>
	/// True once the UI root's camera is active and enabled, so the UI can be shown.
	/// </summary>
	public static bool IsUICameraEnabled
	{
		get
		{
			UICamera uiCamera = guiRoot.GetComponentInChildren<UICamera>();
			return uiCamera != null && uiCamera.enabled;
		}
	}

	/// <summary>
	/// A copy of the prefab at path under the UI root: a game asset when inAsset (the default), else a Resources
	/// one.
	/// </summary>
	public static GameObject AddChild(string path, bool inAsset = true)
	{
		GameObject prefab = inAsset ? ResourceDB.GetResource(path) : Resources.Load<GameObject>(path);
		return NGUITools.AddChild(guiRoot, prefab);
	}

	public static GameObject GetUIRoot()
	{
		return guiRoot;
	}

	/// <summary>
	/// The UI root's camera.
	/// </summary>
	public static Camera GetCamera()
	{
		return guiRoot.GetComponentInChildren<Camera>();
	}

	/// <summary>
	/// A new empty object under the UI root, on its layer.
	/// </summary>
	public static GameObject AddGameObject(string name)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(guiRoot.transform, false);
		go.layer = guiRoot.layer;
		return go;
	}

	/// <summary>
	/// The atlas game asset Atlas/name, loaded once.
	/// </summary>
	public static UIAtlas GetAtlas(string name)
	{
		UIAtlas atlas;
		if (!ms_Atlases.TryGetValue(name, out atlas) || atlas == null)
		{
			atlas = ResourceDB.GetResource("Atlas/" + name).GetComponent<UIAtlas>();
			ms_Atlases[name] = atlas;
		}
		return atlas;
	}

	/// <summary>
	/// A copy of the game asset at path under parent.
	/// </summary>
	public static GameObject AddChild(string path, Transform parent)
	{
		return NGUITools.AddChild(parent.gameObject, ResourceDB.GetResource(path));
	}

	/// <summary>
	/// A copy of the prefab at Resources path under the UI root, or null when there is none.
	/// </summary>
	public static GameObject AddChildFromRsc(string path)
	{
		GameObject prefab = Resources.Load<GameObject>(path);
		return prefab == null ? null : NGUITools.AddChild(guiRoot, prefab);
	}
}
