/*
 * Component type with no members; attaching it adds no behavior.
 */
using UnityEngine;
using Dalsanex.Net;

public class TrapBamboo : MonoBehaviour {
	
}
