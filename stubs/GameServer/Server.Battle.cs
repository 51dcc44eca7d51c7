// Stand-in for the game's server: its battles on the field socket. A spawn starts the duel that the
// data folder sets up (help_battle.json after an accepted call for help, pvp_battle.json outside any
// map), and a field monster that the player reaches its own (maps.json's mobs); each field message (ZP_, written with BelvoRia) is answered with its ZSP_, computed from the
// fighters' stats and battle.json's skills; the other users' members and the enemies act on their own.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json.Nodes;
using Dalsanex.Net.Protobuf;

namespace GameServer
{
	public partial class Server
	{
		static readonly BelvoRia s_model = new BelvoRia();

		// One fighter as the server keeps it: the battle data's member with its atk and def.
		class Fighter
		{
			public int ObjectId;
			public string ItemId;
			public bool IsEnemy;
			public bool IsLocal;
			public int Cell;
			public int Hp;
			public int MaxHp;
			public int Atk;
			public int Def;
			public bool Acted;
		}

		// A session's duel: its fighters, and for a help battle the reward a win stores.
		class Duel
		{
			public List<Fighter> Fighters = new List<Fighter>();
			public bool IsOver;
			public JsonArray RewardInventory;
			public JsonNode RewardHero;
			// A field monster's battle: the exp a win gives the account and each of the player's fighters.
			public int RewardExp;
			// And its gold, items and elite points: the bag's in the open field, the account's gold elsewhere.
			public JsonObject RewardGains;
		}

		readonly Dictionary<Session, Duel> m_duels = new Dictionary<Session, Duel>();
		readonly HashSet<Session> m_helpAsked = new HashSet<Session>();

		partial void AddBattleHandlers()
		{
			m_commands["ZP_BASIC_ATTACK"] = BasicAttack;
			m_commands["ZP_CAST_SKILL"] = CastSkill;
			m_commands["ZP_CAST_TEAM_SKILL"] = CastTeamSkill;
			m_commands["BattleRevive"] = BattleRevive;
			m_commands["ReviveAll"] = ReviveAll;
			m_commands["FieldBattleStart"] = FieldBattleStart;
			m_commands["DuelLeave"] = DuelLeave;
			m_commands["LeaveParty"] = (session, data) => (0, new JsonObject());
		}

		// A friend's call for help (help_request.json: {usn, nick_name, gender, job_id, map_id,
		// field_server_key, field_id}) reaches the player once a connection, as it enters the lobby.
		void AskForHelp(Session session)
		{
			JsonNode request = LoadOr("help_request.json", null);
			if (request != null && m_helpAsked.Add(session))
			{
				session.AfterReply.Add(Push("HelpRequest", request));
			}
		}

		// The duel a spawn starts: after an accepted call for help the help battle (REQ_DUEL_REQUEST,
		// then REQ_DUEL_START; 404 with none set up), outside any map the PvP duel (RES_DUEL), in a
		// map none.
		void SpawnDuel(Session session, JsonObject state)
		{
			if (!string.IsNullOrEmpty((string)state["help_usn"]))
			{
				state["help_usn"] = null;
				Save("field.json", state);
				if (!(LoadOr("help_battle.json", null) is JsonObject help))
				{
					JsonObject refused = Push("REQ_DUEL_REQUEST", new JsonObject());
					refused["rcode"] = 404;
					session.AfterReply.Add(refused);
					return;
				}
				Duel duel = StartDuel(session, help);
				SetUpReward(duel, help);
				session.AfterReply.Add(Push("REQ_DUEL_REQUEST", new JsonObject()));
				session.AfterReply.Add(Push("REQ_DUEL_START", help));
				BeginDuel(session, duel, help);
			}
			else if (state["map_id"] == null && LoadOr("pvp_battle.json", null) is JsonObject pvp)
			{
				Duel duel = StartDuel(session, pvp);
				session.AfterReply.Add(Push("RES_DUEL", pvp));
				BeginDuel(session, duel, pvp);
			}
		}

