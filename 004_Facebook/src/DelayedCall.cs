using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Runs an action after a delay in game time.
/// </summary>
public class DelayedCall : MonoBehaviour
{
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
