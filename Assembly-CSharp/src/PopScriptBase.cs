using System.Collections;
using UnityEngine;

// Base of the dialogue popups: three speaker places (left, centre, right), each with a name label
// and a card, and the text box that types a line out. A touch on the popup shows the whole line at
// once, and a touch on a whole line moves on.
public class PopScriptBase : A2X_PopupBase
{
	const float TYPE_TIME = 0.03f;		// seconds per character

	public UILabel m_lblTitleLeft;
	public UILabel m_lblTitleCenter;
	public UILabel m_lblTitleRight;
	public UITexture m_jobCardLeft;
	public UITexture m_jobCardCenter;
	public UITexture m_jobCardRight;

	public UILabel m_Text;
	// Shown while a whole line waits for the touch.
	public GameObject m_Hand;

	// By place: 0 left, 1 centre, 2 right.
	protected UILabel[] m_lblTitles;
	protected UITexture[] m_jobCardImage;

	protected bool m_isTouch = false;

	static readonly string[] ms_Moods = { "_annoy", "_happy", "_awkward", "_basic", "_cry", "_angry" };

	protected virtual void Awake()
	{
		m_lblTitles = new UILabel[] { m_lblTitleLeft, m_lblTitleCenter, m_lblTitleRight };
		m_jobCardImage = new UITexture[] { m_jobCardLeft, m_jobCardCenter, m_jobCardRight };
	}

	protected virtual void Start()
	{
		m_Hand.SetActive(false);
	}

	// Shows the speaker at its place ("Left", "Center" or "Right"): name and card, tinted. No speaker
	// is the narration, with nobody shown.
	protected void SetOneImage(string site, string speaker, Color tint)
	{
		if (string.IsNullOrEmpty(speaker))
		{
			return;
		}

		int index = 1;
		if (site == "Left")
		{
			index = 0;
		}
		else if (site == "Right")
		{
			index = 2;
		}

		m_lblTitles[index].gameObject.SetActive(true);
		m_lblTitles[index].text = GetSpeakerName(speaker);

		UITexture card = m_jobCardImage[index];
		card.gameObject.SetActive(true);
		card.mainTexture = ResourceDB.GetResource<Texture2D>(speaker, "textures");
		card.color = tint;
	}

	// The player's name for the hero's art (H001…), otherwise the NPC's, the mood taken off
	// ("NPC_Smith_happy" is NPC_Smith).
	string GetSpeakerName(string speaker)
	{
		string heroArt = UI_Utill.GetJobBaseTxtrName(PlayerHeros.Player);
		if (heroArt.Length > 0 && speaker.StartsWith(heroArt))
		{
			return PlayerHeros.Player.Status.NAME;
		}

		string npcId = speaker;
		foreach (string mood in ms_Moods)
		{
			npcId = npcId.Replace(mood, string.Empty);
		}
		NPC_Info npc = NPC_Data.GetData(npcId);
		return npc != null ? npc.Name : string.Empty;
	}

	// Types the line out; a touch shows it whole. Then waits for a touch on the whole line.
	protected IEnumerator setTextScript(string msg)
	{
		for (int i = 1; i <= msg.Length && m_isTouch == false; ++i)
		{
			m_Text.text = msg.Substring(0, i);
			yield return new WaitForSeconds(TYPE_TIME);
		}
		m_Text.text = msg;
		m_isTouch = false;

		m_Hand.SetActive(true);
		while (m_isTouch == false)
		{
			yield return null;
		}
		m_isTouch = false;
		m_Hand.SetActive(false);
	}

	// NGUI's click on the popup's full-screen collider.
	void OnClick()
	{
		m_isTouch = true;
	}
}