		// The fight with a monster of the map the player is on (maps.json's mobs [{object_id, id, pos,
		// battle}]): its battle, as the help battle's, for mob_object_id. 404 for a monster not there.
		(int rcode, JsonNode data) FieldBattleStart(Session session, JsonObject data)
		{
			string mapId = (string)LoadOr("field.json", new JsonObject())["map_id"] ?? "";
			int objectId = (int?)data["monster_object_id"] ?? 0;
			JsonNode mob = null;
			foreach (JsonNode m in Load("maps.json")[mapId]?["mobs"]?.AsArray() ?? new JsonArray())
			{
				if ((int?)m["object_id"] == objectId)
				{
					mob = m;
				}
			}
			if (!(mob?["battle"]?.DeepClone() is JsonObject battle))
			{
				return (404, null);
			}
			battle["mob_object_id"] = objectId;
			Duel duel = StartDuel(session, battle);
			duel.RewardExp = (int?)battle["exp"] ?? 0;
			duel.RewardGains = battle;
			session.AfterReply.Add(Push("REQ_DUEL_START", battle));
			BeginDuel(session, duel, battle);
			return (0, new JsonObject());
		}

		// The player is out of its duel.
		(int rcode, JsonNode data) DuelLeave(Session session, JsonObject data)
		{
			m_duels.Remove(session);
			return (0, new JsonObject { ["leave_type"] = data["leave_type"]?.DeepClone() });
		}

		// The battle data as the client reads it, filled in with another user's hero data from
		// players.json. Its fighters make the duel.
		Duel StartDuel(Session session, JsonObject battle)
		{
			string localUsn = (string)Load("account.json")["usn"];
			Duel duel = new Duel();
			foreach (JsonNode user in battle["users"]?.AsArray() ?? new JsonArray())
			{
				string usn = (string)user["usn"];
				bool isLocal = usn == localUsn;
				if (!isLocal && user["data"] == null && FindPlayer(Load("players.json").AsArray(), usn) is JsonObject player)
				{
					JsonObject data = player["character"].DeepClone().AsObject();
					data["usn"] = usn;
					data["nick_name"] = player["account"]["nick_name"]?.DeepClone();
					data["level"] = player["account"]["level"]?.DeepClone();
					user["data"] = data;
					user["is_viewer"] = true;
				}
				foreach (JsonNode member in user["members"]?.AsArray() ?? new JsonArray())
				{
					duel.Fighters.Add(NewFighter(member, false, isLocal));
				}
			}
			foreach (JsonNode mob in battle["mobs"]?.AsArray() ?? new JsonArray())
			{
				duel.Fighters.Add(NewFighter(mob, true, false));
			}
			m_duels[session] = duel;
			return duel;
		}

		static Fighter NewFighter(JsonNode member, bool isEnemy, bool isLocal)
		{
			int maxHp = (int?)member["max_hp"] ?? 1;
			return new Fighter
			{
				ObjectId = (int)member["object_id"],
				ItemId = (string)member["item_id"],
				IsEnemy = isEnemy,
				IsLocal = isLocal,
				Cell = (int?)member["cell"] ?? 0,
				Hp = (int?)member["hp"] ?? maxHp,
				MaxHp = maxHp,
				Atk = (int?)member["atk"] ?? 0,
				Def = (int?)member["def"] ?? 0,
			};
		}

		// The help battle's reward (help_gacha.list [{id, type, count}]) as the client shows it: the
		// entries as the bag will hold them after a win, which stores them.
		void SetUpReward(Duel duel, JsonObject help)
		{
			if (!(help["help_gacha"] is JsonObject gacha))
			{
				return;
			}
			duel.RewardInventory = Load("inventory.json").AsArray();
			duel.RewardHero = Load("character.json");
			JsonArray list = new JsonArray();
			foreach (JsonNode item in gacha["list"]?.AsArray() ?? new JsonArray())
			{
				list.Add(AddItem(duel.RewardInventory, duel.RewardHero.AsObject(), (string)item["id"], (string)item["type"], (int?)item["count"] ?? 1, (string)item["quality"]));
			}
			gacha["list"] = list;
		}

		// After the start: the local hero's stats in this battle, and the first turn.
		void BeginDuel(Session session, Duel duel, JsonObject battle)
		{
			Fighter hero = duel.Fighters.Find(f => f.IsLocal);
			if (hero != null)
			{
				session.AfterReply.Add(FieldPush(new ZSP_STAT_UPDATE { Attack = hero.Atk, Defence = hero.Def, MaxHP = hero.MaxHp }));
			}
			RunDuel(session, duel);
		}

		// A field message pushed to the client: {pb: its bytes, written with BelvoRia}.
		static JsonObject FieldPush(PB_ABSTRACT_MSG packet)
		{
			MemoryStream stream = new MemoryStream();
			s_model.Serialize(stream, packet);
			return Push(packet.GetType().Name, new JsonObject { ["pb"] = Convert.ToBase64String(stream.ToArray()) });
		}

		static T ReadPacket<T>(JsonObject data) where T : PB_ABSTRACT_MSG
		{
			MemoryStream stream = new MemoryStream(Convert.FromBase64String((string)data["pb"]));
			return (T)s_model.Deserialize(stream, null, typeof(T));
		}

