using UnityEngine;

// A party member's card in the team view: name and level, and the mark of the character the lobby
// shows (the account's leader) while the viewer choice is on.
public class ActorInfo : MonoBehaviour
{
	public UILabel m_lblName;
	public UILabel m_lblLevel;
	public GameObject m_goViewer;

	// The member shown; set by SetActor, never wired in the prefab.
	[System.NonSerialized]
	public CAlly m_Actor;

	public static ActorInfo Create(Transform parent)
	{
		GameObject go = NGUIScene.AddChild("Prefabs/In_Asset/NGUI/PartyManager/ActorInfo", parent);
		return go.GetComponent<ActorInfo>();
	}

	// A null actor empties the card.
	public void SetActor(CAlly actor)
	{
		m_Actor = actor;
		if (actor == null)
		{
			m_lblName.text = string.Empty;
			m_lblLevel.text = string.Empty;
			m_goViewer.SetActive(false);
			return;
		}
		m_lblName.text = actor.Status.NAME;
		m_lblLevel.text = "Lv " + actor.Status.LV;
	}

	public void CheckViewerSet(bool isShow)
	{
		m_goViewer.SetActive(isShow && m_Actor != null && m_Actor.Status.CHARID == PlayerHeros.Account.leader);
	}
}
