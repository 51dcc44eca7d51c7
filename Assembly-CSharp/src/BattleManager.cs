using UnityEngine;
using System.Collections.Generic;
using fastJSON;
using Dalsanex.Net.Constants;
using Dalsanex.Net.Protobuf;

// Runs a battle in the scene that adds it: its groups, users and cells, and the HP logs the
// server sent for each actor. A turn: the players' members act (the local user picks each one's
// action and target, which goes to the server as a ZP_ message; the server's ZSP_ answer is played),
// then the enemies act as the server pushes, then the next turn starts.
public class BattleManager : MonoBehaviour
{
	// What the local user's member does: its basic attack, its skill or the party's team skill.
	public enum ActionTypes
	{
		BasicAttack,
		Skill,
		TeamSkill
	}

	public static BattleManager instance;

	public static bool IsBattle = false;
	public static bool IsBattleEnd = false;

	// The scene fights its battles turn by turn here (a party field fights without a manager).
	public static bool IsBattleMode
	{
		get { return instance != null; }
	}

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

	// The turn being fought, from 1.
	public int TurnCount = 0;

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

	private BattleType m_BattleType;
	// The other side: a MonsterGroup, or in PvP a PvpTargetGroup.
	private BattleGroup m_EnemyGroup = null;

	// The local user's choice: the member to act (null: the first one waiting) and its action.
	private BattleMember m_SelectMember = null;
	private ActionTypes m_SelectAction = ActionTypes.BasicAttack;

	// The server's answers (ZSP_) not played yet, in the order they came. The players' play during
	// their part of the turn, the enemies' one at a time in theirs.
	private Queue<PB_ABSTRACT_MSG> m_Actions = new Queue<PB_ABSTRACT_MSG>();
	private bool m_IsEnemyTurn = false;
	private CActor m_EnemyInAction = null;

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		Subscribe(false);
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

	// The field's object of the cell's name, where it holds the cell's marks, becomes the cell; they start hidden.
	BattleCell CreateCell(BattleCell.TeamTypes teamType, int index, Transform parent)
	{
		Transform own = parent.Find(teamType + "_" + index);
		GameObject go = own != null ? own.gameObject : new GameObject(teamType + "_" + index);
		go.transform.parent = parent;

		AXIS2 coord = BattleCell.Calc2DCoordinate(index);
		float side = teamType == BattleCell.TeamTypes.Ally ? -1f : 1f;
		go.transform.localPosition = new Vector3(side * (CELL_FRONT + coord.X * CELL_GAP), 0f, (1 - coord.Y) * CELL_GAP);
		go.transform.localRotation = Quaternion.LookRotation(Vector3.right * -side);

		BattleCell cell = go.AddComponent<BattleCell>();
		cell.m_TeamType = teamType;
		cell.m_CellIndex = index;
		cell.Hide();
		return cell;
	}

	// Puts the users' members on the Ally cells and the mobs on the Enemy cells, as the requested
	// battle says, and the battle begins with its first turn. The mobs of a PvP battle are the
	// opponent's, in a PvpTargetGroup.
	public void PrepareBattle(BattleType battleType)
	{
		if (m_Cells.Count == 0)
		{
			SetBattleField(m_BattleField);
		}

		LogTool<BattleStateTool>.Log("[PrepareBattle] {0} mob {1}", battleType, m_MobObjectId);

		m_BattleType = battleType;
		PlayerGroup players = new PlayerGroup();
		BattleGroup monsters = battleType == BattleType.Pvp ? (BattleGroup)new PvpTargetGroup() : new MonsterGroup();
		m_EnemyGroup = monsters;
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
		TurnCount = 0;
		Subscribe(true);

		BattlePanel.Instance.gameObject.SetActive(true);
		StartTurn();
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

		// The player's own characters get their basic attack here, their job's.
		if (actor.Skill.BaseAttack == null)
		{
			HeroInfo job = HeroData.GetDataByJob(actor.Status.JOB);
			actor.Skill.SetBaseAttack(job.BasicSkillId, job.BasicSkillAni);
		}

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
		member.BattleReady = true;
	}

