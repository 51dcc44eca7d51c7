// Stand-in for UnityEngine.SceneManagement.LoadSceneMode: whether a load replaces the loaded scenes or adds to them.
namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode
	{
		Single = 0,
		Additive = 1,
	}
}
