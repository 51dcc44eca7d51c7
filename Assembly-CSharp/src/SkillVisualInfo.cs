using UnityEngine;
using System.Collections.Generic;
using Dalsanex.Net.Constants;

// How a skill is shown: the animation, its sound, the projectile and the effect of each event key.
// Keyed by the skill id (SkillVisualData).
public class SkillVisualInfo : BasicSkillVisualInfo
{
	public string	AnimClip;
	public string	Sound;
	public string	Projectile;			// projectile prefab, for the projectile cast styles
	public float	ProjectileSpeed;	// units per second; below 1 the projectile uses its default
	public string	CastStyle;
	public string	CastPosition;

	public List<KeyInfo> Keys = new List<KeyInfo>();

	public CastStyles eCastStyle { get { return CastStyle.ParseEnum<CastStyles>(); } }
	public CastPositions eCastPosition { get { return CastPosition.ParseEnum<CastPositions>(); } }

	// Null when the key has no effect of its own.
	public KeyInfo GetKey(string key)
	{
		return Keys.Find(k => k.Key == key);
	}
}
