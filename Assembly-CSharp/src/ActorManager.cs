/*
 * Builds game actors as new GameObjects: heroes, allies and enemy monsters from table data, NPCs,
 * and other players' heroes from server JSON. Each factory creates the object, attaches a model,
 * adds the matching component and fills a fresh CStatus, so callers get an actor with Status set.
 * Ally and monster creation log and return null when the table id is unknown. CreateNoModelHero
 * adds a model-less hero under the friend root and fills it through SettingOtherHero plus optional
 * stats.
 */
using UnityEngine;
using System;
using fastJSON;
using Dalsanex.Net;

public class ActorManager : MonoSingleton<ActorManager> {

	public static T CreateHero<T>( string gender="Man") where T : CHero
	{
		// The name is "Base_" plus the uppercased first letter of gender, e.g. "Man" gives
		// "Base_M"; an empty gender throws here.
		string actor = "Base_"+gender.ToUpper()[0];
		GameObject go = new GameObject();
		go.name = actor;
		CHeroModel.CreateActorModel( gender, go);
		// The model is built before the component is added, and Status is then replaced with a new
		// CStatus.
		T player = go.AddComponent(typeof(T)) as T;
		player.Status = new CStatus();
		return player;
	}
	
	/// <summary>
	/// With loadModel false the ally has only status and feature data, and MakeAllyModel must be
	/// called later to build its visuals.
	/// </summary>
	public static CAlly CreateAllyCharacter( string id, bool loadModel = true) {
		AllyCharacterInfo allyInfo = GameData_EX< AllyCharacterData, AllyCharacterInfo>.GetData( id);
		if ( allyInfo == null) {
			A2X.LogError( "error AllyCharacterData : " + id);
			return null;
		}
		
		GameObject go = new GameObject();
		go.name = allyInfo.Model;
		CAlly ally = go.AddComponent( typeof( CAlly)) as CAlly;
		ally.Status = new CStatus();
		ally.Status.IFF = IFFType.Ally;
		ally.Status.ID = id;
		ally.Status.NAME = allyInfo.Name;
		ally.Status.CLASS = allyInfo.ClassId;
		ally.Status.ATTR = allyInfo.ElementId;
		ally.Status.JOB = allyInfo.JobId;
		ally.Status.GRADE = allyInfo.Grade;
		ally.Feature.HairColor = allyInfo.Hair_Color;
		ally.Feature.BodyColor = allyInfo.Body_Color;
		if (loadModel)
		{
			MakeAllyModel(ally);
		}
		return ally;
	}

	public static void MakeAllyModel(CAlly ally)
	{
		// The table is re-read by Status.ID, so the ally's ID must already be set, as
		// CreateAllyCharacter does.
		AllyCharacterInfo allyInfo = GameData_EX<AllyCharacterData, AllyCharacterInfo>.GetData(ally.Status.ID);
		if (allyInfo == null)
		{
			A2X.LogError("error AllyCharacterData : " + ally.Status.ID);
			return;
		}
		CActorModel.CreateActorModel(allyInfo.Model, ally.gameObject);
		// Setup runs in order: model first, then InitBaseObject and SetActive, and only then are
		// weapon and costume applied.
		ally.InitBaseObject();
		ally.SetActive(true);
		for (int i=0; i<allyInfo.BaseEquipment.Count; ++i) 
		{
			HeroBaseEquip bEquip = allyInfo.BaseEquipment[i];
			// Only base equipment whose type parses to Weapon is applied; other types are skipped.
			Constants.ItemTypes type = StringExtension.ParseEnum<Constants.ItemTypes>(bEquip.Type);
			if (type == Constants.ItemTypes.Weapon)
			{
				ally.ChangeWeapon(bEquip.ItemId);
			}
		}

		// The costume is applied only when Feature.CostumeID is non-empty.
		if (!StringExtension.IsNullOrEmpty(ally.Feature.CostumeID))
		{
			ally.SetCostume(ally.Feature.CostumeID, false);
		}
	}

