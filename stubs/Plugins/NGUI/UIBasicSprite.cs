// Stand-in for NGUI's UIBasicSprite: holds how it is flipped and how much of it is filled.
using UnityEngine;

public class UIBasicSprite : UIWidget
{
	public enum Flip
	{
		Nothing,
		Horizontally,
		Vertically,
		Both,
	}

	public Flip flip = Flip.Nothing;
	[SerializeField] float m_FillAmount = 1f;

	// 0 to 1, as NGUI clamps it.
	public float fillAmount
	{
		get { return m_FillAmount; }
		set { m_FillAmount = Mathf.Clamp01(value); }
	}
}