	// A new turn: every group readies its members, and the local user's members wait for their
	// actions.
	void StartTurn()
	{
		++TurnCount;
		m_IsEnemyTurn = false;
		foreach (BattleUser user in m_BattleUsers.Values)
		{
			user.IsAttackEnd = false;
		}
		SetWaitOtherPlayerAttack(false);

		for (int i = 0; i < m_BattleGroups.Count; ++i)
		{
			m_BattleGroups[i].StartBattleTurn();
		}

		m_SelectMember = null;
		m_SelectAction = ActionTypes.BasicAttack;
		BattlePanel.Instance.SetTurn(TurnCount);
		ShowSelectAction();
		GetGroup<PlayerGroup>().AttackReady();

		LogTool<BattleStateTool>.Log("[StartTurn] {0}", TurnCount);
		PlayActions();
	}

	// A group's part of the turn is over: after the players' the enemies act, after theirs the
	// next turn starts.
	public void OnGroupActionEnd(BattleGroup group)
	{
		if (IsBattleEnd)
		{
			return;
		}

		if (group == m_EnemyGroup)
		{
			StartTurn();
		}
		else
		{
			m_IsEnemyTurn = true;
			PlayActions();
		}
	}

	// The button of an action on the battle HUD.
	public void SelectAction(ActionTypes action)
	{
		m_SelectAction = action;
		ShowSelectAction();
	}

	// A tap on a cell. The local user's member waiting there becomes the one to act; a cell of the
	// team its action aims at, with someone standing there, is the target, and the action goes to
	// the server.
	public void OnClickCell(BattleCell cell)
	{
		if (IsBattle == false || IsBattleEnd || m_IsEnemyTurn)
		{
			return;
		}

		PlayerGroup players = GetGroup<PlayerGroup>();
		BattleMember actor = GetSelectMember();
		SkillLevelEffect levelEffect = GetSelectLevelEffect(actor);
		BattleCell.TeamTypes targetTeam = levelEffect == null ? BattleCell.TeamTypes.Enemy
			: m_BattleType == BattleType.Pvp ? PvpTargetGroup.ConvertCellType(levelEffect) : PlayerGroup.ConvertCellType(levelEffect);

		if (cell.m_TeamType == BattleCell.TeamTypes.Ally && players.IsWaitingMember(cell.Member) && targetTeam != BattleCell.TeamTypes.Ally)
		{
			m_SelectMember = cell.Member;
			m_SelectAction = ActionTypes.BasicAttack;
			ShowSelectAction();
			return;
		}

		if (actor == null || levelEffect == null || cell.m_TeamType != targetTeam || cell.Member == null || cell.Member.IsDied)
		{
			return;
		}
		SendAction(actor, cell);
	}

	// The member the local user's choice is for: the one picked, or the first one waiting.
	BattleMember GetSelectMember()
	{
		PlayerGroup players = GetGroup<PlayerGroup>();
		if (m_SelectMember != null && players.IsWaitingMember(m_SelectMember))
		{
			return m_SelectMember;
		}
		foreach (BattleMember member in players.m_BattleMembers)
		{
			if (players.IsWaitingMember(member))
			{
				return member;
			}
		}
		return null;
	}

	// The skill a member casts with the skill button: the one in its first slot, null with none.
	static CSkill GetSelectSkill(BattleMember member)
	{
		int firstSlot = int.MaxValue;
		foreach (int slot in member.Actor.Skill.ActiveSkills.Keys)
		{
			firstSlot = Mathf.Min(firstSlot, slot);
		}
		return firstSlot == int.MaxValue ? null : member.Actor.Skill.ActiveSkills[firstSlot];
	}

	// What the chosen action does at its level; null when the member cannot do it.
	SkillLevelEffect GetSelectLevelEffect(BattleMember member)
	{
		if (member == null)
		{
			return null;
		}
		switch (m_SelectAction)
		{
		case ActionTypes.TeamSkill:
			TeamSkill teamSkill = PlayerTeamSkillList.GetCurrentTeamSkill();
			return teamSkill != null ? teamSkill.GetLvInfo() : null;
		case ActionTypes.Skill:
			CSkill skill = GetSelectSkill(member);
			return skill != null ? skill.LevelEffect : null;
		default:
			return member.Actor.Skill.BaseAttack.LevelEffect;
		}
	}

