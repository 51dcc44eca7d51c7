/*
 * Checks actors built the way the game builds them, driving the engine's frames with Engine.Run
 * and asserting status, stats, animation and battle movement. Every test starts from
 * Engine.NewScene, so all times below count from that test's own calls. MakeActor gives each actor
 * its model child and status. The hit test also loads the tables through ResourceDB and calls
 * SetUpBattle to fill BattleManager before any attack is sent; the projectile test loads the
 * tables only when they are not loaded yet.
 */
using System.Collections.Generic;
using System.Reflection;
using Dalsanex.Net.Constants;
using Dalsanex.Net.Protobuf;
using UnityEngine;
using Xunit;

public class ActorTests
{
	// An actor as the game builds one: its model prefab (missing art, so a placeholder) as the
	// child "model" with a CActorModel, then the actor component, which finds it, then its status.
	static T MakeActor<T>(string id, IFFType iff) where T : CActor
	{
		var go = new GameObject(id);
		GameObject model = ResourceDB.GetInstance(id + "_model");
		model.name = "model";
		// The model art's dummy, which the placeholder lacks.
		new GameObject("body_dummy").transform.SetParent(model.transform, false);
		model.transform.parent = go.transform;
		model.AddComponent<CActorModel>();
		T actor = go.AddComponent<T>();
		// Status goes on after the component is added; its ID and USN are the keys that
		// CActor.FindCreated and FindCreatedUsn match in the first test.
		actor.Status = new CStatus { ID = id, CHARID = id, USN = "usn_" + id, NAME = id, IFF = iff };
		return actor;
	}

	[Fact]
	public void ActorsTakeTheirModelStatusAndStats()
	{
		Engine.NewScene();
		CHero hero = MakeActor<CHero>("hero", IFFType.Ally);
		CMonster slime = MakeActor<CMonster>("mon_slime", IFFType.Enemy);
		CNPC smith = MakeActor<CNPC>("NPC_Smith", IFFType.Ally);
		// ActorModel is the very CActorModel added to the "model" child, and ModelObject ends up
		// on the Character layer.
		Assert.Same(slime.transform.Find("model").GetComponent<CActorModel>(), slime.ActorModel);
		Assert.Equal(LayerMask.NameToLayer("Character"), hero.ModelObject.layer);
		Assert.Same(smith, CActor.FindCreated("NPC_Smith"));
		Assert.Same(hero, CActor.FindCreatedUsn("usn_hero"));

		var reported = new List<string>();
		// Worked trace: SetMaxHP(120) reports 0/120 because HP is still 0; SetHP(500) is clamped
		// to 120; ReduceHP(50) gives 70; ReduceHP(100) stops at 0 rather than -30. The mana calls
		// add no report, and AddMana(45) is capped at the max of 30.
		slime.On_HPModified = (hp, max) => reported.Add(hp + "/" + max);
		slime.SetMaxHP(120);
		slime.SetHP(500);
		slime.ReduceHP(50);
		slime.ReduceHP(100);
		slime.SetMaxMana(30);
		slime.AddMana(45);
		Assert.Equal(new[] { "0/120", "120/120", "70/120", "0/120" }, reported);
		Assert.Equal(30, slime.Stats.Mana);

		// Destroy is deferred, so one short Run ends the frame before the lookup stops finding the
		// NPC, while the other actors stay registered.
		Object.Destroy(smith.gameObject);
		Engine.Run(0.01f);
		Assert.Null(CActor.FindCreated("NPC_Smith"));
		Assert.Same(slime, CActor.FindCreated("mon_slime"));
	}

	[Fact]
	public void FieldActorStandsIdleAndLoopsItsFieldAttackUntilToldToStand()
	{
		Engine.NewScene();
		CMonster slime = MakeActor<CMonster>("mon_slime", IFFType.Enemy);
		Engine.Run(0.1f);
		Assert.True(slime.isIdle);
		Assert.True(slime.IsPlayingAnimation("idle_01"));

		// Times count from FieldBattle: attack_01 plays at 0.1 s, has given way to idle_01 by 1.1
		// s, and plays again by 1.95 s, so the field attack repeats with an idle gap between.
		slime.FieldBattle();
		Assert.False(slime.isIdle);
		Engine.Run(0.1f);
		Assert.True(slime.IsPlayingAnimation("attack_01"));
		Engine.Run(1f);
		Assert.False(slime.IsPlayingAnimation("attack_01"));
		Assert.True(slime.IsPlayingAnimation("idle_01"));
		Engine.Run(0.85f);
		Assert.True(slime.IsPlayingAnimation("attack_01"));

		// 2.5 s is longer than the cycle above, yet idle_01 is the clip left, so FieldStand ends
		// the loop.
		slime.FieldStand();
		Engine.Run(2.5f);
		Assert.True(slime.isIdle);
		Assert.Equal("idle_01", slime.PlayAnimation);
		Assert.False(slime.IsPlayingAnimation("attack_01"));
	}

