using System;
using UnityEngine;

public static class GameObjectExtension
{
	/// <summary>
	/// The call runs on go, so it is dropped when go is destroyed first.
	/// </summary>
	public static void delayCall(this GameObject go, float delay, Action action)
	{
		DelayedCall runner = go.GetComponent<DelayedCall>();
		if (runner == null)
			runner = go.AddComponent<DelayedCall>();
		runner.Call(delay, action);
	}

	/// <summary>
	/// Sets the render queue of every material under go.
	/// </summary>
	public static void setRenderQ(this GameObject go, int renderQ)
	{
		foreach (Renderer r in go.GetComponentsInChildren<Renderer>(true))
		{
			foreach (Material m in r.sharedMaterials)
			{
				if (m != null)
					m.renderQueue = renderQ;
			}
		}
	}

	public static T GetComponentRecursively<T>(this GameObject go)
	{
		return UI_Utill.GetComponentRecursively<T>(go);
	}

	public static T GetComponentToParent<T>(this GameObject go) where T : Component
	{
		return UI_Utill.GetComponentToParent<T>(go);
	}
}
