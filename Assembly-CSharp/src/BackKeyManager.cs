using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The device back key (Escape). Each action keeps a stack of handlers; the key runs the latest
/// one, so the popup opened last closes first.
/// </summary>
public class BackKeyManager : MonoBehaviour
{
	public enum BackKeyAction
	{
		ClosePopup,
	}

	static BackKeyManager ms_Instance;
	static Dictionary<BackKeyAction, List<Action>> ms_Handlers = new Dictionary<BackKeyAction, List<Action>>();

	/// <summary>
	/// Starts listening for the key (once; the listener survives scene loads) with no handler.
	/// </summary>
	public static void Initialize()
	{
		ms_Handlers.Clear();
		if (ms_Instance == null)
		{
			GameObject go = new GameObject("BackKeyManager");
			DontDestroyOnLoad(go);
			ms_Instance = go.AddComponent<BackKeyManager>();
		}
	}

	public static void Subscribe(BackKeyAction action, Action handler)
	{
		List<Action> list;
		if (!ms_Handlers.TryGetValue(action, out list))
		{
			list = new List<Action>();
			ms_Handlers.Add(action, list);
		}
		list.Add(handler);
	}

	/// <summary>
	/// Removes the latest subscription of handler, wherever it is in the stack.
	/// </summary>
	public static void Unsubscribe(BackKeyAction action, Action handler)
	{
		List<Action> list;
		if (!ms_Handlers.TryGetValue(action, out list))
			return;
		int index = list.LastIndexOf(handler);
		if (index >= 0)
			list.RemoveAt(index);
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
			Run(BackKeyAction.ClosePopup);
	}

	static void Run(BackKeyAction action)
	{
		List<Action> list;
		if (!ms_Handlers.TryGetValue(action, out list) || list.Count == 0)
			return;
		list[list.Count - 1]();
	}
}