	[Fact]
	public void ActorRunsFrameByFrameToItsBattlePlaceThenStands()
	{
		Engine.NewScene();
		CHero hero = MakeActor<CHero>("hero", IFFType.Ally);
		Engine.Run(0.1f);
		var place = new Vector3(1, 0, 2);
		hero.BattleReady(place, Quaternion.identity);
		hero.BattleEnter();
		// BattleEnter starts the hero 10 units along +x from its place (1, 0, 2). Assert.Equal on
		// vectors goes through Vector3's Equals, which compares components exactly rather than
		// within the tolerance of ==, so every position asserted here must land exactly.
		Assert.Equal(new Vector3(11, 0, 2), hero.Position);

		float x = hero.Position.x;
		// Each 0.05 s frame must bring x strictly closer; after 0.2 s the hero is still short of
		// the place and running with run_01.
		for (int i = 0; i < 4; i++)
		{
			Engine.Run(0.05f);
			Assert.True(hero.Position.x < x);
			x = hero.Position.x;
		}
		Assert.True(x > place.x);
		Assert.True(hero.IsPlayingAnimation("run_01"));
		Assert.False(hero.IsBattleStand());

		// At 0.6 s in all it stands exactly on the place, playing idle_03.
		Engine.Run(0.4f);
		Assert.Equal(place, hero.Position);
		Assert.True(hero.IsBattleStand());
		Assert.Equal("idle_03", hero.PlayAnimation);

		// NextBattle runs the hero on along -x: at 0.5 s x is between -5 and -3, and by 1.1 s it
		// stands at -9, 10 units past its place.
		hero.NextBattle();
		Engine.Run(0.5f);
		Assert.InRange(hero.Position.x, -5f, -3f);
		Assert.False(hero.IsBattleStand());
		Engine.Run(0.6f);
		Assert.Equal(new Vector3(-9, 0, 2), hero.Position);
		Assert.True(hero.IsBattleStand());
	}

	// The battle setup that fills BattleManager is not in the build, so the attacker's group and
	// the target's cells (target on cell 4) go in through its private fields.
	static MonsterGroup SetUpBattle(CMonster attacker, CHero target)
	{
		var monsters = new MonsterGroup { m_BattleMembers = new[] { new BattleMember { Actor = attacker } } };
		var heroes = new PlayerGroup { m_BattleMembers = new[] { new BattleMember { Actor = target, IsPlayerMember = true } } };
		// Cell i sits at column i % BattleCell.X and row i / BattleCell.X; each cell is a scene
		// object, so the target can be readied on cell 4's position.
		var cells = new BattleCell[BattleCell.X * BattleCell.Y];
		for (int i = 0; i < cells.Length; i++)
		{
			cells[i] = new GameObject("cell" + i).AddComponent<BattleCell>();
			cells[i].m_CellIndex = i;
			cells[i].transform.position = new Vector3(i % BattleCell.X, 0, i / BattleCell.X);
		}
		// Cell 4 holds the hero, matching TargetObjectId = 4 in the hit test's attack.
		cells[4].Member = heroes.m_BattleMembers[0];

		BattleManager battle = new GameObject("battle").AddComponent<BattleManager>();
		BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic;
		// GetField gives null if a field is renamed, and SetValue on that null throws, so these
		// names must follow BattleManager's private fields.
		typeof(BattleManager).GetField("m_BattleGroups", flags).SetValue(battle, new List<BattleGroup> { monsters, heroes });
		var byTeam = new Dictionary<BattleCell.TeamTypes, BattleCell[]> { { BattleCell.TeamTypes.Ally, cells } };
		typeof(BattleManager).GetField("m_Cells", flags).SetValue(battle, byTeam);
		// This group is the one whose member the hit test later finds marked IsActionEnd.
		attacker.m_MyGroup = monsters;
		target.BattleReady(cells[4].transform.position, Quaternion.identity);
		return monsters;
	}

