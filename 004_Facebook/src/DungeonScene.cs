using fastJSON;
using Dalsanex.Net.Constants;
using UnityEngine;

/// <summary>
/// The dungeon scene (a map's scene, with its battle scene added); Instance is set while it is up.
/// ms_MapInfo is the map being played, from entry until the player has left the field service.
/// </summary>
public class DungeonScene : Scene
{
	public static DungeonScene Instance { get; private set; }
	public static MapInfo ms_MapInfo;

	/// <summary>
	/// True while the map being played is an open field rather than a quest dungeon.
	/// </summary>
	public static bool IsOpenField
	{
		get { return ms_MapInfo != null && ms_MapInfo.eType == MapTypes.Field; }
	}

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

	protected override void InitScene()
	{
		DungeonPanel.Create();
		// The battle HUD waits hidden until a battle starts.
		BattlePanel.Create().gameObject.SetActive(false);

		BattleManager battleManager = gameObject.AddComponent<BattleManager>();
		battleManager.On_BattleEnd = OnBattleEnd;
		battleManager.On_BattleLeave = OnBattleLeave;

		// The field's players who came while the map loaded take their places.
		OtherPlayerManager.instance.Initilize();

		// The map's field objects and traps take their states from the map data.
		GameObject field = RandomTile.ms_Instance.gameObject;
		TriggerManager.Initialize(RandomTile.ms_MapDataJson.GetArray("objects"), field);
		TrapManager.Initialize(RandomTile.ms_MapDataJson.GetArray("traps"), field);

		PlayDungeonSound("World");
	}

	/// <summary>
	/// A quest's fight won completes the quest; lost, the quest ends (retired unless its goal is met). An open
	/// field goes on after its fights.
	/// </summary>
	void OnBattleEnd(bool isWin)
	{
		if (IsOpenField)
			return;
		if (isWin)
			QuestManager.QuestComplete();
		else
			QuestManager.QuestEnd();
	}

	void OnBattleLeave(BattleLeaveTypes leaveType)
	{
		OnBattleEnd(false);
	}

	/// <summary>
	/// The music of the map for "World" (walking the field), or the battle music for "Battle".
	/// </summary>
	public static void PlayDungeonSound(string type)
	{
		if (type == "World" && ms_MapInfo != null && !ms_MapInfo.Bgm.IsNullOrEmpty())
			AudioLive.PlayBgMusic(ms_MapInfo.Bgm, 0f, 1f);
		else
			AudioLive.PlayBgMusic("bgm_" + type, 0f, 1f);
	}

	/// <summary>
	/// The reply to leaving the field service: the player is out of the map.
	/// </summary>
	public static void RECV_LeaveFieldService(int rcode, JsonData data)
	{
		if (rcode != 0)
		{
			A2X.LogError("RECV_LeaveFieldService : " + rcode);
			return;
		}
		ms_MapInfo = null;
		RandomTile.ms_MapDataJson = null;
	}

	/// <summary>
	/// Back to the lobby: the lobby loads, then the dungeon's leftovers are cleared and the field
	/// service is left.
	/// </summary>
	public void LeaveDungeon()
	{
		AutoFade.LoadLevelWithLoadingScene(PLAYER_SCENE.Lobby.ToString(), 0f, 1f, 0f, Color.black, () =>
		{
			PlayerHeros.EndDungeon();
			DungeonDataPreLoading.Clear();
			BattleGainItemUI.ClearCount();
			PlayerInventory.ClearCacheData();
			AudioLive.UnloadClips();
			Time.timeScale = 1f * PopDebug.DebugTimeScale;

			ClientNet.webSocket.REQ_Dungeon_Leave(RECV_LeaveFieldService);
		});
	}

	/// <summary>
	/// Another player started a fight with a field monster: the player turns to the monster, when
	/// it is here, and fights on the field until the battle end puts it back to standing.
	/// </summary>
	public void OtherUserBattleStart(CActor actor, int monster_object_id)
	{
		CActor monster = CActor.AllActorList.Find(a => a != actor && a.BattleObjectId == monster_object_id);
		if (monster != null)
			actor.LookAtTarget(monster.gameObject);
		actor.FieldBattle();
	}
}
