using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Scene change with a fade out and in. Nothing is drawn, so the fade is its time only.
/// </summary>
public class AutoFade : MonoSingleton<AutoFade>
{
	// The scene that shows the loading screen while a level loads (LoadingScene on the object "LoadingScene").
	const string LoadingSceneName = "Loading";

	// Runs once, when the fade in under way (or the next one) ends.
	public Action onComplete;

	bool m_Fading;

	/// <summary>
	/// Fades out to black at once, loads level, then fades in.
	/// </summary>
	public static void LoadLevel(string level, float fadeOutTime, float fadeInTime)
	{
		LoadLevel(level, 0f, fadeOutTime, fadeInTime, Color.black);
	}

	public static void LoadLevel(string level, float delay, float fadeOutTime, float fadeInTime, Color color)
	{
		if (instance.m_Fading)
			return;
		instance.StartCoroutine(instance.Fade(level, delay, fadeOutTime, fadeInTime));
	}

	/// <summary>
	/// Fades out, shows the loading scene and starts it loading level, then runs onLoad and fades in. What callers
	/// set for the loading scene right after this call (its map info, queue) is in place when it starts.
	/// </summary>
	public static void LoadLevelWithLoadingScene(string level, float delay, float fadeOutTime, float fadeInTime, Color color, Action onLoad = null)
	{
		if (instance.m_Fading)
			return;
		LoadingScene.ms_AdditiveLevelName = level;
		instance.StartCoroutine(instance.FadeToLoading(delay, fadeOutTime, fadeInTime, onLoad));
	}

	/// <summary>
	/// After delay, fades out (with the main camera's postEffect image effect on, when one is named), runs
	/// onFadeOut to its end, then fades in.
	/// </summary>
	public static void StarDelayFade(float delay, float fadeOutTime, float fadeInTime, Color color, Func<IEnumerator> onFadeOut, string postEffect)
	{
		instance.StartCoroutine(instance.DelayFade(delay, fadeOutTime, fadeInTime, onFadeOut, postEffect));
	}

	IEnumerator Fade(string level, float delay, float fadeOutTime, float fadeInTime)
	{
		m_Fading = true;
		yield return new WaitForSeconds(delay + fadeOutTime);
		SceneManager.LoadScene(level);
		yield return null;
		yield return new WaitForSeconds(fadeInTime);
		EndFade();
	}

	IEnumerator FadeToLoading(float delay, float fadeOutTime, float fadeInTime, Action onLoad)
	{
		m_Fading = true;
		yield return new WaitForSeconds(delay + fadeOutTime);
		SceneManager.LoadScene(LoadingSceneName);
		// The scene is built at the end of the frame.
		yield return null;
		LoadingScene.StartLoadLevel();
		if (onLoad != null)
			onLoad();
		yield return new WaitForSeconds(fadeInTime);
		EndFade();
	}

	IEnumerator DelayFade(float delay, float fadeOutTime, float fadeInTime, Func<IEnumerator> onFadeOut, string postEffect)
	{
		m_Fading = true;
		yield return new WaitForSeconds(delay);
		Behaviour effect = null;
		if (!string.IsNullOrEmpty(postEffect) && Camera.main != null)
		{
			effect = Camera.main.GetComponent(postEffect) as Behaviour;
			if (effect != null)
				effect.enabled = true;
		}
		yield return new WaitForSeconds(fadeOutTime);
		if (onFadeOut != null)
			yield return StartCoroutine(onFadeOut());
		if (effect != null)
			effect.enabled = false;
		yield return new WaitForSeconds(fadeInTime);
		EndFade();
	}

	void EndFade()
	{
		m_Fading = false;
		Action complete = onComplete;
		onComplete = null;
		if (complete != null)
			complete();
	}
}
