using UnityEngine;

// What the hit logic needs of a skill's visuals: how many hit keys its animation fires.
public class BasicSkillVisualInfo : GameInfo
{
	// The server's damage is split over this many hits (hit1..hitN).
	public int		HitCount = 1;
}
