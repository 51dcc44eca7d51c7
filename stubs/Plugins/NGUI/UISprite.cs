// Stand-in for NGUI's UISprite: holds the atlas and the name of the sprite it shows.
using UnityEngine;

public class UISprite : UIBasicSprite
{
	// Serialized but hidden, as in NGUI, so a placeholder sprite gets no placeholder atlas child.
	[HideInInspector, SerializeField] UIAtlas m_Atlas;
	public string spriteName;

	public UIAtlas atlas
	{
		get { return m_Atlas; }
		set { m_Atlas = value; }
	}

	// NGUI sizes the widget to its sprite's pixels and snaps it to whole pixels. The atlases are missing art
	// with no sprite sizes, so the size stays; the position is snapped.
	public void MakePixelPerfect()
	{
		Vector3 pos = transform.localPosition;
		pos.x = Mathf.RoundToInt(pos.x);
		pos.y = Mathf.RoundToInt(pos.y);
		transform.localPosition = pos;
	}
}
