// Stand-in for UnityEngine.AssetBundle: a bundle's assets are missing art here, so a bundle (one fetched with
// WWW.assetBundle) holds no assets: it contains no name, and loading one gives null, at once.
namespace UnityEngine
{
	public class AssetBundle : Object
	{
		public bool Contains(string name)
		{
			return false;
		}

		public T LoadAsset<T>(string name) where T : Object
		{
			return null;
		}

		public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object
		{
			AssetBundleRequest request = new AssetBundleRequest();
			request.asset = LoadAsset<T>(name);
			request.progress = 1f;
			request.isDone = true;
			return request;
		}

		// Nothing was loaded from the bundle, so unloadAllLoadedObjects has nothing to destroy.
		public void Unload(bool unloadAllLoadedObjects)
		{
			m_Destroyed = true;
		}
	}
}
