using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Runs an action after a delay in game time, or after some frames.
/// </summary>
public class DelayedCall : MonoBehaviour
{
	static DelayedCall ms_Runner;

	// Calls run on a shared object of the scene, so a scene change drops the calls still waiting.
	static DelayedCall Runner
	{
		get
		{
			if (ms_Runner == null)
			{
				ms_Runner = new GameObject("DelayedCall").AddComponent<DelayedCall>();
			}
			return ms_Runner;
		}
	}

	// With an owner, the call runs on it instead, so it is dropped when the owner is destroyed first.
	public static void delayCall(float delay, Action action, GameObject owner = null)
	{
		if (owner != null)
			owner.delayCall(delay, action);
		else
			Runner.Call(delay, action);
	}

	public static void onFrameCountCall(int frames, Action action)
	{
		Runner.StartCoroutine(CallAfterFrames(frames, action));
	}

	public void Call(float delay, Action action)
	{
		StartCoroutine(CallAfter(delay, action));
	}

	IEnumerator CallAfter(float delay, Action action)
	{
		yield return new WaitForSeconds(delay);
		action();
	}

	static IEnumerator CallAfterFrames(int frames, Action action)
	{
		for (int i = 0; i < frames; ++i)
			yield return null;
		action();
	}
}