	// The HUD names the chosen action.
	void ShowSelectAction()
	{
		BattleMember member = GetSelectMember();
		SkillLevelEffect levelEffect = GetSelectLevelEffect(member);
		BattlePanel.Instance.ShowAction(levelEffect != null ? levelEffect.Name : string.Empty);
		BattlePanel.Instance.ShowSkills(member != null ? GetSelectSkill(member) : null, PlayerTeamSkillList.GetCurrentTeamSkill());
	}

	// The chosen action goes to the server; a team skill is the action of every member still to
	// act. After a basic attack the next member waits for its choice; after a skill, when the
	// skill is over.
	void SendAction(BattleMember member, BattleCell target)
	{
		ActionTypes action = m_SelectAction;
		PB_ABSTRACT_MSG packet;
		if (action == ActionTypes.TeamSkill)
		{
			packet = new ZP_CAST_TEAM_SKILL { TeamSkillId = PlayerTeamSkillList.GetCurrentTeamSkill().Id, Target = target.m_CellIndex };
			PlayerGroup players = GetGroup<PlayerGroup>();
			foreach (BattleMember caster in players.m_BattleMembers)
			{
				if (players.IsWaitingMember(caster))
				{
					StartMemberTurn(caster);
				}
			}
		}
		else if (action == ActionTypes.Skill)
		{
			packet = new ZP_CAST_SKILL { ActorObjectId = member.BattleObjectId, TargetObjectId = target.m_CellIndex, SkillId = GetSelectSkill(member).ID };
		}
		else
		{
			packet = new ZP_BASIC_ATTACK { ActorObjectId = member.BattleObjectId, TargetObjectId = target.m_CellIndex };
		}
		StartMemberTurn(member);
		LogTool<BattleStateTool>.Log("[SendAction] {0} {1}", packet.GetType().Name, packet);
		ClientNet.webSocket.SendPacket(packet);

		m_SelectMember = null;
		m_SelectAction = ActionTypes.BasicAttack;
		ShowSelectAction();
		if (action == ActionTypes.BasicAttack)
		{
			GetGroup<PlayerGroup>().NextMemberProcess();
		}
	}

	void StartMemberTurn(BattleMember member)
	{
		member.StartTurn = true;
		BattleCell cell = member.GetBattleCell();
		if (cell != null)
		{
			cell.Hide();
		}
	}

	// The server's answers and stat updates come while a battle is up.
	void Subscribe(bool isSubscribe)
	{
		if (isSubscribe)
		{
			WebSocket.SubscribeHandler(PacketIds.ZSP_BASIC_ATTACK, OnRecvAction);
			WebSocket.SubscribeHandler(PacketIds.ZSP_CAST_SKILL, OnRecvAction);
			WebSocket.SubscribeHandler(PacketIds.ZSP_CAST_TEAM_SKILL, OnRecvAction);
			WebSocket.SubscribeHandler(PacketIds.ZSP_STAT_UPDATE, OnRecvStatUpdate);
		}
		else
		{
			WebSocket.UnsubscribeHandler(PacketIds.ZSP_BASIC_ATTACK, OnRecvAction);
			WebSocket.UnsubscribeHandler(PacketIds.ZSP_CAST_SKILL, OnRecvAction);
			WebSocket.UnsubscribeHandler(PacketIds.ZSP_CAST_TEAM_SKILL, OnRecvAction);
			WebSocket.UnsubscribeHandler(PacketIds.ZSP_STAT_UPDATE, OnRecvStatUpdate);
		}
	}

	void OnRecvAction(A2XClientMessage msg)
	{
		m_Actions.Enqueue(msg.Packet);
		PlayActions();
	}

	// The local hero's stats in this battle.
	void OnRecvStatUpdate(A2XClientMessage msg)
	{
		ZSP_STAT_UPDATE stat = (ZSP_STAT_UPDATE)msg.Packet;
		PlayerHeros.Player.SetMaxHP(stat.MaxHP);
	}

	// Plays the answers that are due: the players' while it is their part of the turn, an enemy's
	// when it is theirs and no other enemy is acting.
	void PlayActions()
	{
		while (IsBattle && IsBattleEnd == false && m_Actions.Count > 0)
		{
			PB_ABSTRACT_MSG packet = m_Actions.Peek();
			BattleMember member = GetBattleMember(GetActorObjectId(packet));
			bool isEnemy = member != null && member.Actor.m_MyGroup == m_EnemyGroup;
			if (isEnemy != m_IsEnemyTurn || (isEnemy && m_EnemyInAction != null))
			{
				return;
			}
			m_Actions.Dequeue();
			PlayAction(packet, member);
		}
	}

