using UnityEngine;

// The effect a skill plays on one animation event key ("attack", "target", "hit1", ...).
public class KeyInfo : KeyEffectInfo
{
	public string	Key;
}
