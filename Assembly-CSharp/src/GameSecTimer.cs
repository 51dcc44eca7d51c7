using UnityEngine;

/// <summary>
/// Sends "SecTimerUnScaled" (data: the whole seconds passed, an int) once a second of unscaled game
/// time, which the lobby and field timers count down on. A long stall sends the seconds it missed
/// in one event.
/// </summary>
public class GameSecTimer : MonoSingleton<GameSecTimer>
{
	bool m_IsRunning = false;
	float m_Elapsed = 0f;

	public void startSecTimer()
	{
		if (m_IsRunning)
			return;
		m_IsRunning = true;
		m_Elapsed = 0f;
	}

	void Update()
	{
		if (!m_IsRunning)
			return;

		m_Elapsed += Time.unscaledDeltaTime;
		if (m_Elapsed < 1f)
			return;

		int seconds = (int)m_Elapsed;
		m_Elapsed -= seconds;
		EventManager.dispatchEvent("SecTimerUnScaled", seconds);
	}
}
