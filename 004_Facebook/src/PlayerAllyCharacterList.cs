using System.Collections.Generic;

/// <summary>
/// The signed-in player's ally characters.
/// </summary>
public static class PlayerAllyCharacterList
{
	static List<CAlly> ms_AllyCharacterList = new List<CAlly>();
	// The allies HideAll(true) hid, shown again by HideAll(false).
	static List<CAlly> ms_HiddenList = new List<CAlly>();

	/// <summary>
	/// Hides the allies on show (a scene of its own, like the gacha, takes the screen), or shows
	/// again those it hid.
	/// </summary>
	public static void HideAll(bool hide)
	{
		if (hide)
		{
			foreach (CAlly ally in ms_AllyCharacterList)
			{
				if (ally != null && ally.IsActive)
				{
					ally.SetActive(false);
					ms_HiddenList.Add(ally);
				}
			}
		}
		else
		{
			foreach (CAlly ally in ms_HiddenList)
			{
				if (ally != null)
					ally.SetActive(true);
			}
			ms_HiddenList.Clear();
		}
	}
}
