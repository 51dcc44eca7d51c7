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
		ui.SetData();
		UI_Utill.SetPanelDepthUp(NGUIScene.guiRoot, ui.gameObject, 1);
	}

	void Awake()
	{
		EventDelegate.Add(m_btnClose.onClick, OnClosePopup);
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
