using UnityEngine;

/// <summary>
/// The dungeon HUD: the chat, what the battles have gained so far (in an open field, its button opens the field's
/// bag) and the way out. Instance is set while it is up.
/// </summary>
public class DungeonPanel : MonoBehaviour
{
	public static DungeonPanel Instance = null;

	public ChatDialog m_ChatDialog;
	public GameObject m_BattleGainItemUI;

	public static DungeonPanel Create()
	{
		GameObject go = NGUIScene.AddChild("Prefabs/In_Asset/UI/Dungeon/DungeonPanel", true);
		go.name = "DungeonPanel";
		DungeonPanel panel = go.GetComponent<DungeonPanel>();
		if (panel == null)
			panel = go.AddComponent<DungeonPanel>();
		return panel;
	}

	void Awake()
	{
		Instance = this;
	}

	void OnDestroy()
	{
		if (Instance == this)
			Instance = null;
	}

	/// <summary>
	/// The gains' button: in an open field, the field's bag.
	/// </summary>
	public void OnClickBag()
	{
		if (DungeonScene.IsOpenField)
			PopOpenFieldInven.Pop(this);
	}

	/// <summary>
	/// The way out: an open field is left with what its bag gathered; a quest ends (retired unless its goal is met).
	/// </summary>
	public void OnClickExit()
	{
		if (DungeonScene.IsOpenField)
			PopOpenFieldExit.Pop(null);
		else
			QuestManager.QuestEnd();
	}
}
