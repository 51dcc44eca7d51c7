// Stand-in for the game's server, quests and the open field: entering a map's dungeon, the players in its field, and the
// open field's bag (its expansion, and what it gathered handed over on leaving).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace GameServer
{
	public partial class Server
	{
		// field_players.json as last read, and the sessions in a map's field (by session, the map).
		string m_fieldPlayersText;
		Dictionary<string, JsonObject> m_fieldPlayers = new Dictionary<string, JsonObject>();
		readonly Dictionary<Session, string> m_fieldSessions = new Dictionary<Session, string>();

		partial void AddQuestHandlers()
		{
			m_requests["FreeFieldInvenRecv"] = FreeFieldInvenRecv;
			m_requests["FreeFieldBagExpand"] = FreeFieldBagExpand;

			// The field's start also takes the bag in, empty; entering the Dungeon service with a map enters the map's
			// field, and leaving it leaves the field.
			Func<JsonObject, (int rcode, JsonNode data)> fieldStart = m_requests["FreeFieldStart"];
			m_requests["FreeFieldStart"] = body =>
			{
				(int rcode, JsonNode data) result = fieldStart(body);
				if (result.rcode == 0)
				{
					TakeBagIn((string)body["bag_id"] ?? "");
				}
				return result;
			};
			Func<Session, JsonObject, (int rcode, JsonNode data)> enterService = m_commands["EnterService"];
			m_commands["EnterService"] = (session, data) => (string)data["service"] == "Dungeon" && data["map_id"] != null ? EnterDungeon(session, data) : enterService(session, data);
			Func<Session, JsonObject, (int rcode, JsonNode data)> dungeonLeave = m_commands["DungeonLeave"];
			m_commands["DungeonLeave"] = (session, data) =>
			{
				lock (m_fieldSessions)
				{
					m_fieldSessions.Remove(session);
				}
				return dungeonLeave(session, data);
			};
			_ = WatchFieldPlayers();
		}

		// ---- Dungeon: maps.json holds each map's objects and traps, field_players.json the players in each field ----

		// Into the map's field: the map's data (objects, traps), with the field entered, the players to load with the map
		// (plrs, guild_plrs: the stand-in has no guilds) and, after the reply, each other player in the field (AddFieldUser).
		(int rcode, JsonNode data) EnterDungeon(Session session, JsonObject data)
		{
			string mapId = (string)data["map_id"] ?? "";
			if (!(Load("maps.json")[mapId] is JsonObject map))
			{
				return (404, null);
			}
			JsonObject state = LoadOr("field.json", new JsonObject()).AsObject();
			state["field_server_key"] = "local";
			state["field_id"] = 1;
			state["map_id"] = mapId;
			Save("field.json", state);

			session.InLobby = false;
			session.InField = true;
			lock (m_fieldSessions)
			{
				m_fieldSessions[session] = mapId;
			}
			foreach (JsonNode player in LoadOr("field_players.json", new JsonArray()).AsArray())
			{
				if ((string)player["map_id"] == mapId)
				{
					session.AfterReply.Add(Push("AddFieldUser", new JsonObject { ["plr"] = FieldUser(player.AsObject()) }));
				}
			}

			JsonObject reply = map.DeepClone().AsObject();
			reply["service"] = "Dungeon";
			reply["field_server_key"] = "local";
			reply["field_id"] = 1;
			reply["plrs"] = new JsonArray();
			reply["guild_plrs"] = new JsonArray();
			return (0, reply);
		}

		// A player in the field as the client loads one: its place and state, and its character (data) from players.json.
		JsonObject FieldUser(JsonObject player)
		{
			JsonObject found = FindPlayer(Load("players.json").AsArray(), (string)player["usn"]);
			JsonObject account = found?["account"] as JsonObject ?? new JsonObject();
			JsonObject character = found?["character"] as JsonObject ?? new JsonObject();
			return new JsonObject
			{
				["usn"] = player["usn"]?.DeepClone(),
				["object_id"] = player["object_id"]?.DeepClone(),
				["rank_level"] = account["level"]?.DeepClone(),
				["move_type"] = player["move_type"]?.DeepClone() ?? 0,
				["move_time"] = player["move_time"]?.DeepClone() ?? 0,
				["pos"] = player["pos"]?.DeepClone(),
				["tpos"] = player["tpos"]?.DeepClone(),
				["is_wipeout"] = player["is_wipeout"]?.DeepClone() ?? false,
				["in_battle"] = player["monster_object_id"] != null,
				["is_viewer"] = true,
				["ally_mobs"] = new JsonArray(),
				["data"] = new JsonObject
				{
					["usn"] = player["usn"]?.DeepClone(),
					["nick_name"] = account["nick_name"]?.DeepClone(),
					["level"] = account["level"]?.DeepClone(),
					["job_id"] = character["job_id"]?.DeepClone(),
					["element_id"] = character["element_id"]?.DeepClone(),
					["appearance"] = character["appearance"]?.DeepClone(),
				},
			};
		}

		// An edit of field_players.json is what the other players in a field did: one who came (AddFieldUser), left
		// (ReloadFieldPlayer, the field's players now), moved (FieldPlayerPosition), or began or ended a fight with a
		// field monster (FieldBattleStart with its monster_object_id, FieldBattleEnd). It goes to the sessions in that field.
		async Task WatchFieldPlayers()
		{
			while (!m_stopped)
			{
				await Task.Delay(100);
				List<(string map, JsonObject push)> pushes;
				lock (m_lock)
				{
					try
					{
						pushes = ReadFieldPlayers();
					}
					catch (Exception e) when (e is IOException || e is JsonException || e is InvalidOperationException)
					{
						continue;
					}
				}
				List<KeyValuePair<Session, string>> sessions;
				lock (m_fieldSessions)
				{
					sessions = new List<KeyValuePair<Session, string>>(m_fieldSessions);
				}
				foreach ((string map, JsonObject push) in pushes)
				{
					foreach (KeyValuePair<Session, string> session in sessions)
					{
						if (session.Value != map)
						{
							continue;
						}
						Console.WriteLine("FIELD push " + (string)push["cmd"]);
						try
						{
							await Send(session.Key, (JsonObject)push.DeepClone());
						}
						catch (Exception)
						{
							lock (m_fieldSessions)
							{
								m_fieldSessions.Remove(session.Key);
							}
						}
					}
				}
			}
		}

		List<(string map, JsonObject push)> ReadFieldPlayers()
		{
			List<(string map, JsonObject push)> pushes = new List<(string, JsonObject)>();
			string path = DataPath("field_players.json");
			string text = File.Exists(path) ? File.ReadAllText(path) : "[]";
			if (text == m_fieldPlayersText)
			{
				return pushes;
			}
			bool first = m_fieldPlayersText == null;
			Dictionary<string, JsonObject> players = new Dictionary<string, JsonObject>();
			foreach (JsonNode node in JsonNode.Parse(text).AsArray())
			{
				JsonObject player = node.DeepClone().AsObject();
				string usn = (string)player["usn"];
				string map = (string)player["map_id"];
				players[usn] = player;
				if (first)
				{
					continue;
				}
				if (!m_fieldPlayers.TryGetValue(usn, out JsonObject old) || (string)old["map_id"] != map)
				{
					pushes.Add((map, Push("AddFieldUser", new JsonObject { ["plr"] = FieldUser(player) })));
					continue;
				}
				if (!SamePlace(old, player))
				{
					player["move_time"] = ServerTime();
					pushes.Add((map, Push("FieldPlayerPosition", new JsonObject
					{
						["usn"] = usn,
						["move_type"] = player["move_type"]?.DeepClone() ?? 0,
						["move_time"] = player["move_time"].DeepClone(),
						["pos"] = player["pos"]?.DeepClone(),
						["tpos"] = player["tpos"]?.DeepClone(),
					})));
				}
				if (old["monster_object_id"] == null && player["monster_object_id"] != null)
				{
					pushes.Add((map, Push("FieldBattleStart", new JsonObject { ["player_object_id"] = player["object_id"]?.DeepClone(), ["monster_object_id"] = player["monster_object_id"].DeepClone() })));
				}
				else if (old["monster_object_id"] != null && player["monster_object_id"] == null)
				{
					pushes.Add((map, Push("FieldBattleEnd", new JsonObject { ["usn"] = usn })));
				}
			}
			foreach (JsonObject old in m_fieldPlayers.Values)
			{
				string map = (string)old["map_id"];
				if (!players.TryGetValue((string)old["usn"], out JsonObject now) || (string)now["map_id"] != map)
				{
					JsonArray list = new JsonArray();
					foreach (JsonObject player in players.Values)
					{
						if ((string)player["map_id"] == map)
						{
							list.Add(FieldUser(player));
						}
					}
					pushes.Add((map, Push("ReloadFieldPlayer", list)));
				}
			}
			m_fieldPlayers = players;
			m_fieldPlayersText = text;
			return pushes;
		}

		// ---- Open field bag: field.json holds the bag taken in (its slot_count) and what the field gave it ----

		// The bag of field_bags.json taken into the field; the account has a bag out until it is collected. What the
		// field gives the bag (items, gold, elite_point) is added to field.json by the fights, or by hand.
		void TakeBagIn(string bagId)
		{
			JsonObject state = LoadOr("field.json", new JsonObject()).AsObject();
			state["slot_count"] = (int?)LoadOr("field_bags.json", new JsonObject())[bagId]?["slot_count"] ?? 0;
			Save("field.json", state);
			JsonObject account = Load("account.json").AsObject();
			account["inven_bag"] = new JsonObject { ["is_status"] = true };
			Save("account.json", account);
		}

		// The bag grows by its extension (field_bags.json) for its price in gold. 1301 when the bag has no extension,
		// 1302 when the gold is short.
		(int rcode, JsonNode data) FreeFieldBagExpand(JsonObject body)
		{
			JsonObject state = LoadOr("field.json", new JsonObject()).AsObject();
			JsonNode bag = LoadOr("field_bags.json", new JsonObject())[(string)state["bag_id"] ?? ""];
			int extendSlot = (int?)bag?["extend_slot"] ?? 0;
			int price = (int?)bag?["extend_price"] ?? 0;
			if (extendSlot <= 0)
			{
				return (1301, null);
			}
			JsonObject account = Load("account.json").AsObject();
			if (((int?)account["gold"] ?? 0) < price)
			{
				return (1302, null);
			}
			AddTo(account, "gold", -price);
			state["slot_count"] = ((int?)state["slot_count"] ?? 0) + extendSlot;
			Save("account.json", account);
			Save("field.json", state);
			return (0, new JsonObject { ["account"] = new JsonObject { ["gold"] = account["gold"].DeepClone() }, ["slot_count"] = state["slot_count"].DeepClone() });
		}

		// What the field gave goes to the player: its gold and elite points to the account, the first slot_count of its
		// items to the bag, the rest to the mailbox. The field's bag is then empty.
		(int rcode, JsonNode data) FreeFieldInvenRecv(JsonObject body)
		{
			JsonObject state = LoadOr("field.json", new JsonObject()).AsObject();
			JsonObject account = Load("account.json").AsObject();
			JsonArray inventory = Load("inventory.json").AsArray();
			JsonArray mails = Load("mails.json").AsArray();
			JsonObject hero = Load("character.json").AsObject();
			AddTo(account, "gold", (int?)state["gold"] ?? 0);
			AddTo(account, "elite_point", (int?)state["elite_point"] ?? 0);
			account["inven_bag"] = new JsonObject { ["is_status"] = false };

			int slotCount = (int?)state["slot_count"] ?? 0;
			JsonArray invenItems = new JsonArray();
			JsonArray mailItems = new JsonArray();
			JsonArray gathered = state["items"] as JsonArray ?? new JsonArray();
			for (int i = 0; i < gathered.Count; i++)
			{
				string id = (string)gathered[i]["id"];
				string type = (string)gathered[i]["type"] ?? "Material";
				int count = (int?)gathered[i]["count"] ?? 1;
				if (i < slotCount)
				{
					// The entry of the bag's stack it joined, with the count the field gave.
					JsonObject entry = AddItem(inventory, hero, id, type, count, (string)gathered[i]["quality"]);
					entry["count"] = count;
					invenItems.Add(entry);
					continue;
				}
				mails.Add(new JsonObject
				{
					["id"] = "mail_" + Guid.NewGuid().ToString("N").Substring(0, 12),
					["type"] = "System",
					["sub_type"] = "",
					["desc"] = "Open field bag overflow",
					["goods_type"] = "Item",
					["item"] = new JsonObject { ["amount"] = count, ["quality"] = gathered[i]["quality"]?.DeepClone() ?? "", ["id"] = id, ["item_type"] = type },
					["gold"] = 0,
					["crystal"] = 0,
					["friend_point"] = 0,
					["elite_point"] = 0,
					["limited_time"] = "2099-12-31 23:59:59",
					["is_new"] = true,
					["metadata"] = new JsonObject(),
				});
				mailItems.Add(new JsonObject { ["type"] = type, ["id"] = id, ["amount"] = count });
			}

			state["items"] = new JsonArray();
			state["gold"] = 0;
			state["elite_point"] = 0;
			Save("field.json", state);
			Save("account.json", account);
			Save("inventory.json", inventory);
			Save("mails.json", mails);
			Save("character.json", hero);
			return (0, new JsonObject
			{
				["account"] = new JsonObject { ["gold"] = account["gold"]?.DeepClone(), ["elite_point"] = account["elite_point"]?.DeepClone() },
				["inven_items"] = invenItems,
				["mail_items"] = mailItems,
			});
		}
	}
}
