// Stand-in for the game's server, field objects: the use of a map's object (a lever, a key, a door, ...) and the
// pushes telling the other players in the field. maps.json holds each map's objects with their status; an edit
// of a status there is another player's use, pushed to the players in the field on that map.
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
		// maps.json as last read, or as UseObject last saved it.
		string m_mapsText;
		JsonNode m_maps;

		partial void AddFieldObjectHandlers()
		{
			m_commands["UseObject"] = UseObject;
			_ = WatchMaps();
		}

		// The object of the map the player is on (field.json's map_id) turns ON, or OFF when it was ON. Each other
		// object whose conditions name it (child_objects by index and trigger_status, req_objects as ON) turns ON
		// when all its conditions are met and OFF when not; those that change are the relevants. 404 when the
		// object is not on the map.
		(int rcode, JsonNode data) UseObject(Session session, JsonObject data)
		{
			int objectId = (int?)data["object_id"] ?? 0;
			string mapId = (string)LoadOr("field.json", new JsonObject())["map_id"] ?? "";
			JsonNode maps = Load("maps.json");
			JsonArray objects = maps[mapId]?["objects"] as JsonArray;
			JsonObject used = objects == null ? null : FindObject(objects, objectId);
			if (used == null)
			{
				return (404, null);
			}
			used["status"] = (string)used["status"] == "ON" ? "OFF" : "ON";
			JsonArray relevants = new JsonArray();
			foreach (JsonNode row in objects)
			{
				if (row == used || !Conditions(row).Exists(c => c.index == objectId))
				{
					continue;
				}
				string status = Conditions(row).TrueForAll(c => (string)FindObject(objects, c.index)?["status"] == c.status) ? "ON" : "OFF";
				if ((string)row["status"] != status)
				{
					row["status"] = status;
					relevants.Add(new JsonObject { ["object_id"] = row["object_id"].DeepClone(), ["status"] = status });
				}
			}
			Save("maps.json", maps);
			m_mapsText = File.ReadAllText(DataPath("maps.json"));
			m_maps = maps;

			List<JsonObject> pushes = new List<JsonObject> { Push("ReplicateTriggerObject", new JsonObject { ["object_id"] = objectId, ["status"] = used["status"].DeepClone() }) };
			foreach (JsonNode relevant in relevants)
			{
				pushes.Add(Push("ReplicateTriggerObject", relevant.DeepClone()));
			}
			_ = Task.Run(() => PushToField(session, pushes));

			return (0, new JsonObject
			{
				["usn"] = Load("account.json")["usn"]?.DeepClone(),
				["object_id"] = objectId,
				["status"] = used["status"].DeepClone(),
				["relevants"] = relevants,
			});
		}

		static JsonObject FindObject(JsonArray objects, int objectId)
		{
			foreach (JsonNode row in objects)
			{
				if ((int?)row["object_id"] == objectId)
				{
					return row.AsObject();
				}
			}
			return null;
		}

		// An object's conditions: the index of another object and the status it needs.
		static List<(int index, string status)> Conditions(JsonNode row)
		{
			List<(int index, string status)> conditions = new List<(int index, string status)>();
			foreach (JsonNode child in row["child_objects"]?.AsArray() ?? new JsonArray())
			{
				conditions.Add(((int?)child["index"] ?? 0, (string)child["trigger_status"]));
			}
			foreach (JsonNode index in row["req_objects"]?.AsArray() ?? new JsonArray())
			{
				conditions.Add(((int)index, "ON"));
			}
			return conditions;
		}

		// Sends the pushes to the sessions in the field, but the one whose use they tell.
		void PushToField(Session except, List<JsonObject> pushes)
		{
			List<Session> sessions;
			lock (m_sessions)
			{
				sessions = m_sessions.FindAll(session => session.InField && session != except);
			}
			foreach (Session session in sessions)
			{
				foreach (JsonObject push in pushes)
				{
					Console.WriteLine("LOBBY push " + (string)push["cmd"]);
					try
					{
						Send(session, (JsonObject)push.DeepClone()).Wait();
					}
					catch (Exception)
					{
						// The client went away; its session ends in ServeClient.
						break;
					}
				}
			}
		}

		// Watches maps.json: a status edited on the player's map is another player's use of that object.
		async Task WatchMaps()
		{
			while (!m_stopped)
			{
				await Task.Delay(100);
				List<JsonObject> pushes;
				lock (m_lock)
				{
					try
					{
						pushes = ReadMaps();
					}
					catch (Exception e) when (e is IOException || e is JsonException || e is InvalidOperationException)
					{
						// Caught mid-write, or no data yet; read again next time.
						continue;
					}
				}
				if (pushes.Count > 0)
				{
					PushToField(null, pushes);
				}
			}
		}

		List<JsonObject> ReadMaps()
		{
			List<JsonObject> pushes = new List<JsonObject>();
			string text = File.ReadAllText(DataPath("maps.json"));
			if (text == m_mapsText)
			{
				return pushes;
			}
			JsonNode maps = JsonNode.Parse(text);
			string mapId = (string)LoadOr("field.json", new JsonObject())["map_id"] ?? "";
			JsonArray old = m_maps?[mapId]?["objects"] as JsonArray;
			if (old != null && maps[mapId]?["objects"] is JsonArray objects)
			{
				foreach (JsonNode row in objects)
				{
					int objectId = (int?)row["object_id"] ?? 0;
					if ((string)FindObject(old, objectId)?["status"] != (string)row["status"])
					{
						pushes.Add(Push("ReplicateTriggerObject", new JsonObject { ["object_id"] = objectId, ["status"] = row["status"]?.DeepClone() }));
					}
				}
			}
			m_maps = maps;
			m_mapsText = text;
			return pushes;
		}
	}
}
