// Stand-in for Unity Standard Assets' TwirlEffect: a plain holder of its settings; it renders nothing.
using UnityEngine;

public class TwirlEffect : ImageEffectBase
{
	public Vector2 radius = new Vector2(0.3f, 0.3f);
	public float angle = 50f;
}
