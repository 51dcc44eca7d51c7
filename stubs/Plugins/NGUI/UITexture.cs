// Stand-in for NGUI's UITexture: holds the texture it shows and the UV rectangle of it.
using UnityEngine;

public class UITexture : UIWidget
{
	public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
	public Texture mainTexture;
}
