using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Walks the player on its own (auto play): along the navigation path to a field monster, stopping
/// within attack range, facing it, and fights it. One walk at a time.
/// </summary>
public class AutoMoveManager : MonoSingleton<AutoMoveManager>
{
	// The field walking speed, the one other players' moves are replayed at.
	const float MOVE_SPEED = 5f;
	const float BATTLE_RANGE = 2f;

	Coroutine m_coMove;

	public static void StopAll()
	{
		instance.Stop();
	}

	/// <summary>
	/// Starts the walk to monster (stopping any other walk); once the player stands in range of it,
	/// their field battle starts and onArrive runs.
	/// </summary>
	public void MoveToMonsterForBattle(CActor monster, Action onArrive)
	{
		Stop();
		m_coMove = StartCoroutine(eMoveToMonster(monster, onArrive));
	}

	void Stop()
	{
		if (m_coMove != null)
			StopCoroutine(m_coMove);
		m_coMove = null;
	}

	IEnumerator eMoveToMonster(CActor monster, Action onArrive)
	{
		CHero player = PlayerHeros.Player;
		List<Vector3> path = ActorMoveController.CalcNavMesh(player.Position, monster.Position);
		for (int i = 1; i < path.Count; ++i)
		{
			while (player.Position != path[i])
			{
				// The monster may be gone (killed by someone else) before the player gets there.
				if (monster == null)
				{
					m_coMove = null;
					yield break;
				}
				if (Vector3.Distance(player.Position, monster.Position) <= BATTLE_RANGE)
					break;

				player.Position = Vector3.MoveTowards(player.Position, path[i], MOVE_SPEED * Time.deltaTime);
				yield return null;
			}
		}

		m_coMove = null;
		if (monster == null)
			yield break;
		player.LookAtTarget(monster.gameObject);
		// Arriving fights it, as walking into it does.
		DungeonScene.Instance.FieldBattleStart((CFieldMonster)monster);
		if (onArrive != null)
			onArrive();
	}
}
