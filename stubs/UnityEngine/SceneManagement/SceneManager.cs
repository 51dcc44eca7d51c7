// Stand-in for UnityEngine.SceneManagement.SceneManager: scenes swap at the end of the frame through the builders the host registered.
namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName)
		{
			EngineLoop.LoadScene(sceneName);
		}
	}
}
