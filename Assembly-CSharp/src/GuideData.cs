using System.Collections.Generic;
using UnityEngine;

// What El suggests doing next: guides by Type ("Result" on the result screen, "Field" in the field)
// for the player's rank, highest Priority first. A guide done is left out for CancelTime seconds.
public class GuideData : GameData_EX<GuideData, GuideInfo>
{
	// The guide of that type to show now, or null.
	public static GuideInfo Get(string type)
	{
		List<GuideInfo> list = GetList(type, null);
		return list.Count > 0 ? list[0] : null;
	}

	// option "ignoreTimer" keeps the guides still waiting out their CancelTime.
	public static List<GuideInfo> GetList(string type, string option)
	{
		int rank = PlayerHeros.Level;
		List<GuideInfo> list = InfoList.FindAll(info => info.Type == type
			&& info.RankMin <= rank && rank <= info.RankMax
			&& (option == "ignoreTimer" || !IsWaiting(info)));
		list.Sort((a, b) => b.Priority - a.Priority);
		return list;
	}

	static bool IsWaiting(GuideInfo info)
	{
		return info.TimeCounter >= 0 && Time.time - info.TimeCounter < info.CancelTime;
	}

	public static void DoAction(GuideInfo info)
	{
		// TimeCounter keeps when the guide was last done.
		info.TimeCounter = (int)Time.time;
		if (!string.IsNullOrEmpty(info.Sound))
			AudioLive.PlayClip(info.Sound);

		switch (info.Id)
		{
			case "attack_nearest":
				MoveToBattle(FindNearestMonster(null));
				break;
			case "quest_monster":
				string monsterId = GetQuestTarget("Kill");
				if (monsterId == null)
					A2X.Log("no quest monster");
				else
					MoveToBattle(FindNearestMonster(monsterId));
				break;
			case "quest_npc":
				string npcId = GetQuestTarget("Talk");
				if (npcId == null)
					A2X.Log("no quest npc");
				else
					PlayerHeros.Player.MoveToNpc(npcId, null);
				break;
			case "intrude":
				MoveToBattle(FindOthersMonster());
				break;
			case "result_reward_achievement":
				PopAchievement.Pop(null);
				break;
			case "result_item_upgrade":
			case "result_evolve":
			case "result_summon":
			case "result_skill_upgrade":
				// Upgrades, evolution and summons are done from the team screen.
				MyInfo.Pop(null);
				break;
			default:
				A2X.LogWarning("GuideData no action : " + info.Id);
				break;
		}
	}

	static void MoveToBattle(CActor monster)
	{
		if (monster == null)
		{
			A2X.Log("GuideData no monster to fight");
			return;
		}
		AutoMoveManager.instance.MoveToMonsterForBattle(monster, null);
	}

	// The Id of the current quest's first objective of that type, or null.
	static string GetQuestTarget(string objectiveType)
	{
		QuestInfo quest = QuestManager.m_curQuestInfo;
		if (quest == null || quest.Objectives == null)
			return null;
		ObjectiveInfo objective = quest.Objectives.Find(o => o.Type == objectiveType);
		return objective == null ? null : objective.Id;
	}

	// The nearest living field monster, of that id unless monsterId is null.
	static CActor FindNearestMonster(string monsterId)
	{
		Vector3 pos = PlayerHeros.Player.Position;
		CActor nearest = null;
		foreach (CActor actor in CActor.AllActorList)
		{
			if (!(actor is CFieldMonster) || actor.Status.IsDie || !actor.IsActive)
				continue;
			if (monsterId != null && actor.Status.ID != monsterId)
				continue;
			if (nearest == null || Vector3.Distance(pos, actor.Position) < Vector3.Distance(pos, nearest.Position))
				nearest = actor;
		}
		return nearest;
	}

	// The monster another player in the field is fighting, to join that battle.
	static CActor FindOthersMonster()
	{
		if (RandomTile.ms_Instance == null)
			return null;
		foreach (OtherPlayer other in OtherPlayerManager.instance.OtherPlayers.Values)
		{
			FieldOtherPlayer fieldPlayer = other as FieldOtherPlayer;
			if (fieldPlayer == null || !fieldPlayer.IsBattle)
				continue;
			RandomTile.FieldMonsterData mon = RandomTile.ms_Instance.GetFieldMonsterData(fieldPlayer.battleMonsterObjectId);
			if (mon != null)
				return mon.Monster;
		}
		return null;
	}
}
