// Stand-in for NGUI's UISprite.
public class UISprite : UIWidget
{
}
