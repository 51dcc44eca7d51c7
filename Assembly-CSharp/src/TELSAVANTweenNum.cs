using System;
using UnityEngine;

/// <summary>
/// Tweens a number from one value to another and hands each value to its callbacks.
/// </summary>
public class TELSAVANTweenNum : TELSAVANTweener
{
	public float from;
	public float to = 1f;
	Action<float> m_OnValue;

	/// <summary>
	/// The object's number tween (added if it has none), restarted with no callbacks.
	/// </summary>
	public static TELSAVANTweenNum Begin(GameObject go, float duration, float from, float to)
	{
		TELSAVANTweenNum tween = go.GetComponent<TELSAVANTweenNum>();
		if (tween == null)
			tween = go.AddComponent<TELSAVANTweenNum>();
		tween.from = from;
		tween.to = to;
		tween.m_OnValue = null;
		tween.Restart(duration);
		return tween;
	}

	public void AddCallback(Action<float> onValue)
	{
		m_OnValue += onValue;
	}

	protected override void OnUpdate(float factor)
	{
		if (m_OnValue != null)
			m_OnValue(Mathf.Lerp(from, to, factor));
	}
}
