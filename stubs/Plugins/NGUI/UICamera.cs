// Stand-in for NGUI's UICamera: the ray of the current touch, and the object under it.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public static Ray currentRay;
	// What the touch is over (set by the host's input).
	public static GameObject hoveredObject;
}