	public static CMonster CreateEnemyMonster(string id, bool isBattleMonster = true) {
		MonsterEnemyInfo monsterInfo = GameData_EX< MonsterEnemyData, MonsterEnemyInfo>.GetData( id);
		if ( monsterInfo == null) {
			A2X.Log( "Can't find MonsterEnemyInfo : " + id);
			return null;
		}
		
		// createMonster의 주 역할은 monsterInfo에 있는 데이터의 초기화.
		GameObject go = new GameObject();
		go.name = monsterInfo.Model;
		CActorModel.CreateActorModel( monsterInfo.Model, go);
		CMonster monster;
		// isBattleMonster picks a CMonster or a CFieldMonster component; both are then set up
		// through the same CMonster reference.
		if (isBattleMonster) {
			monster = go.AddComponent( typeof( CMonster)) as CMonster;	
		}
		else {
			monster = go.AddComponent( typeof( CFieldMonster)) as CFieldMonster;	
		}
		monster.Status = new CStatus();
		monster.Status.IFF = IFFType.Enemy;
		monster.Status.ID = id;
		monster.Status.NAME = monsterInfo.Name;
		monster.Status.ATTR = monsterInfo.ElementId;
		monster.Status.IsDie = false;
		monster.Type = StringExtension.ParseEnum<Constants.MonsterTypes>(monsterInfo.Type);
		// Scale multiplies the existing local scale, e.g. 1.5 turns (1,1,1) into (1.5,1.5,1.5).
		go.transform.localScale = go.transform.localScale * monsterInfo.Scale; //몬스터 크기 조절
		monster.Skill.SetBaseAttack(monsterInfo.BasicSkillId, monsterInfo.BasicSkillAni);
		for (int i = 0; i < monsterInfo.ActiveSkills.Count; ++i) {
			EnemyActiveSkillInfo skill = monsterInfo.ActiveSkills[i];
			// Skills fill ActiveSkills by index, so that array must be at least as long as the
			// table's list.
			monster.Skill.ActiveSkills[i] = new CMonActiveSkill(skill.SkillId, skill.SkillLevel, skill.RepeatTurn);
		}
		return monster;
	}

	public static CNPC CreateNPC( string id, Transform transfrom)
	{
		NPC_Info info = NPC_Data.GetData( id);

		GameObject go = new GameObject();
		go.name = id;
		CActorModel.CreateActorModel( info.Model, go);

		// A null transform leaves the new object at its default position and rotation.
		if(transfrom != null )
		{
			go.transform.position = transfrom.position;
			go.transform.rotation = transfrom.rotation;
		}

		CNPC npc = go.AddComponent( typeof( CNPC)) as CNPC;
		npc.Status = new CStatus();
		npc.Status.ID = id;
		npc.Status.NAME = info.Name;

		return npc;
	}

	//server
	public static void SettingOtherHero (CHero other, fastJSON.JsonData data) {
		// Fills the given hero from a server reply holding "account" and "character" objects; no
		// model is created here.
		AccountInfo info = new AccountInfo();

		// account
		JsonData js = data.GetObject("account");
		info.SetData (js, false);

		// character
		other.Status = new CStatus();
		other.Status.IFF = IFFType.Ally;
		// Every other player's hero gets the fixed ID "Others", so the USN is what tells them
		// apart.
		other.Status.ID = "Others";
		other.Status.USN = info.usn;

		// The chained assignment sets both Status.NAME and the GameObject's name to the nickname.
		other.Status.NAME =
			other.name =
				info.nick_name;

		// RANK and LV both take the account level.
		other.Status.RANK =
			other.Status.LV = info.level;

		if (other is COtherHero) {
			((COtherHero)other).Account = info; //json에서 넘어온 account 값
		}

		// 외형 변경
		JsonData chJson = data.GetObject( "character");
		// Character JSON goes through CharDefault into both Status and Feature, while helmet
		// visibility comes from the account options.
		CharDefault cdf = CharDefault.Create( chJson, false);
		other.Status.SetData( cdf);
		other.Feature.SetData( cdf);
		other.Feature.IsHelmet = info.option.is_helmet;
	}

	public static CHeroNoModel CreateNoModelHero ( fastJSON.JsonData data) {
		JsonData js = data.GetObject("character");

		JsonData appJs = js.GetObject("appearance");
		string gender = appJs.GetString("gender");

		// Uses the same naming rule as CreateHero, with gender read from character.appearance.
		string actor = "Base_"+gender.ToUpper()[0];
		GameObject go = new GameObject();
		go.name = actor;
		
		CHeroNoModel info = go.AddComponent< CHeroNoModel> ();
		// The hero is parented under FriendManager.FriendsRoot, so that root must exist before
		// this call.
		info.gameObject.transform.parent = FriendManager.FriendsRoot.transform;

		SettingOtherHero(info, data);

		// The stats the friend list sorts by, when the reply gives them.
		JsonData stats = js.GetObject("stats");
		// A reply without stats leaves Stats untouched.
		if (stats != null) {
			info.Stats[Constants.StatTypes.ST_HP] = stats.GetInt("max_hp");
			info.Stats[Constants.StatTypes.ST_ATK] = stats.GetInt("atk");
			info.Stats[Constants.StatTypes.ST_DEF] = stats.GetInt("def");
		}

		A2X.Log("[ CreateNoModelHero ] = " + info.Status.NAME);  //test log
		return info;
	}
}
