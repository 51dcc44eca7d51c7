using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in is one world, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Engine
{
	static Engine()
	{
		EngineLoop.DataFolder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-tests-" + System.Guid.NewGuid().ToString("N"));
	}

	// Runs frames for that much game time.
	public static void Run(float seconds)
	{
		// Counted frame by frame: late in a run, Time.time is too large a float to measure half a second exactly.
		double elapsed = 0;
		do
		{
			EngineLoop.RunFrame();
			elapsed += Time.deltaTime;
		}
		while (elapsed < seconds - 0.0001);
	}

	// Loads an empty scene, so what earlier tests left behind is gone.
	public static void NewScene()
	{
		// A fade an earlier test left running would load its scene in the middle of this one.
		var fade = Object.FindObjectOfType<AutoFade>();
		if (fade != null)
			Object.DestroyImmediate(fade.gameObject);
		// A tutorial an earlier test started (the mailbox's equipItem) runs on the singleton and blocks the screens it names.
		TutorialManager.Stop();
		LocalizeManager.CurrentLanguage = "jpn";
		// A battle's speed or the debug overlay's speeder may have changed it.
		PopDebug.DebugTimeScale = 1f;
		Time.timeScale = 1f;
		EngineLoop.RegisterScene("Empty", () => { });
		SceneManager.LoadScene("Empty");
		EngineLoop.RunFrame();
	}
}
