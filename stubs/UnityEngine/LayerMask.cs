// Stand-in for UnityEngine.LayerMask: Unity's built-in layers, and the project's own from 8 up in order of first use.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct LayerMask
	{
		static List<string> ms_Layers = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName))
				return -1;
			if (!ms_Layers.Contains(layerName))
				ms_Layers.Add(layerName);
			return ms_Layers.IndexOf(layerName);
		}
	}
}
