// Stand-in for NGUI's UICamera: the ray of the current touch.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public static Ray currentRay;
}
