// Stand-in for UnityEngine.SceneManagement.SceneManager: scenes swap at the end of the frame through the builders the host registered.
namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName)
		{
			LoadScene(sceneName, LoadSceneMode.Single);
		}

		// Additive: built at the end of the frame beside the loaded scenes, which stay; the active scene stays too.
		public static void LoadScene(string sceneName, LoadSceneMode mode)
		{
			EngineLoop.LoadScene(sceneName, mode == LoadSceneMode.Additive);
		}

		// Loaded at the end of the frame, like LoadScene, but only once allowSceneActivation is true; null for a
		// scene the host has not registered.
		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			return LoadSceneAsync(sceneName, LoadSceneMode.Single);
		}

		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
		{
			return EngineLoop.LoadSceneAsync(sceneName, mode == LoadSceneMode.Additive);
		}

		// At once: destroys the objects of that loaded scene; false when it isn't loaded.
		public static bool UnloadScene(string sceneName)
		{
			return EngineLoop.UnloadScene(sceneName);
		}

		public static Scene GetActiveScene()
		{
			return new Scene(EngineLoop.ActiveScene);
		}
	}
}