	static int GetActorObjectId(PB_ABSTRACT_MSG packet)
	{
		if (packet is ZSP_BASIC_ATTACK)
		{
			return ((ZSP_BASIC_ATTACK)packet).ActorObjectId;
		}
		if (packet is ZSP_CAST_SKILL)
		{
			return ((ZSP_CAST_SKILL)packet).ActorObjectId;
		}
		List<int> casters = ((ZSP_CAST_TEAM_SKILL)packet).Casters;
		return casters.Count > 0 ? casters[0] : 0;
	}

	// The actor plays the server's answer: its hits are registered, On_HitEnd goes to its group.
	// A refused action is chosen again.
	void PlayAction(PB_ABSTRACT_MSG packet, BattleMember member)
	{
		ZSP_BASIC_ATTACK attack = packet as ZSP_BASIC_ATTACK;
		ZSP_CAST_SKILL skill = packet as ZSP_CAST_SKILL;
		ZSP_CAST_TEAM_SKILL team = packet as ZSP_CAST_TEAM_SKILL;
		int rcode = attack != null ? attack.ReturnCode : skill != null ? skill.ReturnCode : team.ReturnCode;
		if (rcode != 0 || member == null)
		{
			A2X.LogError("Battle action refused : " + packet);
			RetryInput();
			return;
		}

		LogTool<BattleStateTool>.Log("[PlayAction] {0}", packet);
		CActor actor = member.Actor;
		member.StartTurn = true;
		actor.On_HitEnd = actor.m_MyGroup.HitEnd;
		if (actor.m_MyGroup == m_EnemyGroup)
		{
			m_EnemyInAction = actor;
			actor.On_TurnActionEnd = OnEnemyActionEnd;
		}

		if (attack != null)
		{
			RegisterHits(attack.ActorObjectId, attack.Targets);
			actor.BasicAttack(attack);
		}
		else if (skill != null)
		{
			RegisterHits(skill.ActorObjectId, skill.Targets);
			actor.CastSkill(skill);
		}
		else
		{
			PlayTeamSkill(team, actor);
		}
	}

	void OnEnemyActionEnd(CActor actor)
	{
		m_EnemyInAction = null;
		PlayActions();
	}

	// The local user's members whose action the server refused wait for a choice again.
	void RetryInput()
	{
		PlayerGroup players = GetGroup<PlayerGroup>();
		foreach (BattleMember member in players.m_BattleMembers)
		{
			if (PlayerHeros.IsMyMember(member.Actor) && member.StartTurn && member.IsActionEnd == false && member.Actor.m_CurrentAttack == null)
			{
				member.StartTurn = false;
			}
		}
		BattleUser localUser = GetBattleUser(PlayerHeros.Player.BattleObjectId);
		if (localUser != null)
		{
			localUser.IsAttackEnd = false;
		}
		players.AttackReady();
	}

	// The first caster casts the team skill; the others strike their team pose meanwhile and are
	// done when it is over.
	void PlayTeamSkill(ZSP_CAST_TEAM_SKILL team, CActor caster)
	{
		List<BattleMember> others = new List<BattleMember>();
		for (int i = 1; i < team.Casters.Count; ++i)
		{
			BattleMember other = GetBattleMember(team.Casters[i]);
			other.StartTurn = true;
			other.Actor.PlayTeamSkillAnimation();
			others.Add(other);
		}
		caster.On_TurnActionEnd = delegate(CActor actor)
		{
			foreach (BattleMember other in others)
			{
				other.Actor.BattleStand();
				other.Actor.m_MyGroup.OnActorTurnComplete(other.Actor);
			}
		};

		ZSP_CAST_SKILL cast = new ZSP_CAST_SKILL { ActorObjectId = caster.BattleObjectId, TargetObjectId = team.Target, SkillId = team.TeamSkillId, SkillLevel = team.TeamSkillLevel };
		cast.Targets.AddRange(team.Targets);
		RegisterHits(caster.BattleObjectId, cast.Targets);
		caster.CastSkill(cast);
	}

