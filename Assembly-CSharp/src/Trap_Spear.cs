/*
 * Fires by playing the "start" clip on the Animation cached by Trap.
 */
using UnityEngine;

public class Trap_Spear : TimingTrap{
	public override void Excute ()
	{
		m_Animation.Play("start");
    }
}
