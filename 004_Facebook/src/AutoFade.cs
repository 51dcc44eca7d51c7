using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Scene change with a fade out and in. Nothing is drawn, so the fade is its time only.
/// </summary>
public class AutoFade : MonoSingleton<AutoFade>
{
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

	IEnumerator Fade(string level, float delay, float fadeOutTime, float fadeInTime)
	{
		m_Fading = true;
		yield return new WaitForSeconds(delay + fadeOutTime);
		SceneManager.LoadScene(level);
		yield return null;
		yield return new WaitForSeconds(fadeInTime);
		m_Fading = false;
	}
}
