using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Runs an action after a delay in game time.
/// </summary>
public class DelayedCall : MonoBehaviour
{
	static DelayedCall ms_Runner;

	// Runs on a shared object of the scene, so a scene change drops the calls still waiting.
	public static void delayCall(float delay, Action action)
	{
		if (ms_Runner == null)
		{
			ms_Runner = new GameObject("DelayedCall").AddComponent<DelayedCall>();
		}
		ms_Runner.Call(delay, action);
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
}
