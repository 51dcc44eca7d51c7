// Stand-in for NGUI's SpringPanel: eases a panel's local position toward a target each frame, moving its clip offset the opposite way, then disables itself and calls onFinished.
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class SpringPanel : MonoBehaviour
{
	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	// Called once the panel has reached its target.
	public System.Action onFinished;

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null)
			sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.enabled = true;
		return sp;
	}

	void Update()
	{
		UIPanel panel = GetComponent<UIPanel>();
		Transform trans = transform;
		Vector3 before = trans.localPosition;
		Vector3 after = NGUIMath.SpringLerp(before, target, strength, Time.unscaledDeltaTime);

		if ((after - target).sqrMagnitude < 0.01f)
		{
			after = target;
			enabled = false;
		}
		trans.localPosition = after;

		Vector3 offset = after - before;
		Vector2 cr = panel.clipOffset;
		cr.x -= offset.x;
		cr.y -= offset.y;
		panel.clipOffset = cr;
		if (!enabled && onFinished != null)
			onFinished();
	}
}
