// Stand-in for NGUI's TweenColor: moves the colour of the object's widget (or else its renderer's material) from one colour to another.
using UnityEngine;

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	protected override void OnUpdate(float factor)
	{
		Color value = Color.Lerp(from, to, factor);
		UIWidget[] widgets = GetComponents<UIWidget>();
		if (widgets.Length > 0)
		{
			widgets[0].color = value;
			return;
		}
		Renderer[] renderers = GetComponents<Renderer>();
		if (renderers.Length > 0)
			renderers[0].material.color = value;
	}
}
