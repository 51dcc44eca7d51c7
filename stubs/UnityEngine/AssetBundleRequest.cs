// Stand-in for UnityEngine.AssetBundleRequest: an asset loading from a bundle; asset is set once it is done.
namespace UnityEngine
{
	public class AssetBundleRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}
}