		// ---- The player's actions ----

		(int rcode, JsonNode data) BasicAttack(Session session, JsonObject data)
		{
			ZP_BASIC_ATTACK request = ReadPacket<ZP_BASIC_ATTACK>(data);
			ZSP_BASIC_ATTACK answer = new ZSP_BASIC_ATTACK { ActorObjectId = request.ActorObjectId, TargetObjectId = request.TargetObjectId, SkillLevel = 1 };
			m_duels.TryGetValue(session, out Duel duel);
			Fighter actor = LocalActor(duel, request.ActorObjectId);
			answer.ReturnCode = actor == null ? 1 : Strike(duel, new List<Fighter> { actor }, request.TargetObjectId, null, answer.Targets);
			return Answer(session, duel, answer.ReturnCode, answer);
		}

		(int rcode, JsonNode data) CastSkill(Session session, JsonObject data)
		{
			ZP_CAST_SKILL request = ReadPacket<ZP_CAST_SKILL>(data);
			ZSP_CAST_SKILL answer = new ZSP_CAST_SKILL { ActorObjectId = request.ActorObjectId, TargetObjectId = request.TargetObjectId, SkillId = request.SkillId, SkillLevel = 1 };
			m_duels.TryGetValue(session, out Duel duel);
			Fighter actor = LocalActor(duel, request.ActorObjectId);
			answer.ReturnCode = actor == null ? 1 : Strike(duel, new List<Fighter> { actor }, request.TargetObjectId, request.SkillId, answer.Targets);
			return Answer(session, duel, answer.ReturnCode, answer);
		}

		// All the player's members still to act cast the team skill; their attacks add up.
		(int rcode, JsonNode data) CastTeamSkill(Session session, JsonObject data)
		{
			ZP_CAST_TEAM_SKILL request = ReadPacket<ZP_CAST_TEAM_SKILL>(data);
			ZSP_CAST_TEAM_SKILL answer = new ZSP_CAST_TEAM_SKILL { TeamSkillId = request.TeamSkillId, Target = request.Target, TeamSkillLevel = 1 };
			m_duels.TryGetValue(session, out Duel duel);
			List<Fighter> casters = duel == null || duel.IsOver ? new List<Fighter>() : duel.Fighters.FindAll(f => f.IsLocal && f.Hp > 0 && !f.Acted);
			casters.ForEach(f => answer.Casters.Add(f.ObjectId));
			answer.ReturnCode = casters.Count == 0 ? 1 : Strike(duel, casters, request.Target, request.TeamSkillId, answer.Targets);
			return Answer(session, duel, answer.ReturnCode, answer);
		}

		// A living member of the player's that has not acted this turn, or null.
		static Fighter LocalActor(Duel duel, int objectId)
		{
			if (duel == null || duel.IsOver)
			{
				return null;
			}
			return duel.Fighters.Find(f => f.ObjectId == objectId && f.IsLocal && f.Hp > 0 && !f.Acted);
		}

		// The answer goes out after the reply; an action taken runs the duel on.
		(int rcode, JsonNode data) Answer(Session session, Duel duel, int rcode, PB_ABSTRACT_MSG answer)
		{
			session.AfterReply.Add(FieldPush(answer));
			if (rcode == 0)
			{
				RunDuel(session, duel);
			}
			return (rcode, new JsonObject());
		}

