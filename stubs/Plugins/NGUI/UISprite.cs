// Stand-in for NGUI's UISprite: holds the name of the sprite it shows.
public class UISprite : UIBasicSprite
{
	public string spriteName;
}
