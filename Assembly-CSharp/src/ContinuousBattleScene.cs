using UnityEngine;

/// <summary>
/// The scene of a quest's battles fought one after another; Instance is set while it is up.
/// </summary>
public class ContinuousBattleScene : Scene
{
	public static ContinuousBattleScene Instance = null;

	void Awake()
	{
		Instance = this;
		DebugButton.Pop();
	}

	void OnDestroy()
	{
		if (Instance == this)
			Instance = null;
	}

	public override void SceneStart()
	{
		Initialize();
	}

	// The dungeon HUD, whose exit ends the quest.
	protected override void InitScene()
	{
		DungeonPanel.Create();
	}

	/// <summary>
	/// Back to the lobby: the lobby loads, then the battles' leftovers are cleared and the field
	/// service is left.
	/// </summary>
	public void ReturnToLobby()
	{
		AutoFade.LoadLevelWithLoadingScene(PLAYER_SCENE.Lobby.ToString(), 0f, 1f, 0f, Color.black, () =>
		{
			PlayerHeros.EndDungeon();
			DungeonDataPreLoading.Clear();
			BattleGainItemUI.ClearCount();
			PlayerInventory.ClearCacheData();
			AudioLive.UnloadClips();
			Time.timeScale = 1f * PopDebug.DebugTimeScale;

			ClientNet.webSocket.REQ_Dungeon_Leave(DungeonScene.RECV_LeaveFieldService);
		});
	}
}
