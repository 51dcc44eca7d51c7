// Stand-in for NGUI's UIBasicSprite: holds how it is flipped.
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
}
