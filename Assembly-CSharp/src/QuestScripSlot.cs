using UnityEngine;

// One line of a quest's script log (QuestScriptList): who says it and what.
public class QuestScripSlot : MonoBehaviour
{
	public UILabel m_lblName;
	public UILabel m_lblLines;

	// The speaker is the NPC of the line's npcID, or the player for the hero's art; narration names nobody.
	public void SetData(SpeechInfo info)
	{
		NPC_Info npc = NPC_Data.GetData(info.npcID);
		string heroArt = UI_Utill.GetJobBaseTxtrName(PlayerHeros.Player);
		if (npc != null)
			m_lblName.text = npc.Name;
		else if (heroArt.Length > 0 && !string.IsNullOrEmpty(info.Speaker) && info.Speaker.StartsWith(heroArt))
			m_lblName.text = PlayerHeros.Player.Status.NAME;
		else
			m_lblName.text = string.Empty;
		m_lblLines.text = info.Lines;
	}
}
