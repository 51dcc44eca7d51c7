using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A loaded asset bundle with the assets already taken out of it, by name.
/// </summary>
public class AssetBundleContainer
{
	public AssetBundle ThisAssetBundle;
	public string BundleName;
	public Dictionary<string, Object> BundleObjects = new Dictionary<string, Object>();

	/// <summary>
	/// The asset taken out under name, or null when it has not been.
	/// </summary>
	public Object GetObject(string name)
	{
		Object obj;
		BundleObjects.TryGetValue(name, out obj);
		return obj;
	}

	public void AddObject(string name, Object obj)
	{
		BundleObjects[name] = obj;
	}
}
