// Stand-in for NGUI's UILabel: holds its text and style; clamps the text to its size by a fixed glyph width, as there is no font.
public class UILabel : UIWidget
{
	public enum Effect
	{
		None,
		Shadow,
	}

	public enum Overflow
	{
		ShrinkContent,
		ClampContent,
		ResizeFreely,
		ResizeHeight,
	}

	public string text = "";
	// The game's additions: the key a label's text is translated from, and its Korean text.
	public string LocalizeKey = "";
	public string LocalizeText = "";
	public int fontSize = 16;
	public Effect effectStyle = Effect.None;
	public Overflow overflowMethod = Overflow.ShrinkContent;
	// With ClampContent, text cut off at the end of the space ends in "...".
	public bool overflowEllipsis;

	// The text as it is laid out. With ClampContent only what fits the label's size is kept. There is no font, so
	// a glyph is taken as fontSize wide (half that for ASCII) and a line as fontSize high.
	public string processedText
	{
		get
		{
			if (overflowMethod != Overflow.ClampContent || string.IsNullOrEmpty(text))
				return text;
			int lines = System.Math.Max(1, height / System.Math.Max(1, fontSize));
			float room = (float)width * lines;
			if (Measure(text) <= room)
				return text;
			string suffix = overflowEllipsis ? "..." : "";
			float budget = room - Measure(suffix);
			float used = 0f;
			int end = 0;
			while (end < text.Length && used + GlyphWidth(text[end]) <= budget)
			{
				used += GlyphWidth(text[end]);
				++end;
			}
			return text.Substring(0, end) + suffix;
		}
	}

	float Measure(string s)
	{
		float sum = 0f;
		foreach (char c in s)
			sum += GlyphWidth(c);
		return sum;
	}

	float GlyphWidth(char c)
	{
		return c < 128 ? fontSize * 0.5f : fontSize;
	}
}
