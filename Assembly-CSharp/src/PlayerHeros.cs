using System;
using System.Collections.Generic;
using fastJSON;
using UnityEngine;
using Dalsanex.Net.Constants;

/// <summary>
/// The signed-in player: the hero and the party in use.
/// </summary>
public static class PlayerHeros
{
	public static AccountInfo Account;

	/// <summary>
	/// Told the account's exp whenever the account changes.
	/// </summary>
	public static event System.Action<int> ExpModifier;

	public static int Level
	{
		get { return Account.level; }
	}

	/// <summary>
	/// Setting it also sets the account's level, the one its exp has reached.
	/// </summary>
	public static int EXP
	{
		get { return Account.exp; }
		set
		{
			Account.exp = value;
			Account.level = AccountLevelExpData.GetLvFromExp(value);
			OnAccountModified();
		}
	}

	public static int Gold
	{
		get { return Account.gold; }
		set { Account.gold = value; }
	}

	public static int ElitePoint
	{
		get { return Account.elite_point; }
		set { Account.elite_point = value; }
	}

	// Crystals held: the free ones and the paid ones.
	public static int Crystal
	{
		get { return Account.free_crystal + Account.cash_crystal; }
	}

	/// <summary>
	/// Told the crystals held whenever they change.
	/// </summary>
	public static event System.Action<int> CrystalModifier;

	public static void OnCrystalModified()
	{
		if (CrystalModifier != null)
			CrystalModifier(Crystal);
	}

	// An achievement reward is waiting to be claimed.
	public static bool is_achievement_reward;

	public static void OnAccountModified()
	{
		if (Player != null)
			Player.Status.RANK = Account.level;
		if (ExpModifier != null)
			ExpModifier(EXP);
	}
	public static CHero Player;
	public static PartyGroup partyGroup;

	/// <summary>
	/// The party in use by slot; an empty slot is null.
	/// </summary>
	public static CAlly[] PlayMember
	{
		get { return partyGroup.Members; }
	}

	/// <summary>
	/// Builds the signed-in player from the character login:
	/// {account, character:{id, job_id, element_id, appearance, stats, team_skills:[{id, level}]},
	/// allys:[{item_id, id, stats}], groups:[{group_num, team_skill, monsters:[{idx, is_hero, id}]}],
	/// inven_items:[…PlayerInventory.AddItems…]}, stats as UpdateCharStat takes them. The party in
	/// use is the account's group_num. onLoad runs when all is built.
	/// </summary>
	public static void InitializePlayer(JsonData data, Action onLoad)
	{
		Account = new AccountInfo();
		Account.SetData(data.GetObject("account"), true);

		JsonData character = data.GetObject("character");
		CharDefault cdf = CharDefault.Create(character, false);
		Player = ActorManager.CreateHero<CHero>(cdf.Gender);
		// What the hero walks into (the lobby's exit to the field, a field's traps) knows its body as "Player".
		Player.gameObject.name = "Player";
		Player.PrepareCollider();
		UnityEngine.Object.DontDestroyOnLoad(Player.gameObject);
		Player.Status.IFF = IFFType.Ally;
		Player.Status.USN = Account.usn;
		Player.Status.NAME = Account.nick_name;
		Player.Status.RANK = Account.level;
		Player.Status.SetData(cdf);
		Player.Status.GRADE = character.GetInt("grade");
		Player.Feature.SetData(cdf);
		DressHero(Player);
		UpdateCharStat(Player, character.GetObject("stats"));

		PlayerTeamSkillList.Clear();
		HeroSkillSetting(Player, character);

		PlayerAllyCharacterList.Clear();
		JsonData allys = data.GetArray("allys");
		for (int i = 0; i < allys.Count; ++i)
		{
			JsonData one = (JsonData)allys[i];
			CAlly ally = ActorManager.CreateAllyCharacter(one.GetString("id"));
			ally.Status.CHARID = one.GetString("item_id");
			if (one.ContainsKey("grade"))
				ally.Status.GRADE = one.GetInt("grade");
			UpdateCharStat(ally, one.GetObject("stats"));
			AllySkillSetting(ally, one);
			PlayerAllyCharacterList.Add(ally, true);
		}

		PlayerPartyManager.Clear();
		JsonData groups = data.GetArray("groups");
		for (int i = 0; i < groups.Count; ++i)
		{
			JsonData one = (JsonData)groups[i];
			PartyGroup group = new PartyGroup();
			group.Index = one.GetInt("group_num");
			group.team_skill_id = one.GetString("team_skill");
			JsonData monsters = one.GetArray("monsters");
			for (int j = 0; j < monsters.Count; ++j)
			{
				JsonData member = (JsonData)monsters[j];
				group.Members[member.GetInt("idx")] = member.GetBool("is_hero") ? Player : PlayerAllyCharacterList.Find(member.GetString("id"));
			}
			PlayerPartyManager.Add(group);
		}
		ChangePartyGroup(Account.group_num);

		PlayerInventory.Clear();
		PlayerInventory.AddItems(data.GetArray("inven_items"));

		onLoad();
	}

