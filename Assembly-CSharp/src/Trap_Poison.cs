/*
 * Trap subclass that adds nothing to the base trap.
 */
using UnityEngine;

public class Trap_Poison : Trap {

}
