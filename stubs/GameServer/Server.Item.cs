// Stand-in for the game's server, the items, allies and skills part: selling, bag expansion, the book's ally
// stats, item reinforce, skill mastery and reinforce, and evolution. What each costs is in item_costs.json.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
	public partial class Server
	{
		// The rcodes of a refused request: too little gold, crystal or material, or nothing to do
		// (the last step or level reached, an item locked, worn or not bought).
		const int NOT_ENOUGH_GOLD = 3100;
		const int NOT_ENOUGH_CRYSTAL = 3101;
		const int NOT_ENOUGH_MATERIAL = 3102;
		const int NOT_ALLOWED = 3103;

		static readonly string[] s_qualities = { "Normal", "Regular", "Premium", "U" };

		partial void AddItemHandlers()
		{
			m_requests["ItemSell"] = ItemSell;
			m_requests["InvenExpand"] = InvenExpand;
			m_requests["BookAlly"] = BookAlly;
			m_requests["ItemReinforce"] = ItemReinforce;
			m_requests["SkillUpgradeMastery"] = SkillUpgradeMastery;
			m_requests["SkillUpgradeMasteryTeam"] = SkillUpgradeMasteryTeam;
			m_requests["SkillUpgrade"] = SkillUpgrade;
			m_requests["SkillUpgradeTeam"] = SkillUpgradeTeam;
			m_requests["AllyEvolution"] = AllyEvolution;
		}

		// Sells count of each item at its price (item_costs.json "sell_prices" by id; an id not
		// there is not bought): the gold goes to the account, the items leave the bag (delete_items).
		// Locked and worn items are refused, and then nothing is sold.
		(int rcode, JsonNode data) ItemSell(JsonObject body)
		{
			JsonObject prices = Load("item_costs.json")["sell_prices"].AsObject();
			JsonArray inventory = Load("inventory.json").AsArray();
			JsonObject account = Load("account.json").AsObject();
			JsonArray deleted = new JsonArray();
			int gold = 0;
			foreach (JsonNode one in body["items"]?.AsArray() ?? new JsonArray())
			{
				JsonObject item = FindItem(inventory, (string)one["item_id"] ?? "");
				if (item == null)
				{
					return (404, null);
				}
				int held = (int?)item["count"] ?? 1;
				int count = (int?)one["count"] ?? held;
				if ((bool?)item["is_lock"] == true || (bool?)item["is_equip"] == true || !prices.ContainsKey((string)item["id"]) || count < 1 || count > held)
				{
					return (NOT_ALLOWED, null);
				}
				gold += (int)prices[(string)item["id"]] * count;
				if (count == held)
				{
					inventory.Remove(item);
				}
				else
				{
					item["count"] = held - count;
				}
				deleted.Add(new JsonObject { ["item_id"] = item["item_id"].DeepClone(), ["amount"] = count });
			}
			AddTo(account, "gold", gold);
			Save("inventory.json", inventory);
			Save("account.json", account);
			return (0, new JsonObject { ["account"] = account.DeepClone(), ["delete_items"] = deleted });
		}

		// The bag of that type grows by its next step (item_costs.json "inven_expand": {type: [{step,
		// cost, add}]}), for cost crystals, the free ones first.
		(int rcode, JsonNode data) InvenExpand(JsonObject body)
		{
			string type = (string)body["type"] ?? "";
			JsonObject account = Load("account.json").AsObject();
			if (!(account["inven_" + type.ToLower()] is JsonObject bag) || !(Load("item_costs.json")["inven_expand"]?[type] is JsonArray steps))
			{
				return (404, null);
			}
			int step = ((int?)bag["expand_step"] ?? 0) + 1;
			JsonNode next = null;
			foreach (JsonNode one in steps)
			{
				if ((int?)one["step"] == step)
				{
					next = one;
				}
			}
			if (next == null)
			{
				return (NOT_ALLOWED, null);
			}
			if (!TakeCrystal(account, (int)next["cost"]))
			{
				return (NOT_ENOUGH_CRYSTAL, null);
			}
			bag["expand_step"] = step;
			bag["MaxSize"] = ((int?)bag["MaxSize"] ?? 0) + (int)next["add"];
			Save("account.json", account);
			return (0, new JsonObject { ["account"] = account.DeepClone() });
		}

		static bool TakeCrystal(JsonObject account, int cost)
		{
			int free = (int?)account["free_crystal"] ?? 0;
			int cash = (int?)account["cash_crystal"] ?? 0;
			if (free + cash < cost)
			{
				return false;
			}
			int fromFree = Math.Min(free, cost);
			account["free_crystal"] = free - fromFree;
			account["cash_crystal"] = cash - (cost - fromFree);
			return true;
		}

		// An ally's stats as the book shows them: a new ally's (ally_stats.json). 404 for an ally not there.
		(int rcode, JsonNode data) BookAlly(JsonObject body)
		{
			string allyId = (string)body["ally_id"] ?? "";
			if (LoadOr("ally_stats.json", new JsonObject())[allyId] == null)
			{
				return (404, null);
			}
			return (0, new JsonObject { ["stats"] = FirstStats(allyId) });
		}

		// A reinforce (item_costs.json "reinforce": {gold, max_level, rates, qualities}) takes the
		// gold and raises the item's level by 3 with the chance rates.ultra, 2 with rates.big, else 1
		// (up to max_level); each level of "qualities" reached raises its quality to that one.
		(int rcode, JsonNode data) ItemReinforce(JsonObject body)
		{
			JsonNode rule = Load("item_costs.json")["reinforce"];
			JsonArray inventory = Load("inventory.json").AsArray();
			JsonObject item = FindItem(inventory, (string)body["item_id"] ?? "");
			string type = (string)item?["type"];
			if (type != "Weapon" && type != "Armor" && type != "Accessory")
			{
				return (404, null);
			}
			int level = (int?)item["level"] ?? 0;
			int maxLevel = (int)rule["max_level"];
			if (level >= maxLevel)
			{
				return (NOT_ALLOWED, null);
			}
			JsonObject account = Load("account.json").AsObject();
			int gold = (int)rule["gold"];
			if (((int?)account["gold"] ?? 0) < gold)
			{
				return (NOT_ENOUGH_GOLD, null);
			}
			AddTo(account, "gold", -gold);

			double draw = Random.Shared.NextDouble();
			double ultra = (double?)rule["rates"]?["ultra"] ?? 0;
			double big = (double?)rule["rates"]?["big"] ?? 0;
			int offset = draw < ultra ? 3 : draw < ultra + big ? 2 : 1;
			level = Math.Min(level + offset, maxLevel);
			item["level"] = level;

			int quality = Math.Max(Array.IndexOf(s_qualities, (string)item["quality"] ?? ""), 0);
			foreach (KeyValuePair<string, JsonNode> one in rule["qualities"]?.AsObject() ?? new JsonObject())
			{
				if (level >= int.Parse(one.Key))
				{
					quality = Math.Max(quality, Array.IndexOf(s_qualities, (string)one.Value));
				}
			}
			item["quality"] = s_qualities[quality];

			Save("inventory.json", inventory);
			Save("account.json", account);
			return (0, new JsonObject { ["account"] = account.DeepClone(), ["delete_items"] = new JsonArray(), ["item"] = item.DeepClone() });
		}

		// The hero (character.id) or the ally (item_id) of that id in character.json, or null.
		static JsonObject FindChar(JsonObject hero, string charId)
		{
			if (hero["character"] is JsonObject character && (string)character["id"] == charId)
			{
				return character;
			}
			foreach (JsonNode ally in hero["allys"]?.AsArray() ?? new JsonArray())
			{
				if ((string)ally["item_id"] == charId)
				{
					return ally.AsObject();
				}
			}
			return null;
		}

		// The skill of skills (by "index") or team_skills (by "id") that matches, or null.
		static JsonObject FindSkill(JsonNode skills, string key, string value)
		{
			foreach (JsonNode skill in skills?.AsArray() ?? new JsonArray())
			{
				if (skill[key]?.ToString() == value)
				{
					return skill.AsObject();
				}
			}
			return null;
		}

		// The charge of the level above the skill's (item_costs.json "skill_charges" or
		// "team_skill_charges": [{level, target_mastery, gold, material, count}]), or null past the last.
		JsonNode NextCharge(string table, JsonObject skill)
		{
			int next = ((int?)skill["level"] ?? 1) + 1;
			foreach (JsonNode charge in Load("item_costs.json")[table]?.AsArray() ?? new JsonArray())
			{
				if ((int?)charge["level"] == next)
				{
					return charge;
				}
			}
			return null;
		}

		(int rcode, JsonNode data) SkillUpgradeMastery(JsonObject body)
		{
			JsonObject hero = Load("character.json").AsObject();
			JsonObject owner = FindChar(hero, (string)body["char_id"] ?? "");
			JsonObject skill = owner == null ? null : FindSkill(owner["skills"], "index", (string)body["index"] ?? "");
			return RaiseMastery(hero, owner, skill, "skill_charges");
		}

		(int rcode, JsonNode data) SkillUpgradeMasteryTeam(JsonObject body)
		{
			JsonObject hero = Load("character.json").AsObject();
			JsonObject owner = hero["character"] as JsonObject;
			JsonObject skill = owner == null ? null : FindSkill(owner["team_skills"], "id", (string)body["team_skill_id"] ?? "");
			return RaiseMastery(hero, owner, skill, "team_skill_charges");
		}

		// One practice of the skill: the next level's charge in gold and material is taken and its
		// mastery goes up by one, while it is below that level's target.
		(int rcode, JsonNode data) RaiseMastery(JsonObject hero, JsonObject owner, JsonObject skill, string table)
		{
			if (skill == null)
			{
				return (404, null);
			}
			JsonNode charge = NextCharge(table, skill);
			int mastery = (int?)skill["mastery"] ?? 0;
			if (charge == null || mastery >= (int)charge["target_mastery"])
			{
				return (NOT_ALLOWED, null);
			}
			JsonObject account = Load("account.json").AsObject();
			int gold = (int)charge["gold"];
			if (((int?)account["gold"] ?? 0) < gold)
			{
				return (NOT_ENOUGH_GOLD, null);
			}
			JsonArray inventory = Load("inventory.json").AsArray();
			JsonArray deleted = TakeCost(inventory, new JsonArray(new JsonObject { ["id"] = charge["material"].DeepClone(), ["amount"] = charge["count"].DeepClone() }));
			if (deleted == null)
			{
				return (NOT_ENOUGH_MATERIAL, null);
			}
			AddTo(account, "gold", -gold);
			skill["mastery"] = mastery + 1;
			Save("inventory.json", inventory);
			Save("account.json", account);
			Save("character.json", hero);
			return (0, CharReply(hero, owner, new JsonObject { ["account"] = account.DeepClone(), ["delete_items"] = deleted }));
		}

		// The hero's changes come back as character, an ally's as ally.
		static JsonObject CharReply(JsonObject hero, JsonObject owner, JsonObject reply)
		{
			reply[owner == hero["character"] ? "character" : "ally"] = owner.DeepClone();
			return reply;
		}

		(int rcode, JsonNode data) SkillUpgrade(JsonObject body)
		{
			JsonObject hero = Load("character.json").AsObject();
			JsonObject owner = FindChar(hero, (string)body["char_id"] ?? "");
			JsonObject skill = owner == null ? null : FindSkill(owner["skills"], "index", (string)body["index"] ?? "");
			return RaiseLevel(hero, owner, skill, "skill_charges");
		}

		(int rcode, JsonNode data) SkillUpgradeTeam(JsonObject body)
		{
			JsonObject hero = Load("character.json").AsObject();
			JsonObject owner = hero["character"] as JsonObject;
			JsonObject skill = owner == null ? null : FindSkill(owner["team_skills"], "id", (string)body["team_skill_id"] ?? "");
			return RaiseLevel(hero, owner, skill, "team_skill_charges");
		}

		// A skill whose mastery has reached the next level's target goes up to that level, its
		// mastery starting again from 0.
		(int rcode, JsonNode data) RaiseLevel(JsonObject hero, JsonObject owner, JsonObject skill, string table)
		{
			if (skill == null)
			{
				return (404, null);
			}
			JsonNode charge = NextCharge(table, skill);
			if (charge == null || ((int?)skill["mastery"] ?? 0) < (int)charge["target_mastery"])
			{
				return (NOT_ALLOWED, null);
			}
			skill["level"] = (int)charge["level"];
			skill["mastery"] = 0;
			Save("character.json", hero);
			return (0, CharReply(hero, owner, new JsonObject()));
		}

		// The hero or ally goes up a grade (its grade, else its table's "grades" in item_costs.json)
		// for the soulstones and gold of its grade (item_costs.json "evolve": {grade: {soulstones,
		// gold}}); its stone is "soulstones"[its ally id, or "hero"].
		(int rcode, JsonNode data) AllyEvolution(JsonObject body)
		{
			JsonNode rule = Load("item_costs.json")["evolve"];
			JsonObject hero = Load("character.json").AsObject();
			JsonObject owner = FindChar(hero, (string)body["char_id"] ?? "");
			if (owner == null)
			{
				return (404, null);
			}
			bool isHero = owner == hero["character"];
			int grade = (int?)owner["grade"] ?? (int?)rule["grades"]?[(string)owner["id"]] ?? 1;
			JsonNode cost = rule["costs"]?[grade.ToString()];
			string stone = (string)rule["soulstones"]?[isHero ? "hero" : (string)owner["id"]];
			if (cost == null || stone == null)
			{
				return (NOT_ALLOWED, null);
			}
			JsonObject account = Load("account.json").AsObject();
			int gold = (int)cost["gold"];
			if (((int?)account["gold"] ?? 0) < gold)
			{
				return (NOT_ENOUGH_GOLD, null);
			}
			JsonArray inventory = Load("inventory.json").AsArray();
			JsonArray deleted = TakeCost(inventory, new JsonArray(new JsonObject { ["id"] = stone, ["amount"] = cost["soulstones"].DeepClone() }));
			if (deleted == null)
			{
				return (NOT_ENOUGH_MATERIAL, null);
			}
			AddTo(account, "gold", -gold);
			owner["grade"] = grade + 1;
			Save("inventory.json", inventory);
			Save("account.json", account);
			Save("character.json", hero);
			return (0, new JsonObject { ["account"] = account.DeepClone(), ["delete_items"] = deleted, ["grade"] = grade + 1 });
		}
	}
}
