// Stand-in for NGUI's UITweener: runs from start to end over its duration in game time.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	float m_Factor;

	public void PlayForward(bool resetToBeginning)
	{
		if (resetToBeginning)
			m_Factor = 0f;
		enabled = true;
	}

	void Update()
	{
		m_Factor = duration > 0f ? Mathf.Clamp01(m_Factor + Time.deltaTime / duration) : 1f;
		OnUpdate(m_Factor);
		if (m_Factor >= 1f)
			enabled = false;
	}

	protected abstract void OnUpdate(float factor);
}
