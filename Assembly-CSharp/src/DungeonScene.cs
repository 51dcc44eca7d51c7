using System.Collections;
using System.Collections.Generic;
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

	BattleManager m_BattleManager;
	// The battle scene's field (Battle/Battle); null when the map has none.
	Transform m_BattleField;
	// Where the hero stood in the field when its fight began.
	Vector3 m_FieldPosition;
	Quaternion m_FieldRotation;

	void Awake()
	{
		Instance = this;
		DebugButton.Pop();
	}

	void OnDestroy()
	{
		if (Instance == this)
			Instance = null;
		WebSocket.UnsubscribeHandler(PacketIds.REQ_DUEL_START, Res_DuelStart);
	}

	public override void SceneStart()
	{
		Initialize();

		// A fight with a field monster comes as the duel's push.
		WebSocket.SubscribeHandler(PacketIds.REQ_DUEL_START, Res_DuelStart);
	}

	protected override void InitScene()
	{
		InitBattleObject();

		DungeonPanel.Create();
		// The battle HUD waits hidden until a battle starts.
		BattlePanel.Create().gameObject.SetActive(false);

		m_BattleManager = gameObject.AddComponent<BattleManager>();
		m_BattleManager.On_BattleEnd = OnBattleEnd;
		m_BattleManager.On_BattleLeave = OnBattleLeave;

		// The field's players who came while the map loaded take their places.
		OtherPlayerManager.instance.Initilize();

		// The map's field objects and traps take their states from the map data.
		GameObject field = RandomTile.ms_Instance.gameObject;
		// The hero starts at the map's start, wherever the last map left it.
		PlayerHeros.Player.Position = field.transform.position;
		PlayerHeros.Player.Rotation = field.transform.rotation;
		TriggerManager.Initialize(RandomTile.ms_MapDataJson.GetArray("objects"), field);
		TrapManager.Initialize(RandomTile.ms_MapDataJson.GetArray("traps"), field);

		SpawnFieldMonsters(RandomTile.ms_MapDataJson.GetArray("mobs"));

		PlayDungeonSound("World");
		EventManager.dispatchEvent("RECV_FieldPlayerSpawn");
	}

	// The battle scene's field gets its camera dummy and cells, as the battle scenes set theirs up.
	void InitBattleObject()
	{
		GameObject battle = GameObject.Find("Battle/Battle");
		if (battle == null)
			return;

		m_BattleField = battle.transform;
		CreateObject("Prefabs/In_Asset/_Camera/P_Dummy", m_BattleField.parent);
		CreateObject("Prefabs/In_Asset/_BattlePos/pos", m_BattleField);
		AssetBundleManager.RefreshShader(m_BattleField.gameObject);

		PlayerControlManager.InitBattleCamera();
	}

	// A copy of the prefab under parent, named after the path's last part.
	static void CreateObject(string path, Transform parent)
	{
		GameObject go = Instantiate(ResourceDB.GetResource(path)) as GameObject;
		go.transform.parent = parent;
		go.transform.localPosition = Vector3.zero;
		string[] items = path.Split('/');
		go.name = items[items.Length - 1];
	}

	/// <summary>
	/// The monsters standing in the field, from the map data: mobs [{object_id, id (MonsterEnemyInfo), pos}].
	/// </summary>
	static void SpawnFieldMonsters(JsonData mobs)
	{
		for (int i = 0; mobs != null && i < mobs.Count; ++i)
		{
			JsonData mob = (JsonData)mobs[i];
			CMonster monster = ActorManager.CreateEnemyMonster(mob.GetString("id"), false);
			if (monster == null)
				continue;
			monster.BattleObjectId = mob.GetInt("object_id");
			monster.PrepareGravity();
			monster.PrepareCollider();
			monster.Position = Utils.JsonToVector3(mob.GetObject("pos"));
			monster.FieldStand();
		}
	}

	/// <summary>
	/// The player has reached a field monster: the server starts their fight.
	/// </summary>
	public void FieldBattleStart(CFieldMonster monster)
	{
		if (BattleManager.IsBattle)
			return;
		AutoMoveManager.StopAll();
		WaitPrgs.show(true, false);
		ClientNet.webSocket.REQ_FieldBattleStart(monster.BattleObjectId, (rcode, data) =>
		{
			if (rcode == 0)
				return;
			WaitPrgs.hide();
			ClientNet.popErrorMsgBox(rcode);
		});
	}

	// The duel with the field monster (mob_object_id): it leaves the field while the battle is fought.
	void Res_DuelStart(A2XClientMessage msg)
	{
		WaitPrgs.hide();
		int mobObjectId = msg.Data.GetInt("mob_object_id");
		RandomTile.FieldMonsterData fieldMonster = RandomTile.ms_Instance.GetFieldMonsterData(mobObjectId);
		if (fieldMonster != null)
			fieldMonster.Monster.SetActive(false);
		m_FieldPosition = PlayerHeros.Player.Position;
		m_FieldRotation = PlayerHeros.Player.Rotation;

		m_BattleManager.BattleRequest(msg.Data, mobObjectId);
		PlayDungeonSound("Battle");
		PlayerControlManager.ChangeCamera(CameraMode.Battle);
		m_BattleManager.SetBattleField(m_BattleField);
		m_BattleManager.PrepareBattle(BattleType.Dungeon);
	}

	/// <summary>
	/// A fight won brings its gains; a quest's completes the quest; lost, the retry panel offers a revive or the way
	/// out. An open field goes on after its fights.
	/// </summary>
	void OnBattleEnd(bool isWin)
	{
		if (isWin)
			TakeGains(m_BattleManager.GetBattleData());
		if (IsOpenField)
		{
			StartCoroutine(BackToField());
			return;
		}
		if (isWin)
			QuestManager.QuestComplete();
		else if (PartyGameManager.IsPartyGame)
			RetryPanelInPartyField.Create(IsBossBattle());
		else
			RetryPanel.Create();
	}

	// Once the last blows have played out, the field's fight ends as the dungeon's leave ends a battle, and the field
	// has its view back: its camera, HUD and music, the hero where it stood (the fought monster stays gone).
	IEnumerator BackToField()
	{
		while (CActor.AllActorList.Exists(actor => actor.m_CurrentAttack != null))
			yield return null;
		m_BattleManager.ReleaseBattle();
		m_BattleManager.CleanEndBattle();
		BattlePanel.Instance.gameObject.SetActive(false);
		PlayerControlManager.ChangeCamera(CameraMode.Field);
		PlayDungeonSound("World");
		PlayerHeros.Player.Position = m_FieldPosition;
		PlayerHeros.Player.Rotation = m_FieldRotation;
		PlayerHeros.Player.FieldStand();
	}

	// The battle's exp goes to the account, as the server gives it; its gold to the HUD's gains; in an open field the
	// gold, the elite points and the items go to the field bag, the items past its slots to the overflow.
	static void TakeGains(JsonData battle)
	{
		PlayerHeros.EXP += battle.GetInt("exp");
		DungeonPanel.Instance.m_BattleGainItemUI.GetComponent<BattleGainItemUI>().m_Gold.AddValue(battle.GetInt("gold"));
		if (!IsOpenField)
			return;
		PlayerOpenFieldInventory.Gold += battle.GetInt("gold");
		PlayerOpenFieldInventory.ElitePoint += battle.GetInt("elite_point");
		List<object> items = new List<object>();
		PopItemGetList.MakeItemList(battle, "items", ref items);
		foreach (InvenItem item in items)
		{
			if (PlayerOpenFieldInventory.ItemList.Count < PopOpenFieldCharge.selectBag.SlotCount)
				PlayerOpenFieldInventory.ItemList.Add(item);
			else
				PlayerOpenFieldInventory.OverflowList.Add(item);
		}
	}

	// Whether a boss stands among the enemies.
	bool IsBossBattle()
	{
		foreach (BattleMember member in m_BattleManager.GetGroup<MonsterGroup>().m_BattleMembers)
		{
			CMonster monster = member != null ? member.Actor as CMonster : null;
			if (monster != null && monster.Type == MonsterTypes.Boss)
				return true;
		}
		return false;
	}

	/// <summary>
	/// Out of the quest's fight (the retry panel's exit): the quest ends, retired unless its goal is met.
	/// </summary>
	void OnBattleLeave(BattleLeaveTypes leaveType)
	{
		if (IsOpenField)
			return;
		QuestManager.QuestEnd();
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
	/// Back to the lobby: the lobby loads, then the dungeon's leftovers (a battle's too, and the cached quest lists
	/// a clear has changed) are cleared and the field service is left.
	/// </summary>
	public void LeaveDungeon()
	{
		AutoFade.LoadLevelWithLoadingScene(PLAYER_SCENE.Lobby.ToString(), 0f, 1f, 0f, Color.black, () =>
		{
			QuestManager.ClearAllData();
			m_BattleManager.ReleaseBattle();
			m_BattleManager.CleanEndBattle();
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