	// Each target's result: its HP logs wait for the actor to apply them, and a damage hit tells
	// the target its HP after the hits and whether it dies of them.
	void RegisterHits(int attackerObjectId, List<PB_TARGET_RESULT> targets)
	{
		foreach (PB_TARGET_RESULT target in targets)
		{
			JsonData ext = JSON.Parse(target.ExtJson);
			JsonData logs = ext.GetArray("logs");
			for (int i = 0; logs != null && i < logs.Count; ++i)
			{
				AddUpdateHpState(target.ObjectId, (JsonData)logs[i]);
			}

			BattleMember member = GetBattleMember(target.ObjectId);
			if (member != null && ext.ContainsKey("damage"))
			{
				member.Actor.SetHitMeAttacker(attackerObjectId);
				member.Actor.SetRegistHitDamage(ext.GetInt("hp"), ext.GetBool("is_died"));
			}
		}
	}

	void AddUpdateHpState(int battleObjectId, JsonData log)
	{
		List<JsonData> datas;
		if (m_UpdateHpStates.TryGetValue(battleObjectId, out datas) == false)
		{
			datas = new List<JsonData>();
			m_UpdateHpStates[battleObjectId] = datas;
		}
		datas.Add(log);
	}

	public T GetGroup<T>() where T : BattleGroup
	{
		return m_BattleGroups.Find(group => group is T) as T;
	}

	// The members leave the battle: the local party goes back to the field (the allies it showed hidden
	// again), the actors the battle made are destroyed, and the groups, users and cells are emptied.
	public void ReleaseBattle()
	{
		for (int i = 0; i < m_BattleGroups.Count; ++i)
		{
			BattleGroup group = m_BattleGroups[i];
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
					if (actor != PlayerHeros.Player)
					{
						actor.SetActive(false);
					}
				}
			}
			group.Finish();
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
		m_Actions.Clear();
		m_EnemyGroup = null;
		m_EnemyInAction = null;
		Subscribe(false);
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

	// Run after each action and each death. The mobs all dead is a win, the players' members all
	// dead a loss; the local user's members all dead while others fight on takes the local user out
	// (a helper's death).
	public void CheckBattleEnd()
	{
		if (IsBattleEnd)
		{
			return;
		}

		PlayerGroup players = GetGroup<PlayerGroup>();
		if (IsAllDied(m_EnemyGroup, null))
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

	// The local user's fallen members come back (the retry panel's revive): the server revives
	// them and charges the account, and the battle goes on with a new turn.
	public void SendRevive()
	{
		ClientNet.webSocket.REQ_Battle_Revive((rcode, data) =>
		{
			if (rcode != 0)
			{
				ClientNet.popErrorMsgBox(rcode);
				return;
			}

			JsonData members = data.GetArray("members");
			for (int i = 0; i < members.Count; ++i)
			{
				JsonData revived = (JsonData)members[i];
				BattleMember member = GetBattleMember(revived.GetInt("object_id"));
				member.RetryBattle(revived.GetInt("hp"));
				member.Actor.ShowBattleHP(true);
			}
			PlayerHeros.Account.SetData(data.GetObject("account"), true);

			// The enemy's blow that ended the battle plays out first, so its end does not count in the new turn.
			m_Actions.Clear();
			if (m_EnemyInAction != null)
			{
				m_EnemyInAction.On_TurnActionEnd = actor => ResumeBattle();
			}
			else
			{
				ResumeBattle();
			}
		});
	}

	void ResumeBattle()
	{
		m_EnemyInAction = null;
		IsBattleEnd = false;
		StartTurn();
	}

	// The server let the local user out of the battle (REQ_Duel_Leave): the scene's leave.
	public static void RECV_DuelLeave(int rcode, JsonData data)
	{
		if (rcode != 0)
		{
			ClientNet.popErrorMsgBox(rcode);
			return;
		}
		if (instance == null)
		{
			return;
		}

		IsBattleEnd = true;
		if (instance.On_BattleLeave != null)
		{
			instance.On_BattleLeave(data.GetString("leave_type").ParseEnum<BattleLeaveTypes>());
		}
	}

	void EndBattle(bool isWin)
	{
		IsBattleEnd = true;
		LogTool<BattleStateTool>.Log("[EndBattle] win {0}", isWin);
		if (On_BattleEnd != null)
		{
			On_BattleEnd(isWin);
		}
		EventManager.dispatchEvent("BattleEnd", isWin);
	}
}
