// Stand-in for NGUI's UITweener: moves a value from its start to its end over its duration (real time, as NGUI
// tweens ignore the time scale), eased by its method; on reaching the end it stops and runs onFinished.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method
	{
		Linear,
		EaseIn,
		EaseOut,
	}

	public Method method = Method.Linear;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	float m_Factor;
	bool m_Forward = true;

	// How far along the tween is, 0 at the start and 1 at the end; setting it moves the value there.
	public float tweenFactor
	{
		get { return m_Factor; }
		set
		{
			m_Factor = Mathf.Clamp01(value);
			Sample(m_Factor);
		}
	}

	// The object's tween of type T (added if it has none), set to run forward from its start over duration.
	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null)
			comp = go.AddComponent<T>();
		comp.duration = duration;
		comp.m_Factor = 0f;
		comp.m_Forward = true;
		comp.enabled = true;
		return comp;
	}

	// Replaces the finished callbacks with this one.
	public void SetOnFinished(Action callback)
	{
		onFinished.Clear();
		onFinished.Add(new EventDelegate(callback));
	}

	public void PlayForward()
	{
		Play(true);
	}

	// The game's variant: optionally back to the start first.
	public void PlayForward(bool resetToBeginning)
	{
		if (resetToBeginning)
		{
			m_Factor = 0f;
			Sample(0f);
		}
		Play(true);
	}

	// Back to the end it starts from in its current direction: the start when playing forward, the end in reverse.
	public void ResetToBeginning()
	{
		m_Factor = m_Forward ? 0f : 1f;
		Sample(m_Factor);
	}

	public void PlayReverse()
	{
		Play(false);
	}

	// Runs on from where the tween is, toward the end (forward) or the start (reverse).
	void Play(bool forward)
	{
		m_Forward = forward;
		enabled = true;
	}

	void Update()
	{
		float step = duration > 0f ? Time.unscaledDeltaTime / duration : 1f;
		m_Factor += m_Forward ? step : -step;
		if (m_Factor >= 1f || m_Factor <= 0f)
		{
			m_Factor = Mathf.Clamp01(m_Factor);
			Sample(m_Factor);
			enabled = false;
			EventDelegate.Execute(onFinished);
		}
		else
			Sample(m_Factor);
	}

	protected void Sample(float factor)
	{
		if (method == Method.EaseIn)
			factor = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - factor));
		else if (method == Method.EaseOut)
			factor = Mathf.Sin(0.5f * Mathf.PI * factor);
		OnUpdate(factor);
	}

	protected abstract void OnUpdate(float factor);
}
