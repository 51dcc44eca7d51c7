/*
 * Keeps loaded Unity asset bundles in a name-keyed dictionary on a singleton component and loads
 * assets out of them. Bundles enter through AddBundle. Assets come out of one named bundle, or
 * from the first bundle whose contents include the asset name, either at once or through a
 * coroutine that reports back through a callback. Assets found by that search are stored back in
 * their container so later lookups reuse them. Clear unloads every bundle and drops the static
 * bundleControls, whose BundleControls and BundleContent types describe each bundle's version, CRC
 * and load type.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class AssetBundleManager : MonoSingleton<AssetBundleManager>
{
	public static string PatchURL = null;
	private Dictionary<string,AssetBundleContainer> _assetBundles = new Dictionary<string, AssetBundleContainer>();
	
	public static int BundleNumber = 0;
	public static BundleControls bundleControls = null;
	
	// Use this for initialization
	void Start ()
	{
		gameObject.hideFlags = HideFlags.HideInHierarchy;
	}
	
	public static void InitBundleURL()
	{
		PatchURL = GameSetting.ConnectPatchURL;
	}
	
	/// <summary>
	/// Registers a bundle under its name. A second call with the same name replaces the stored
	/// container rather than throwing, as Dictionary.Add would for a duplicate key.
	/// </summary>
	public void AddBundle(string bundleName, AssetBundle assetBundle)
	{
		AssetBundleContainer tGf = new AssetBundleContainer();
		tGf.ThisAssetBundle = assetBundle;
		tGf.BundleName = bundleName;
		
		if(!_assetBundles.ContainsKey(bundleName))
		{
			TELSAVAN.Log("AddBundle : " + bundleName);
			
			_assetBundles.Add(bundleName, tGf);
		}
		else
		{
			TELSAVAN.Log("AddBundle update : " + bundleName);
			
			_assetBundles[bundleName] = tGf;
		}
	}
	
	public bool IsContains(string bundleName)
	{
		return _assetBundles.ContainsKey(bundleName);
	}
	
	public AssetBundleContainer GetAssetBundle(string bundleName)
	{
		AssetBundleContainer ret = null;
		
		// TryGetValue leaves ret null when the name is unknown, so callers get null instead of a
		// KeyNotFoundException.
		_assetBundles.TryGetValue(bundleName, out ret);
		
		return ret;
	}
	
	public T GetAssetData<T>(string assetName, string bundleName) where T : UnityEngine.Object
	{
		T ret = default(T);
		
		AssetBundleContainer aBundle = GetAssetBundle(bundleName);
		
		if(aBundle != null)
		{
			// Only the part before the first dot is kept, so "hero.prefab" loads "hero" and
			// "a.b.c" loads "a". The name-only overload does not strip the name.
			assetName = assetName.Split('.')[0];
			
			ret = aBundle.ThisAssetBundle.LoadAsset<T>(assetName);
			
			if(ret == null)
			{
				TELSAVAN.Log("load failed! asset : " + assetName);
			}
		}
		else
		{
			TELSAVAN.Log("not found assetBundle! : " + bundleName);
		}
		
		return ret;
	}
	
	/// <summary>
	/// Searches bundles in dictionary order and stops at the first one whose bundle contains the
	/// name, even if loading from it fails. A freshly loaded asset is stored in that container, so
	/// the next call gets it from GetObject without loading again.
	/// </summary>
	public T GetAssetData<T>(string assetName) where T : UnityEngine.Object
	{
		T ret = default(T);
		foreach(AssetBundleContainer bCont in _assetBundles.Values)
		{
			if(bCont.ThisAssetBundle.Contains(assetName))
			{
				ret = bCont.GetObject(assetName) as T;
				
				if(ret == null)
				{
					ret = bCont.ThisAssetBundle.LoadAsset<T>(assetName);
					bCont.AddObject(assetName, ret);
				}
				
				break;
			}
		}
		
		if(ret == null)
		{
			TELSAVAN.LogError("Asset 없다~ : " + assetName);
		}
		
		return ret;
	}
	
	/// <summary>
	/// onLoad may run before this method returns, with the stored object or with null when no
	/// bundle has the name. It may also run on a later frame after eLoadAsync finishes, so callers
	/// must handle both cases.
	/// </summary>
	public void GetAssetDataAsync<T>(string assetName, Action<T> onLoad) where T : UnityEngine.Object
	{
		T ret = default(T);
		foreach(AssetBundleContainer bCont in _assetBundles.Values)
		{
			if(bCont.ThisAssetBundle.Contains(assetName))
			{
				ret = bCont.GetObject(assetName) as T;
				
				if(ret == null)
				{
					StartCoroutine(eLoadAsync<T>(bCont, assetName, onLoad));
				}
				else
				{
					onLoad(ret);
				}
				return;
			}
		}
		
		onLoad(null);
	}
	
	IEnumerator eLoadAsync<T>(AssetBundleContainer cont, string assetName, Action<T> onLoad) where T : UnityEngine.Object
	{
		AssetBundleRequest req = cont.ThisAssetBundle.LoadAssetAsync<T>(assetName);
		// Polls once per frame until Unity finishes the asynchronous load.
		while(!req.isDone)
		{
			yield return null;
		}
		
		T bundleAsset = req.asset as T;
		if(bundleAsset == null)
		{
			TELSAVAN.LogError("eLoadAsync Asset 없다~ : " + assetName);
			onLoad(bundleAsset);
			yield break;
		}
		
		// Another load of the same name may have stored an object while this one waited, so the
		// new asset is only added when none exists. The callback still receives this call's own
		// result.
		if(cont.GetObject(assetName) == null)
		{
			cont.AddObject(assetName, bundleAsset);
		}
		
		onLoad(bundleAsset);
	}
	
	public static void RefreshShader(GameObject go)
	{
		if(go == null)
			return;
		
		Renderer[] rends = go.GetComponentsInChildren<Renderer>(true);
		for(int i=0; i< rends.Length; ++i)
		{
			Material[] mats = rends[i].sharedMaterials;
			for(int j=0; j<mats.Length; ++j)
			{
				if(mats[j] != null && mats[j].shader != null)
				{
					string shadername = mats[j].shader.name;
					Shader newShader = Shader.Find(shadername);
					
					if (newShader != null) 
					{
						// Shader.Find looks the shader up by name in the running player. The found
						// shader is set on the material object itself, so every renderer sharing
						// that material changes too.
						rends[i].sharedMaterials[j].shader = newShader;
					} 
					else 
					{
						TELSAVAN.LogWarning("shader not found!!! - " + shadername);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// The result comes from the first bundle containing the name: true only if that container
	/// already holds a loaded object for it.
	/// </summary>
	public bool IsPreLoadingPrefab(string prefabName)
	{
		foreach(AssetBundleContainer bCont in _assetBundles.Values)
		{
			if(bCont.ThisAssetBundle.Contains(prefabName))
			{
				return bCont.BundleObjects.ContainsKey(prefabName);
			}
		}
		
		return false;
	}
	
	public void Clear()
	{
		foreach(AssetBundleContainer assetBundle in _assetBundles.Values)
		{
			// Unload(true) also destroys objects already loaded from each bundle, so references
			// handed out earlier become invalid.
			assetBundle.ThisAssetBundle.Unload(true);
		}
		_assetBundles.Clear();
		
		bundleControls = null;
	}
}

public class BundleContent
{
	public enum LoadTypes
	{
		Start,
		User
	}
	public String bundleName;
	public int version = 1;
	public string CRC = string.Empty;
	/// <summary>
	/// The load type is stored as the enum's name string, "Start" by default, not as the enum
	/// value.
	/// </summary>
	public string loadType=System.Convert.ToString(LoadTypes.Start);
	public float dataSize;
	
	public BundleContent()
	{}
	
	public BundleContent(String bundleName)
	{
		this.bundleName = bundleName;
	}
}

public class BundleControls
{
	public int build;
	public bool resetControl;
	public bool cleanCache;
	public List<BundleContent> bundleContents = new List<BundleContent>();
	
	public BundleControls()
	{
	}
		
	/// <summary>
	/// Linear search that returns the first entry with a matching name, or null when none matches.
	/// </summary>
	public BundleContent GetBundleContent(String bundleName)
	{
		for(int i=0; i<bundleContents.Count; ++i)
		{
			if(bundleContents[i].bundleName == bundleName)
			{
				return bundleContents[i];
			}
		}
		
		return null;
	}
	
}
