// Stand-in for UnityEngine.HideFlags: how an object shows in the editor; held on the object only.
using System;

namespace UnityEngine
{
	[Flags]
	public enum HideFlags
	{
		None = 0,
		HideInHierarchy = 1,
	}
}
