/*
 * Lets other scripts attach two untyped values to a GameObject.
 */
using UnityEngine;

public class ExtraVariable : MonoBehaviour {

	public object extra1;
	public object extra2;
}
