using UnityEngine;

/// <summary>
/// The dungeon HUD: the chat and what the battles have gained so far. Instance is set while it is up.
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
}
