using System;
using UnityEngine;

/// <summary>
/// The red dots that mark something new or ready: counts behind them and their refresh.
/// </summary>
public static class RedDotMgr
{
	/// <summary>
	/// How many units of an NPC's production are ready since last_at: one per GenMinute minutes,
	/// at most AmountMax.
	/// </summary>
	public static int getProduceCount(ItemProduceInfo info, string last_at)
	{
		TimeSpan elapsed = DateTime.Now - DateTime.Parse(last_at);
		int count = (int)(elapsed.TotalMinutes / info.GenMinute);
		return Mathf.Clamp(count, 0, info.AmountMax);
	}

	/// <summary>
	/// Has every red dot on the UI, shown or hidden, check its state again.
	/// </summary>
	public static void UpdateAllList()
	{
		foreach (RedDot redDot in NGUIScene.guiRoot.GetComponentsInChildren<RedDot>(true))
			redDot.UpdateData();
	}
}