		// The actors hit the other side's fighters in the skill's scope around the target cell, for
		// atk * power / 100 - def each, at least 1 (a team's atk is its casters' sum; a basic
		// attack, skillId null, has power 100; a skill with "critical" true hits critically, options 1).
		// A skill with "heal" true raises its own side's HP instead, by power to their max HP, in a
		// RegenHealth log (type 1) as the client applies heals. 2 when no living fighter of that side
		// stands on the target.
		int Strike(Duel duel, List<Fighter> actors, int targetCell, string skillId, List<PB_TARGET_RESULT> results)
		{
			JsonNode skill = skillId == null ? null : LoadOr("battle.json", new JsonObject())["skills"]?[skillId];
			int power = (int?)skill?["power"] ?? 100;
			bool heal = (bool?)skill?["heal"] == true;
			bool targetIsEnemy = actors[0].IsEnemy == heal;
			if (duel.Fighters.Find(f => f.Cell == targetCell && f.IsEnemy == targetIsEnemy && f.Hp > 0) == null)
			{
				return 2;
			}

			int atk = 0;
			foreach (Fighter actor in actors)
			{
				atk += actor.Atk;
				actor.Acted = true;
			}
			foreach (int cell in ScopeCells(targetCell, skill?["scope"]))
			{
				Fighter target = duel.Fighters.Find(f => f.Cell == cell && f.IsEnemy == targetIsEnemy && f.Hp > 0);
				if (target == null)
				{
					continue;
				}
				JsonObject ext;
				if (heal)
				{
					int healed = Math.Min(power, target.MaxHp - target.Hp);
					target.Hp += healed;
					ext = new JsonObject { ["hp"] = target.Hp, ["logs"] = new JsonArray { new JsonObject { ["type"] = 1, ["hp"] = target.Hp, ["effect_hp"] = healed } } };
				}
				else
				{
					int damage = Math.Max(1, atk * power / 100 - target.Def);
					target.Hp = Math.Max(0, target.Hp - damage);
					ext = new JsonObject { ["damage"] = damage, ["hp"] = target.Hp, ["is_died"] = target.Hp == 0, ["options"] = (bool?)skill?["critical"] == true ? 1 : 0 };
				}
				results.Add(new PB_TARGET_RESULT { ObjectId = target.ObjectId, IsTarget = cell == targetCell, IsActualApply = true, EffectIndex = 0, ExtJson = ext.ToJsonString() });
			}
			return 0;
		}

		// The cells of a 3 by 3 grid (index = row * 3 + column) that the scope's offsets [[x, y]]
		// put around the target; the target alone with none.
		static List<int> ScopeCells(int targetCell, JsonNode scope)
		{
			List<int> cells = new List<int>();
			JsonArray offsets = scope?.AsArray() ?? new JsonArray { new JsonArray { 0, 0 } };
			foreach (JsonNode offset in offsets)
			{
				int x = targetCell % 3 + (int)offset[0];
				int y = targetCell / 3 + (int)offset[1];
				if (x >= 0 && x < 3 && y >= 0 && y < 3)
				{
					cells.Add(y * 3 + x);
				}
			}
			return cells;
		}

		// ---- The duel's turns ----

		// Plays what is not the player's to choose: the other users' members attack, and once every
		// member of the players has acted, the enemies do, and a new turn starts. Stops where the
		// player is to act, or at the end: the enemies all down is a win (a help battle's reward is
		// stored), the players' members (or the player's own) all down the end of it.
		void RunDuel(Session session, Duel duel)
		{
			while (!IsDuelOver(duel))
			{
				foreach (Fighter other in duel.Fighters.FindAll(f => !f.IsEnemy && !f.IsLocal && f.Hp > 0 && !f.Acted))
				{
					AutoAttack(session, duel, other);
					if (IsDuelOver(duel))
					{
						return;
					}
				}
				if (duel.Fighters.Exists(f => f.IsLocal && f.Hp > 0 && !f.Acted))
				{
					return;
				}
				foreach (Fighter enemy in duel.Fighters.FindAll(f => f.IsEnemy && f.Hp > 0))
				{
					AutoAttack(session, duel, enemy);
					if (IsDuelOver(duel))
					{
						return;
					}
				}
				duel.Fighters.ForEach(f => f.Acted = false);
			}
		}

		// A basic attack on the first living fighter of the other side, by cell.
		void AutoAttack(Session session, Duel duel, Fighter actor)
		{
			Fighter target = null;
			foreach (Fighter f in duel.Fighters)
			{
				if (f.IsEnemy != actor.IsEnemy && f.Hp > 0 && (target == null || f.Cell < target.Cell))
				{
					target = f;
				}
			}
			ZSP_BASIC_ATTACK answer = new ZSP_BASIC_ATTACK { ActorObjectId = actor.ObjectId, TargetObjectId = target.Cell, SkillLevel = 1 };
			Strike(duel, new List<Fighter> { actor }, target.Cell, null, answer.Targets);
			session.AfterReply.Add(FieldPush(answer));
		}

		bool IsDuelOver(Duel duel)
		{
			if (duel.IsOver)
			{
				return true;
			}
			bool isWin = !duel.Fighters.Exists(f => f.IsEnemy && f.Hp > 0);
			duel.IsOver = isWin || !duel.Fighters.Exists(f => f.IsLocal && f.Hp > 0);
			if (isWin && duel.RewardInventory != null)
			{
				Save("inventory.json", duel.RewardInventory);
				Save("character.json", duel.RewardHero);
			}
			if (isWin && duel.RewardExp > 0)
			{
				GiveExp(duel);
			}
			if (isWin && duel.RewardGains != null)
			{
				GiveGains(duel.RewardGains);
			}
			return duel.IsOver;
		}

