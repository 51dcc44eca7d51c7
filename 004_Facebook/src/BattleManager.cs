using UnityEngine;
using System.Collections.Generic;
using fastJSON;

// Runs a battle in the scene that adds it: its groups, users and cells, and the HP logs the
// server sent for each actor.
public class BattleManager : MonoBehaviour
{
	public static BattleManager instance;

	public static bool IsBattle = false;
	public static bool IsBattleEnd = false;

	// Slows the battle down, e.g. to 0.8 while a skill camera plays.
	public static float BattleSpeedRate
	{
		get { return ms_BattleSpeedRate; }
		set
		{
			ms_BattleSpeedRate = value;
			Time.timeScale = value;
		}
	}
	private static float ms_BattleSpeedRate = 1f;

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
	}
}
