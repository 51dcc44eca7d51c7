using UnityEngine;

/// <summary>
/// The dungeon scene; Instance is set while it is up.
/// </summary>
public class DungeonScene : Scene
{
	public static DungeonScene Instance { get; private set; }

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
