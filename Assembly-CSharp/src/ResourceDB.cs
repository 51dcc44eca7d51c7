using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using fastJSON;
using UnityEngine;

/// <summary>
/// Loads the game's data tables and assets. Asset bundles hold no assets here (their art is missing), so assets
/// come from Resources, where missing art is a blank placeholder.
/// </summary>
public class ResourceDB : MonoSingleton<ResourceDB>
{
	public static bool IsLoadedAssets = false;
	public static bool IsLoadedFinish = false;
	public static bool IsApplicationQuit = false;
	public static string LoadingMsg = string.Empty;
	public static float LoadingPrgs = 0f;
	public static float DataPrgs = 0f;

	void OnApplicationQuit()
	{
		IsApplicationQuit = true;
	}

	/// <summary>
	/// Makes the next Download load everything again.
	/// </summary>
	public static void ClearFlag()
	{
		IsLoadedAssets = false;
		IsLoadedFinish = false;
	}

	public static GameObject GetResource(string path)
	{
		return Resources.Load<GameObject>(path);
	}

	public static T GetResource<T>(string name, string bundle) where T : UnityEngine.Object
	{
		return Resources.Load<T>(name);
	}

	/// <summary>
	/// The texture named name, from the textures bundle.
	/// </summary>
	public static Texture GetTextureData(string name)
	{
		return GetResource<Texture>(name, "textures");
	}

	/// <summary>
	/// Whether the bundle is fetched (isCache) or loaded for use; a fetched bundle is both here.
	/// </summary>
	public static bool isLoadedAssetBundle(string bundleName, bool isCache)
	{
		return AssetBundleManager.instance.IsContains(bundleName);
	}

	/// <summary>
	/// Fetches one asset bundle from the CDN into AssetBundleManager, reporting its progress, then calls onComplete.
	/// A failed fetch is logged and calls neither.
	/// </summary>
	public IEnumerator DownLoadOneAssetBundle(string bundleName, Action<float> onProgress, Action onComplete)
	{
		WWW www = new WWW(AssetBundleManager.PatchURL + bundleName);
		yield return www;
		if (!string.IsNullOrEmpty(www.error))
		{
			A2X.LogError("DownLoadOneAssetBundle " + bundleName + " : " + www.error);
			yield break;
		}
		AssetBundleManager.instance.AddBundle(bundleName, www.assetBundle);
		onProgress(1f);
		onComplete();
	}

	/// <summary>
	/// Forgets the fetched bundles with the patch list and the files cached in temporaryCachePath, and makes the next
	/// Download load the data again.
	/// </summary>
	public static void CacheClear()
	{
		AssetBundleManager.instance.Clear();
		foreach (string file in System.IO.Directory.GetFiles(Application.temporaryCachePath))
			System.IO.File.Delete(file);
		ClearFlag();
	}

	/// <summary>
	/// A copy of the asset where the asset itself stands, or null when there is none.
	/// </summary>
	public static GameObject GetInstance(string name)
	{
		GameObject prefab = GetResource(name);
		return prefab == null ? null : Instantiate(prefab);
	}

	public static GameObject GetInstance(string name, Vector3 pos, Quaternion rot)
	{
		return GetInstance(name, pos, rot, null);
	}

	public static GameObject GetInstance(string name, Vector3 pos, Quaternion rot, GameObject parent)
	{
		GameObject prefab = GetResource(name);
		if (prefab == null)
			return null;
		GameObject go = Instantiate(prefab, pos, rot);
		if (parent != null)
			go.transform.SetParent(parent.transform, true);
		return go;
	}

	/// <summary>
	/// GetInstance a frame later, as an asset load in the background; onLoad gets null when there
	/// is no asset.
	/// </summary>
	public static void GetInstanceAsync(string name, Action<GameObject> onLoad, Vector3 pos, Quaternion rot, GameObject parent)
	{
		instance.StartCoroutine(instance.GettingInstance(name, onLoad, pos, rot, parent));
	}

	IEnumerator GettingInstance(string name, Action<GameObject> onLoad, Vector3 pos, Quaternion rot, GameObject parent)
	{
		yield return null;
		onLoad(GetInstance(name, pos, rot, parent));
	}

	/// <summary>
	/// Loads every data table from its JSON in Resources, one a frame, then runs the steps that
	/// need all tables loaded. A load already started (or done) since ClearFlag is not repeated.
	/// </summary>
	public static void Download()
	{
		if (IsLoadedAssets)
			return;
		instance.StartCoroutine(instance.Downloading());
	}

	IEnumerator Downloading()
	{
		IsLoadedAssets = true;
		LoadingPrgs = 1f;
		List<Type> tables = GetType().Assembly.GetTypes().Where(IsTable).ToList();
		for (int i = 0; i < tables.Count; ++i)
		{
			string key = (string)tables[i].GetField("ServerDataKey", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy).GetValue(null);
			LoadingMsg = key;
			TextAsset text = Resources.Load<TextAsset>(key);
			if (text == null)
				A2X.LogWarning("no data : " + key);
			else
				tables[i].GetMethod("LoadData", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy).Invoke(null, new object[] { JSON.Parse(text.text) });
			DataPrgs = (i + 1) / (float)tables.Count;
			yield return null;
		}
		HeroData.AllLoadAfterPrepareData();
		IsLoadedFinish = true;
	}

	static bool IsTable(Type type)
	{
		if (type.IsAbstract || type.IsGenericTypeDefinition)
			return false;
		for (Type t = type.BaseType; t != null; t = t.BaseType)
		{
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(GameData<,>))
				return true;
		}
		return false;
	}

	/// <summary>
	/// Asks the server list's init URL for the web server's base URL. onError gets "update" when
	/// the server turns this client away, else the network error.
	/// </summary>
	public void GetBaseWebUrl(Action onSuccess, Action<string> onError)
	{
		StartCoroutine(GettingBaseWebUrl(onSuccess, onError));
	}

	IEnumerator GettingBaseWebUrl(Action onSuccess, Action<string> onError)
	{
		WWW www = new WWW(GameSetting.ConnectInitURL);
		yield return www;
		string error = www.error;
		if (string.IsNullOrEmpty(error))
		{
			JsonData reply = JSON.Parse(www.text);
			if (reply.GetInt("rcode") == 0)
			{
				ClientNet.webServer.BaseURL = reply.GetObject("data").GetString("base_url");
				if (onSuccess != null)
					onSuccess();
				yield break;
			}
			error = "update";
		}
		A2X.LogError("GetBaseWebUrl : " + error);
		if (onError != null)
			onError(error);
	}
}