	// Puts on the hero's look: body, weapon, the armour, then any costume over it.
	static void DressHero(CHero hero)
	{
		hero.DefaultBody(hero.Feature);
		if (string.IsNullOrEmpty(hero.Feature.WeaponId))
			hero.EquipBaseModel(EquipSlot.Weapon);
		else
			hero.ChangeWeapon(hero.Feature.WeaponId);

		hero.ChangeArmor(hero.Feature.ArmorIds);
		if (!string.IsNullOrEmpty(hero.Feature.CostumeID))
			hero.SetCostume(hero.Feature.CostumeID);
	}

	/// <summary>
	/// Takes the server's stats of the actor: {level, exp, hp, max_hp, mana, max_mana}.
	/// </summary>
	public static void UpdateCharStat(CActor actor, JsonData stats)
	{
		actor.Status.LV = stats.GetInt("level");
		actor.Status.EXP = stats.GetInt("exp");
		UpdateCharStat(actor.Stats, stats);
	}

	public static void UpdateCharStat(CStats stats, JsonData data)
	{
		stats.HP = data.GetInt("hp");
		stats.MaxHP = data.GetInt("max_hp");
		stats.Mana = data.GetInt("mana");
		stats.MaxMana = data.GetInt("max_mana");
	}

	/// <summary>
	/// Takes the hero's skills (as AllySkillSetting) and the team skills it owns
	/// (team_skills:[{id, level, mastery}]); the team skills held are changed in place.
	/// </summary>
	public static void HeroSkillSetting(CHero hero, JsonData character)
	{
		AllySkillSetting(hero, character);

		JsonData teamSkills = character.GetArray("team_skills");
		for (int i = 0; i < teamSkills.Count; ++i)
		{
			JsonData one = (JsonData)teamSkills[i];
			TeamSkill skill = PlayerTeamSkillList.GetTeamSkill(one.GetString("id"));
			if (skill == null)
			{
				skill = new TeamSkill();
				skill.Id = one.GetString("id");
				PlayerTeamSkillList.Add(skill);
			}
			skill.Level = one.GetInt("level");
			skill.Mastery = one.GetInt("mastery");
		}
	}

	/// <summary>
	/// Takes the actor's skills, skills:[{id, index, level, mastery}], index its slot: an active
	/// skill's in ActiveSkills, any other's in PassiveSkills. The skills held are changed in place.
	/// </summary>
	public static void AllySkillSetting(CAlly ally, JsonData data)
	{
		JsonData skills = data.GetArray("skills");
		for (int i = 0; i < skills.Count; ++i)
		{
			JsonData one = (JsonData)skills[i];
			int index = one.GetInt("index");
			int level = one.GetInt("level");
			CSkill skill = new CSkill(one.GetString("id"), level, string.Empty);
			Dictionary<int, CSkill> slots = skill.SkillInfo.eActivationType == ActivationTypes.Active ? ally.Skill.ActiveSkills : ally.Skill.PassiveSkills;
			CSkill held;
			if (slots.TryGetValue(index, out held) && held.ID == skill.ID)
			{
				skill = held;
				skill.Level = level;
				skill.LevelEffect = skill.SkillInfo.GetLevelEffect(level);
			}
			else
			{
				skill.Index = index;
				skill.Owner = ally;
				slots[index] = skill;
			}
			skill.Mastery = one.GetInt("mastery");
		}
	}

