using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The signed-in player's ally characters.
/// </summary>
public static class PlayerAllyCharacterList
{
	static List<CAlly> ms_AllyCharacterList = new List<CAlly>();
	// The allies HideAll(true) hid, shown again by HideAll(false).
	static List<CAlly> ms_HiddenList = new List<CAlly>();

	public static List<CAlly> AllyCharacterList
	{
		get { return ms_AllyCharacterList; }
	}

	/// <summary>
	/// Keeps the ally (its object lives across scenes, as the hero's does); isHide puts it out of
	/// sight until a party or team view shows it.
	/// </summary>
	public static void Add(CAlly ally, bool isHide)
	{
		Object.DontDestroyOnLoad(ally.gameObject);
		if (isHide)
			ally.SetActive(false);
		ms_AllyCharacterList.Add(ally);
	}

	/// <summary>
	/// The ally of that character id (the server's item_id), or null.
	/// </summary>
	public static CAlly Find(string charId)
	{
		return ms_AllyCharacterList.Find(ally => ally.Status.CHARID == charId);
	}

	/// <summary>
	/// Drops every ally and its object.
	/// </summary>
	public static void Clear()
	{
		foreach (CAlly ally in ms_AllyCharacterList)
		{
			if (ally != null)
				Object.Destroy(ally.gameObject);
		}
		ms_AllyCharacterList.Clear();
		ms_HiddenList.Clear();
	}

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
