using System;
using UnityEngine;

/// <summary>
/// One-call NGUI tweens: the object jumps to from and moves to to over duration, then onFinished
/// runs. A new tween on the same object replaces the one running.
/// </summary>
public static class UI_Tweener
{
	public static TweenAlpha TweenAlpha(GameObject go, float duration, float from, float to, Action onFinished = null, UITweener.Method method = UITweener.Method.Linear)
	{
		TweenAlpha tween = UITweener.Begin<TweenAlpha>(go, duration);
		tween.from = from;
		tween.to = to;
		UIWidget widget = go.GetComponent<UIWidget>();
		if (widget != null)
			widget.alpha = from;
		return Start(tween, onFinished, method);
	}

	public static TweenScale TweenScale(GameObject go, float duration, Vector3 from, Vector3 to, Action onFinished = null, UITweener.Method method = UITweener.Method.Linear)
	{
		TweenScale tween = UITweener.Begin<TweenScale>(go, duration);
		tween.from = from;
		tween.to = to;
		go.transform.localScale = from;
		return Start(tween, onFinished, method);
	}

	public static TweenPosition TweenPos(GameObject go, float duration, Vector3 from, Vector3 to, Action onFinished = null, UITweener.Method method = UITweener.Method.Linear)
	{
		TweenPosition tween = UITweener.Begin<TweenPosition>(go, duration);
		tween.from = from;
		tween.to = to;
		go.transform.localPosition = from;
		return Start(tween, onFinished, method);
	}

	static T Start<T>(T tween, Action onFinished, UITweener.Method method) where T : UITweener
	{
		tween.method = method;
		tween.onFinished.Clear();
		if (onFinished != null)
			tween.SetOnFinished(onFinished);
		return tween;
	}
}
