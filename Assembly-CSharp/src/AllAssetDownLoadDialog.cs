using System.Collections;
using fastJSON;
using UnityEngine;

/// <summary>
/// Downloading every asset bundle ahead: shows how many of the patch list's bundles are loaded.
/// </summary>
public class AllAssetDownLoadDialog : A2X_PopupBase
{
	public UILabel m_lblBundleCount;
	public UIButton m_btnClose;

	public static void Create()
	{
		AllAssetDownLoadDialog ui = AddUIFromResource<AllAssetDownLoadDialog>("Prefabs/UI_Rsc/Login/AllAssetDownLoadDialog");
		ui.StartCoroutine(ui.DownLoadAll());
		UI_Utill.SetPanelDepthUp(NGUIScene.guiRoot, ui.gameObject, 1);
	}

	void Awake()
	{
		EventDelegate.Add(m_btnClose.onClick, OnClosePopup);
	}

	// Reads the patch list from the CDN when none is held (none read shows 0/0), then fetches each of its bundles not
	// yet held, counting them as they come; a failed fetch leaves the count short.
	IEnumerator DownLoadAll()
	{
		if (AssetBundleManager.bundleControls == null)
		{
			AssetBundleManager.InitBundleURL();
			WWW www = new WWW(AssetBundleManager.PatchURL + "bundle_controls.json");
			yield return www;
			if (string.IsNullOrEmpty(www.error))
			{
				AssetBundleManager.bundleControls = new BundleControls();
				JSON.Parse(www.text).FillObject(AssetBundleManager.bundleControls);
			}
		}
		SetData();
		if (AssetBundleManager.bundleControls == null)
			yield break;
		foreach (BundleContent content in AssetBundleManager.bundleControls.bundleContents)
		{
			if (!AssetBundleManager.instance.IsContains(content.bundleName))
				yield return StartCoroutine(ResourceDB.instance.DownLoadOneAssetBundle(content.bundleName, (prgs) => { }, SetData));
		}
	}

	// No patch list (bundleControls null) means there is nothing to download.
	void SetData()
	{
		int total = 0;
		int loaded = 0;
		if (AssetBundleManager.bundleControls != null)
		{
			foreach (BundleContent content in AssetBundleManager.bundleControls.bundleContents)
			{
				++total;
				if (AssetBundleManager.instance.IsContains(content.bundleName))
					++loaded;
			}
		}
		m_lblBundleCount.text = loaded + "/" + total;
	}
}