	/// <summary>
	/// Puts the party group of that number (from 1) in use.
	/// </summary>
	public static void ChangePartyGroup(int index)
	{
		partyGroup = PlayerPartyManager.GetGroup(index);
	}

	/// <summary>
	/// The party is back from a dungeon: everyone up again, at full HP, standing.
	/// </summary>
	public static void EndDungeon()
	{
		foreach (CAlly member in PlayMember)
		{
			if (member == null)
				continue;
			member.Status.IsDie = false;
			member.Stats.HP = member.Stats.MaxHP;
			member.FieldStand();
		}
	}

	/// <summary>
	/// Drops the hero and its party groups (a relogin builds them anew).
	/// </summary>
	public static void ClearHero()
	{
		if (Player != null)
			UnityEngine.Object.Destroy(Player.gameObject);
		Player = null;
		partyGroup = null;
	}

	/// <summary>
	/// True for the player's hero and the members of the party in use.
	/// </summary>
	public static bool IsMyMember(CActor actor)
	{
		if (actor == null)
			return false;
		if (actor == Player)
			return true;
		if (partyGroup == null)
			return false;
		foreach (CAlly member in partyGroup.Members)
		{
			if (member != null && member == actor)
				return true;
		}
		return false;
	}

	/// <summary>
	/// Another player's ally from their summary: {item_id, id, stats, appearance:{weapon:{id, level},
	/// costume:{id}}}, stats as UpdateCharStat takes them. loadModel dresses its model at once.
	/// </summary>
	public static CAlly JsonToOtherAllyCharacter(JsonData data, bool loadModel)
	{
		CAlly ally = ActorManager.CreateAllyCharacter(data.GetString("id"), false);
		ally.Status.CHARID = data.GetString("item_id");
		UpdateCharStat(ally, data.GetObject("stats"));

		JsonData appearance = data.GetObject("appearance");
		ally.Feature.CostumeID = appearance.GetObject("costume").GetString("id");
		ally.WeaponLv = appearance.GetObject("weapon").GetInt("level");
		if (loadModel)
		{
			ActorManager.MakeAllyModel(ally);
			string weaponId = appearance.GetObject("weapon").GetString("id");
			if (!string.IsNullOrEmpty(weaponId))
				ally.ChangeWeapon(weaponId);
		}
		return ally;
	}

	/// <summary>
	/// Dresses other in the appearance the field server sends, where each item is given by its
	/// table PK: the weapon, the costume, and each armour slot (an empty slot shows the base body).
	/// </summary>
	public static void JsonToOtherAppearance(COtherHero other, JsonData appearance)
	{
		WeaponInfo weapon = WeaponData.GetData(appearance.GetObject("weapon").GetInt("pk"));
		other.ChangeWeapon(weapon == null ? string.Empty : weapon.Id);

		foreach (EquipSlot slot in new[] { EquipSlot.Armor_Helmet, EquipSlot.Armor_Body, EquipSlot.Armor_Pants, EquipSlot.Armor_Hand, EquipSlot.Armor_Foot })
		{
			ArmorInfo armor = ArmorData.GetData(appearance.GetObject(slot.ToString().ToLower()).GetInt("pk"));
			if (armor == null)
				other.EquipBaseModel(slot);
			else
				other.ChangeArmor(armor.Id);
		}

		CostumeInfo costume = CostumeData.GetData(appearance.GetObject("costume").GetInt("pk"));
		if (costume != null)
			other.SetCostume(costume.Id);
	}

	/// <summary>
	/// Drops the player and goes back to the login screen. isClearAccount also forgets the saved
	/// account, so the next start signs in anew.
	/// </summary>
	public static void Logout(bool isClearAccount)
	{
		if (isClearAccount)
		{
			UserAccount.ClearSavingAccount();
			PlatformServiceInst.ClearSocialInstance();
		}

		if (ClientNet.webSocket != null)
			ClientNet.webSocket.Disconnect();

		ClearHero();
		PlayerAllyCharacterList.Clear();
		PlayerPartyManager.Clear();
		Account = null;
		PlayerInventory.Clear();

		AutoFade.LoadLevel("Login", 0, 0.5f, 0.5f, Color.black);
	}
}