	[Fact]
	public void HitKeysSplitTheDamageOverTheHitsAndTheLastOneEndsTheHit()
	{
		Engine.NewScene();
		ResourceDB.ClearFlag();
		ResourceDB.Download();
		TestServer.RunUntil(() => ResourceDB.IsLoadedFinish);
		CMonster slime = MakeActor<CMonster>("mon_slime", IFFType.Enemy);
		// BattleObjectIds 2 and 1 are what the attack's ActorObjectId and its target result's
		// ObjectId refer to.
		slime.BattleObjectId = 2;
		slime.Skill.BaseAttack = new CSkill("skill_basic_01", 1, string.Empty);
		CHero hero = MakeActor<CHero>("hero", IFFType.Ally);
		hero.BattleObjectId = 1;
		hero.SetMaxHP(100);
		hero.SetHP(100);
		MonsterGroup monsters = SetUpBattle(slime, hero);
		slime.BattleReady(new Vector3(10, 0, 1), Quaternion.identity);
		Engine.Run(0.1f);

		var attack = new ZSP_BASIC_ATTACK { ActorObjectId = 2, TargetObjectId = 4 };
		// The reply gives 11 damage leaving 89 HP; the two hits below apply it as 6 and then 5.
		attack.Targets.Add(new PB_TARGET_RESULT { ObjectId = 1, IsTarget = true, IsActualApply = true, ExtJson = "{\"damage\":11,\"hp\":89}" });
		int hitEnds = 0, turnEnds = 0;
		slime.On_HitEnd = a => hitEnds++;
		slime.On_TurnActionEnd = a => turnEnds++;
		slime.BasicAttack(attack);
		// It runs to the target, plays its two-hit attack clip, which has no events, and waits.
		Engine.Run(2f);
		Assert.Equal(100, hero.Stats.HP);
		Assert.Equal(0, turnEnds);

		// hit3 changes nothing on this two-hit skill; hit1 takes 6 (100 to 94), hit2 takes the
		// remaining 5 to reach the reply's 89, and only that last hit raises On_HitEnd. Each hit
		// leaves one damage popup, showing 6 and 5.
		slime.SendMessage("On_Event", "hit3");
		Assert.Equal(100, hero.Stats.HP);
		slime.SendMessage("On_Event", "hit1");
		Assert.Equal(94, hero.Stats.HP);
		Assert.Equal(0, hitEnds);
		slime.SendMessage("On_Event", "hit2");
		Assert.Equal(89, hero.Stats.HP);
		Assert.Equal(1, hitEnds);
		var popups = new List<string>();
		foreach (DamageValue value in NGUIScene.guiRoot.GetComponentsInChildren<DamageValue>())
		{
			popups.Add(value.m_Label.text);
		}
		Assert.Equal(new[] { "6", "5" }, popups);

		// One more second lets the slime return to the place it was readied on, end its turn once
		// and mark its group member IsActionEnd.
		Engine.Run(1f);
		Assert.Equal(1, turnEnds);
		Assert.True(monsters.m_BattleMembers[0].IsActionEnd);
		Assert.Equal(new Vector3(10, 0, 1), slime.Position);
		Assert.True(slime.IsBattleStand());
	}

	[Fact]
	public void ProjectileFliesToItsTargetThenCallsBack()
	{
		Engine.NewScene();
		if (!ResourceDB.IsLoadedFinish)
		{
			ResourceDB.Download();
			TestServer.RunUntil(() => ResourceDB.IsLoadedFinish);
		}
		CHero mage = MakeActor<CHero>("mage", IFFType.Ally);
		CMonster slime = MakeActor<CMonster>("mon_slime", IFFType.Enemy);
		slime.transform.position = new Vector3(10, 0, 0);
		mage.m_CurrentAttack = new CSkill("skill_fire_01", 1, null);
		var cell = new GameObject("cell").AddComponent<BattleCell>();
		cell.Member = new BattleMember { Actor = slime };

		// Nullable so the asserts can tell "not called yet" (null) from a miss (false).
		bool? hit = null;
		// The mage stays at the origin and the slime is 10 units along x: after 0.2 s the shot is
		// 3.5 to 5 units out, and by 0.6 s it has reached the slime, been destroyed, reported a
		// hit and left ProjectileList, which is keyed by the shooter's BattleObjectId.
		Projectile shot = Projectile.Create("hit1", mage, cell, isHit => hit = isHit);
		Engine.Run(0.2f);
		Assert.InRange(shot.transform.position.x, 3.5f, 5f);
		Assert.Null(hit);
		Engine.Run(0.4f);
		Assert.True(shot == null);
		Assert.True(hit);
		Assert.False(Projectile.ProjectileList.ContainsKey(mage.BattleObjectId));

		// An empty cell 6 units away is still flown to within 0.4 s, but the callback gets false.
		cell.Member = null;
		cell.transform.position = new Vector3(6, 0, 0);
		hit = null;
		shot = Projectile.Create("hit1", mage, cell, isHit => hit = isHit);
		Engine.Run(0.1f);
		Assert.Null(hit);
		Engine.Run(0.3f);
		Assert.False(hit);
	}
}
