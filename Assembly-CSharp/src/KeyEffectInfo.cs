using UnityEngine;

// One effect of a visual record: the prefab spawned at a dummy of the actor, with its sound.
public class KeyEffectInfo
{
	public string	Effect;		// effect prefab name
	public string	Dummy;		// "*_dummy" node it is placed at, e.g. "body"
	public string	Sound;
	public bool		Rot;		// take the dummy's rotation too
	public bool		Attach;		// parent the effect to the dummy so it follows the actor
	public int		Value;		// effect-specific amount, e.g. the stealth alpha in percent
}
