using UnityEngine;
using System.Collections.Generic;
using fastJSON;
using Dalsanex.Net.Constants;

// Runs a battle in the scene that adds it: its groups, users and cells, and the HP logs the
// server sent for each actor.
public class BattleManager : MonoBehaviour
{
	public static BattleManager instance;

	public static bool IsBattle = false;
	public static bool IsBattleEnd = false;

	// The speed the battle plays at; BattleSpeedRate scales it for a moment.
	public static float BattleSpeed = 1f;

	// Slows the battle down, e.g. to 0.8 while a skill camera plays.
	public static float BattleSpeedRate
	{
		get { return ms_BattleSpeedRate; }
		set
		{
			ms_BattleSpeedRate = value;
			Time.timeScale = BattleSpeed * value;
		}
	}
	private static float ms_BattleSpeedRate = 1f;

	// Cell layout when the field has no cells of its own: the front column stands CELL_FRONT from
	// the middle, columns and rows CELL_GAP apart; allies on the left face right, enemies face left.
	private const float CELL_FRONT = 2f;
	private const float CELL_GAP = 2f;

	// The scene's hooks: the battle is over (won or not), or the local user is out of it.
	public System.Action<bool> On_BattleEnd;
	public System.Action<BattleLeaveTypes> On_BattleLeave;

	// The helper's reward of a help battle, shown by the scene after a win; null when none.
	public JsonData m_HelpGachaData = null;

	private JsonData m_BattleData = null;
	private int m_MobObjectId = 0;
	private Transform m_BattleField = null;
	// The actors the battle made (monsters, other users' characters), destroyed when it is released.
	private List<CActor> m_CreatedActors = new List<CActor>();

	public bool IsPartyBattle = false;

	public bool IsSoloBattle
	{
		get { return m_BattleUsers.Count <= 1; }
	}

	// Filled by the battle setup.
	private List<BattleGroup> m_BattleGroups = new List<BattleGroup>();
	private Dictionary<int, BattleUser> m_BattleUsers = new Dictionary<int, BattleUser>();
	private Dictionary<BattleCell.TeamTypes, BattleCell[]> m_Cells = new Dictionary<BattleCell.TeamTypes, BattleCell[]>();

	// HP logs ({type, hp, effect_hp}) per BattleObjectId, until the actor applies them.
	private Dictionary<int, List<JsonData>> m_UpdateHpStates = new Dictionary<int, List<JsonData>>();

