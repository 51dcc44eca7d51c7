// Stand-in for UnityEngine.AssetBundle: no asset bundle can be had here (the patch server and its bundles are
// missing), so a bundle holds no assets: it contains no name, and loading one gives null, at once.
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
