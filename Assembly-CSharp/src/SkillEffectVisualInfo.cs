using UnityEngine;

// The visuals of a skill effect (SkillEffectInfo.AniId): its effects and the stand pose it gives.
public class SkillEffectVisualInfo : StateEffectVisualInfo
{
	// Stand animation while the effect lasts; empty keeps the normal pose.
	public string	AnimClip;
}
