// Stand-in for NGUI's UIDrawCall: nothing is drawn, so a panel has none; holds the clipping modes.
using UnityEngine;

public class UIDrawCall : MonoBehaviour
{
	public enum Clipping
	{
		None = 0,
		TextureMask = 1,
		SoftClip = 3,
		ConstrainButDontClip = 4,
	}
}
