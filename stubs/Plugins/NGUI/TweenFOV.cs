// Stand-in for NGUI's TweenFOV: moves the camera's field of view from one angle to another.
using UnityEngine;

public class TweenFOV : UITweener
{
	public float from = 45f;
	public float to = 45f;

	// The object's TweenFOV, set to run from the camera's current field of view to fov over duration.
	public static TweenFOV Begin(GameObject go, float duration, float to)
	{
		TweenFOV comp = Begin<TweenFOV>(go, duration);
		comp.from = comp.GetComponent<Camera>().fieldOfView;
		comp.to = to;
		if (duration <= 0f)
		{
			comp.Sample(1f);
			comp.enabled = false;
		}
		return comp;
	}

	protected override void OnUpdate(float factor)
	{
		GetComponent<Camera>().fieldOfView = Mathf.Lerp(from, to, factor);
	}
}