	private bool m_IsWaitOtherPlayerAttack = false;

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
			IsBattle = false;
			IsBattleEnd = false;
			BattleSpeedRate = 1f;
		}
	}

	// The battle the server started (REQ_DUEL_START / RES_DUEL), against the field mob mobObjectId:
	//	users:	[{usn, object_id (the user's hero), data (another user's: the field's user data, for
	//			its hero), members: [{object_id, item_id (the local user's ally: its CHARID), id (another
	//			user's ally: AllyCharacterInfo id), cell, hp, max_hp}]}]
	//	mobs:	[{object_id, id (MonsterEnemyInfo id), cell, hp, max_hp}]
	//	help_gacha: the helper's reward (optional)
	// A member without hp or max_hp keeps its own.
	public void BattleRequest(JsonData data, int mobObjectId)
	{
		m_BattleData = data;
		m_MobObjectId = mobObjectId;
		m_HelpGachaData = data.GetObject("help_gacha");
	}

	public JsonData GetBattleData()
	{
		return m_BattleData;
	}

	// Takes the cells the field holds; the places it lacks get cells of their own. With no field the
	// cells stand under the manager.
	public void SetBattleField(Transform field)
	{
		m_BattleField = field;
		Transform root = field != null ? field : transform;

		m_Cells.Clear();
		m_Cells[BattleCell.TeamTypes.Ally] = new BattleCell[BattleCell.X * BattleCell.Y];
		m_Cells[BattleCell.TeamTypes.Enemy] = new BattleCell[BattleCell.X * BattleCell.Y];

		BattleCell[] found = root.GetComponentsInChildren<BattleCell>(true);
		for (int i = 0; i < found.Length; ++i)
		{
			BattleCell[] cells = m_Cells[found[i].m_TeamType];
			if (found[i].m_CellIndex >= 0 && found[i].m_CellIndex < cells.Length)
			{
				cells[found[i].m_CellIndex] = found[i];
			}
		}

		Transform pos = root.Find("pos");
		Transform parent = pos != null ? pos : root;
		foreach (KeyValuePair<BattleCell.TeamTypes, BattleCell[]> team in m_Cells)
		{
			for (int i = 0; i < team.Value.Length; ++i)
			{
				if (team.Value[i] == null)
				{
					team.Value[i] = CreateCell(team.Key, i, parent);
				}
			}
		}
	}

	BattleCell CreateCell(BattleCell.TeamTypes teamType, int index, Transform parent)
	{
		GameObject go = new GameObject(teamType + "_" + index);
		go.transform.parent = parent;

		AXIS2 coord = BattleCell.Calc2DCoordinate(index);
		float side = teamType == BattleCell.TeamTypes.Ally ? -1f : 1f;
		go.transform.localPosition = new Vector3(side * (CELL_FRONT + coord.X * CELL_GAP), 0f, (1 - coord.Y) * CELL_GAP);
		go.transform.localRotation = Quaternion.LookRotation(Vector3.right * -side);

		BattleCell cell = go.AddComponent<BattleCell>();
		cell.m_TeamType = teamType;
		cell.m_CellIndex = index;
		return cell;
	}

	// Puts the users' members on the Ally cells and the mobs on the Enemy cells, as the requested
	// battle says, and the battle begins.
	public void PrepareBattle(BattleType battleType)
	{
		if (m_Cells.Count == 0)
		{
			SetBattleField(m_BattleField);
		}

		LogTool<BattleStateTool>.Log("[PrepareBattle] {0} mob {1}", battleType, m_MobObjectId);

		PlayerGroup players = new PlayerGroup();
		MonsterGroup monsters = new MonsterGroup();
		m_BattleGroups.Add(players);
		m_BattleGroups.Add(monsters);

		JsonData users = m_BattleData.GetArray("users");
		for (int i = 0; users != null && i < users.Count; ++i)
		{
			PrepareUser(players, (JsonData)users[i]);
		}

		JsonData mobs = m_BattleData.GetArray("mobs");
		for (int i = 0; mobs != null && i < mobs.Count; ++i)
		{
			JsonData mob = (JsonData)mobs[i];
			CMonster monster = ActorManager.CreateEnemyMonster(mob.GetString("id"));
			if (monster == null)
			{
				continue;
			}
			m_CreatedActors.Add(monster);
			PlaceMember(monsters.AddMember(monster, false), BattleCell.TeamTypes.Enemy, mob);
		}

		IsBattle = true;
		IsBattleEnd = false;
	}

	void PrepareUser(PlayerGroup players, JsonData user)
	{
		int heroObjectId = user.GetInt("object_id");
		m_BattleUsers[heroObjectId] = new BattleUser();

		bool isLocalUser = user.GetString("usn") == UserAccount.USN;
		if (isLocalUser)
		{
			PlayerHeros.Player.BattleObjectId = heroObjectId;
		}

		JsonData members = user.GetArray("members");
		for (int i = 0; members != null && i < members.Count; ++i)
		{
			JsonData memberData = (JsonData)members[i];
			bool isHero = memberData.GetInt("object_id") == heroObjectId;

			CActor actor = null;
			if (isLocalUser)
			{
				actor = isHero ? PlayerHeros.Player : FindPartyMember(memberData.GetString("item_id"));
				if (actor != null)
				{
					actor.DungeonPrepare();
				}
			}
			else
			{
				actor = isHero
					? OtherPlayerManager.CreatePlayer_battleServer(user, true)
					: ActorManager.CreateAllyCharacter(memberData.GetString("id"));
				if (actor != null)
				{
					m_CreatedActors.Add(actor);
				}
			}

			if (actor == null)
			{
				A2X.LogError("PrepareBattle : no actor for member " + memberData.ToDecodeString());
				continue;
			}
			PlaceMember(players.AddMember(actor, true), BattleCell.TeamTypes.Ally, memberData);
		}
	}

	CActor FindPartyMember(string charId)
	{
		foreach (CAlly ally in PlayerHeros.partyGroup.Members)
		{
			if (ally != null && ally.Status.CHARID == charId)
			{
				return ally;
			}
		}
		return null;
	}

	void PlaceMember(BattleMember member, BattleCell.TeamTypes teamType, JsonData memberData)
	{
		CActor actor = member.Actor;
		actor.BattleObjectId = memberData.GetInt("object_id");
		if (memberData.ContainsKey("max_hp"))
		{
			actor.SetMaxHP(memberData.GetInt("max_hp"));
		}
		if (memberData.ContainsKey("hp"))
		{
			actor.SetHP(memberData.GetInt("hp"));
		}
		member.IsDied = actor.Stats.HP <= 0;
		actor.Status.IsDie = member.IsDied;

		BattleCell cell = GetCell(teamType, memberData.GetInt("cell"));
		if (cell == null)
		{
			return;
		}
		cell.Member = member;

		actor.BattleReady(cell.transform.position, cell.transform.rotation);
		actor.SetActive(member.IsDied == false);
		actor.ShowBattleHP(member.IsDied == false);
		actor.BattleStand();
	}

	public T GetGroup<T>() where T : BattleGroup
	{
		return m_BattleGroups.Find(group => group is T) as T;
	}

	// The members leave the battle: the local party goes back to the field, the actors the battle made
	// are destroyed, and the groups, users and cells are emptied.
	public void ReleaseBattle()
	{
		for (int i = 0; i < m_BattleGroups.Count; ++i)
		{
			foreach (BattleMember member in m_BattleGroups[i].m_BattleMembers)
			{
				if (member == null || member.Actor == null)
				{
					continue;
				}
				CActor actor = member.Actor;
				actor.m_MyGroup = null;
				actor.ShowBattleHP(false);
				if (m_CreatedActors.Contains(actor))
				{
					Destroy(actor.gameObject);
				}
				else
				{
					actor.DungeonFinish();
				}
			}
		}

		foreach (BattleCell[] cells in m_Cells.Values)
		{
			for (int i = 0; i < cells.Length; ++i)
			{
				if (cells[i] != null)
				{
					cells[i].Member = null;
					cells[i].Hide();
				}
			}
		}

		m_BattleGroups.Clear();
		m_BattleUsers.Clear();
		m_UpdateHpStates.Clear();
		m_CreatedActors.Clear();
		IsBattle = false;
	}

	// Clears what is left of the battle's end: the end flag, the speed, the request and its reward.
	public void CleanEndBattle()
	{
		IsBattleEnd = false;
		BattleSpeedRate = 1f;
		m_BattleData = null;
		m_MobObjectId = 0;
		m_HelpGachaData = null;
	}

	public BattleMember GetBattleMember(int battleObjectId)
	{
		for (int i = 0; i < m_BattleGroups.Count; ++i)
		{
			BattleMember member = m_BattleGroups[i].GetMember(battleObjectId);
			if (member != null)
			{
				return member;
			}
		}

		return null;
	}

	// Null when no user has that hero.
	public BattleUser GetBattleUser(int battleObjectId)
	{
		BattleUser user = null;
		m_BattleUsers.TryGetValue(battleObjectId, out user);
		return user;
	}

	public BattleCell GetCell(BattleCell.TeamTypes teamType, int cellIndex)
	{
		BattleCell[] cells = null;
		if (m_Cells.TryGetValue(teamType, out cells) == false || cellIndex < 0 || cellIndex >= cells.Length)
		{
			A2X.LogError("GetCell : no cell " + teamType + " " + cellIndex);
			return null;
		}

		return cells[cellIndex];
	}

	// The cell a member stands on, null when it stands on none.
	public BattleCell FindCell(BattleMember member)
	{
		foreach (BattleCell[] cells in m_Cells.Values)
		{
			for (int i = 0; i < cells.Length; ++i)
			{
				if (cells[i] != null && cells[i].Member == member)
				{
					return cells[i];
				}
			}
		}

		return null;
	}

	// The cells of the team inside the scope pattern placed on the target cell.
	public List<BattleCell> GetHitCells(BattleCell.TeamTypes teamType, int targetIndex, string scopeId)
	{
		List<BattleCell> result = new List<BattleCell>();

		List<int> range = ScopePatternData.GetTargetRange(targetIndex, scopeId);
		for (int i = 0; i < range.Count; ++i)
		{
			BattleCell cell = GetCell(teamType, range[i]);
			if (cell != null)
			{
				result.Add(cell);
			}
		}

		return result;
	}

	// Marks the range of a skill about to hit the target cell.
	public void ShowHitRangeCell(BattleCell.TeamTypes teamType, int targetIndex, SkillLevelEffect levelEffect)
	{
		List<BattleCell> cells = GetHitCells(teamType, targetIndex, levelEffect.MainScope);
		for (int i = 0; i < cells.Count; ++i)
		{
			cells[i].Show(BattleCell.ShowTypes.Range);
		}
	}

	// Flashes the cells the skill hit; they clear themselves. A move has no level effect and no range.
	public void HitSplashCells(BattleCell.TeamTypes teamType, int targetIndex, SkillLevelEffect levelEffect)
	{
		if (levelEffect == null)
		{
			return;
		}

		List<BattleCell> cells = GetHitCells(teamType, targetIndex, levelEffect.MainScope);
		for (int i = 0; i < cells.Count; ++i)
		{
			cells[i].Show(BattleCell.ShowTypes.Hit);
		}
	}

	// Null when the server sent no HP log for the actor.
	public List<JsonData> GetUpdateHpState(int battleObjectId)
	{
		List<JsonData> datas = null;
		m_UpdateHpStates.TryGetValue(battleObjectId, out datas);
		return datas;
	}

	public void RemoveUpdateHpState(int battleObjectId)
	{
		m_UpdateHpStates.Remove(battleObjectId);
	}

	public void SetWaitOtherPlayerAttack(bool isWait)
	{
		m_IsWaitOtherPlayerAttack = isWait;
		LogTool<BattleStateTool>.Log("[SetWaitOtherPlayerAttack] {0}", isWait);
	}

	// The actor's death has begun: its member is out of the battle until revived.
	public void OnDieActor(CActor actor)
	{
		BattleMember member = GetBattleMember(actor.BattleObjectId);
		if (member == null)
		{
			A2X.LogError("OnDieActor : not a member " + actor.BattleObjectId);
			return;
		}

		member.IsDied = true;
		member.IsActionEnd = true;

		BattleCell cell = member.GetBattleCell();
		if (cell != null && cell.IsShow)
		{
			cell.Hide();
		}

		LogTool<BattleStateTool>.Log("[{0}][OnDieActor] - {1}", actor.BattleObjectId, actor.Status.NAME);

		CheckBattleEnd();
	}

	// The mobs all dead is a win, the players' members all dead a loss; the local user's members all
	// dead while others fight on takes the local user out (a helper's death).
	void CheckBattleEnd()
	{
		if (IsBattleEnd)
		{
			return;
		}

		PlayerGroup players = GetGroup<PlayerGroup>();
		if (IsAllDied(GetGroup<MonsterGroup>(), null))
		{
			EndBattle(true);
		}
		else if (IsAllDied(players, null))
		{
			EndBattle(false);
		}
		else if (IsAllDied(players, member => PlayerHeros.IsMyMember(member.Actor)))
		{
			IsBattleEnd = true;
			if (On_BattleLeave != null)
			{
				On_BattleLeave(BattleLeaveTypes.Die);
			}
		}
	}

	// Whether every member (of those filter picks) is dead; a group with none picked is not.
	bool IsAllDied(BattleGroup group, System.Predicate<BattleMember> filter)
	{
		if (group == null)
		{
			return false;
		}

		int count = 0;
		foreach (BattleMember member in group.m_BattleMembers)
		{
			if (member == null || member.Actor == null || (filter != null && filter(member) == false))
			{
				continue;
			}
			if (member.IsDied == false)
			{
				return false;
			}
			++count;
		}
		return count > 0;
	}

	void EndBattle(bool isWin)
	{
		IsBattleEnd = true;
		LogTool<BattleStateTool>.Log("[EndBattle] win {0}", isWin);
		if (On_BattleEnd != null)
		{
			On_BattleEnd(isWin);
		}
	}
}
