// Stand-in for NGUI's UILabel: holds its text and style.
public class UILabel : UIWidget
{
	public enum Effect
	{
		None,
		Shadow,
	}

	public string text = "";
	// The game's additions: the key a label's text is translated from, and its Korean text.
	public string LocalizeKey = "";
	public string LocalizeText = "";
	public int fontSize = 16;
	public Effect effectStyle = Effect.None;
}
