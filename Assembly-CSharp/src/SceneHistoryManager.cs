using System.Collections.Generic;
using UnityEngine.SceneManagement;

/// <summary>
/// The scenes the player went through, in order: each change of the active scene is noted, by a
/// check every frame and on each question.
/// </summary>
public class SceneHistoryManager : MonoSingleton<SceneHistoryManager>
{
	List<string> m_History = new List<string>();

	/// <summary>
	/// The scene before the active one, or empty when none was seen.
	/// </summary>
	public static string GetPrevScene()
	{
		List<string> history = instance.m_History;
		instance.Note();
		return history.Count >= 2 ? history[history.Count - 2] : string.Empty;
	}

	void Update()
	{
		Note();
	}

	void Note()
	{
		string active = SceneManager.GetActiveScene().name;
		if (m_History.Count == 0 || m_History[m_History.Count - 1] != active)
			m_History.Add(active);
	}
}
