using UnityEngine;
using System.Collections.Generic;

// The effects a state effect shows: one played when it starts, one kept while it lasts.
public class StateEffectVisualInfo : GameInfo
{
	public enum PlayTypes
	{
		Start,
		Loop
	}

	// Keyed by the PlayTypes name; null when the record shows no effect.
	public Dictionary<string, KeyEffectInfo> EffectInfo;

	// Null when there is no effect for that play type.
	public KeyEffectInfo GetEffectInfo(PlayTypes type)
	{
		if (EffectInfo == null)
			return null;

		KeyEffectInfo info = null;
		EffectInfo.TryGetValue(type.ToString(), out info);
		return info;
	}
}
