using UnityEngine;

/// <summary>
/// Base of the game's own tweens: moves a factor from 0 to 1 over duration (real time, like the
/// NGUI tweens), eased by method, then stops.
/// </summary>
public abstract class TELSAVANTweener : MonoBehaviour
{
	public enum Method
	{
		Linear,
		EaseIn,
	}

	public Method method = Method.Linear;
	public float duration = 1f;
	float m_Factor;

	/// <summary>
	/// Starts again from 0.
	/// </summary>
	protected void Restart(float duration)
	{
		this.duration = duration;
		m_Factor = 0f;
		enabled = true;
	}

	void Update()
	{
		m_Factor = duration > 0f ? Mathf.Min(1f, m_Factor + Time.unscaledDeltaTime / duration) : 1f;
		// EaseIn starts slow; both methods give exactly 1 at the end.
		float factor = m_Factor;
		if (method == Method.EaseIn)
			factor = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - factor));
		OnUpdate(factor);
		if (m_Factor >= 1f)
			enabled = false;
	}

	protected abstract void OnUpdate(float factor);
}