		// The win's exp: to the account, and to the player's hero and allies that fought (by item_id, the
		// hero's its id).
		void GiveExp(Duel duel)
		{
			JsonObject account = Load("account.json").AsObject();
			account["exp"] = ((int?)account["exp"] ?? 0) + duel.RewardExp;
			Save("account.json", account);
			JsonNode hero = Load("character.json");
			List<JsonNode> chars = new List<JsonNode> { hero["character"] };
			chars.AddRange(hero["allys"]?.AsArray() ?? new JsonArray());
			foreach (Fighter fighter in duel.Fighters.FindAll(f => f.IsLocal))
			{
				JsonNode found = chars.Find(c => ((string)c["item_id"] ?? (string)c["id"]) == fighter.ItemId);
				JsonNode stats = found?["stats"];
				if (stats != null)
				{
					stats["exp"] = ((int?)stats["exp"] ?? 0) + duel.RewardExp;
				}
			}
			Save("character.json", hero);
		}

		// The win's gains (gold, items [{id, type, count}], elite_point): on an open field's map (maps.json's type
		// Field), to its bag, field.json; elsewhere the gold to the account.
		void GiveGains(JsonObject battle)
		{
			JsonObject state = LoadOr("field.json", new JsonObject()).AsObject();
			if ((string)Load("maps.json")[(string)state["map_id"] ?? ""]?["type"] != "Field")
			{
				JsonObject account = Load("account.json").AsObject();
				AddTo(account, "gold", (int?)battle["gold"] ?? 0);
				Save("account.json", account);
				return;
			}
			AddTo(state, "gold", (int?)battle["gold"] ?? 0);
			AddTo(state, "elite_point", (int?)battle["elite_point"] ?? 0);
			JsonArray items = state["items"] as JsonArray;
			if (items == null)
			{
				state["items"] = items = new JsonArray();
			}
			foreach (JsonNode item in battle["items"]?.AsArray() ?? new JsonArray())
			{
				items.Add(item.DeepClone());
			}
			Save("field.json", state);
		}

		// The player's fallen members come back at full HP for battle.json's revive_crystal (free
		// crystals first): {members: [{object_id, hp}], account: {free_crystal, cash_crystal}}. 404
		// with no duel, 1400 when the crystals are too few. The duel goes on with a new turn.
		(int rcode, JsonNode data) BattleRevive(Session session, JsonObject data)
		{
			if (!m_duels.TryGetValue(session, out Duel duel))
			{
				return (404, null);
			}
			JsonObject account = ChargeRevive();
			if (account == null)
			{
				return (1400, null);
			}

			JsonArray members = new JsonArray();
			foreach (Fighter member in duel.Fighters.FindAll(f => f.IsLocal && f.Hp == 0))
			{
				member.Hp = member.MaxHp;
				members.Add(new JsonObject { ["object_id"] = member.ObjectId, ["hp"] = member.Hp });
			}
			duel.IsOver = false;
			duel.Fighters.ForEach(f => f.Acted = false);
			RunDuel(session, duel);
			return (0, new JsonObject
			{
				["members"] = members,
				["account"] = new JsonObject { ["free_crystal"] = account["free_crystal"].DeepClone(), ["cash_crystal"] = account["cash_crystal"].DeepClone() },
			});
		}

		// The player's fallen ones in the field come back, for the same crystals: {account}; 1400 when
		// they are too few.
		(int rcode, JsonNode data) ReviveAll(Session session, JsonObject data)
		{
			JsonObject account = ChargeRevive();
			if (account == null)
			{
				return (1400, null);
			}
			return (0, new JsonObject
			{
				["account"] = new JsonObject { ["free_crystal"] = account["free_crystal"].DeepClone(), ["cash_crystal"] = account["cash_crystal"].DeepClone() },
			});
		}

		// Takes battle.json's revive_crystal from the account, free crystals first; null (nothing
		// taken) when they are too few.
		JsonObject ChargeRevive()
		{
			int price = (int?)LoadOr("battle.json", new JsonObject())["revive_crystal"] ?? 0;
			JsonObject account = Load("account.json").AsObject();
			int free = (int?)account["free_crystal"] ?? 0;
			int cash = (int?)account["cash_crystal"] ?? 0;
			if (free + cash < price)
			{
				return null;
			}
			account["free_crystal"] = Math.Max(0, free - price);
			account["cash_crystal"] = cash - Math.Max(0, price - free);
			Save("account.json", account);
			return account;
		}
	}
}
