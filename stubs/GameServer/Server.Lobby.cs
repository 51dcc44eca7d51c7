// Stand-in for the game's server, the lobby's part: the channel list, the event banners' art and
// addresses, and the looks of other players as lobby.json gives them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text.Json.Nodes;

namespace GameServer
{
	public partial class Server
	{
		partial void AddLobbyHandlers()
		{
			m_commands["ChannelList"] = ChannelList;
		}

		// The events, where a banner's art (bg_img) or link given by file name becomes its address
		// here, at /web/.
		JsonArray WithWebAddresses(JsonArray events)
		{
			foreach (JsonNode ev in events)
			{
				WebAddress(ev, "link");
				foreach (string banner in new[] { "web", "ui_banner", "ribbon_banner" })
				{
					if (ev[banner] is JsonObject art)
					{
						WebAddress(art, "bg_img");
					}
				}
			}
			return events;
		}

		void WebAddress(JsonNode node, string key)
		{
			string value = (string)node[key] ?? "";
			if (value.Length > 0 && !value.Contains("://"))
			{
				node[key] = "http://127.0.0.1:" + Port + "/web/" + value;
			}
		}

		// An image of the data folder (a banner's art); anything else is not served.
		void ServeWebFile(string name, HttpListenerResponse response)
		{
			string path = DataPath(Path.GetFileName(name));
			if (!name.EndsWith(".png", StringComparison.OrdinalIgnoreCase) || !File.Exists(path))
			{
				Console.WriteLine("GET /web/" + name + " -> HTTP 404");
				response.StatusCode = 404;
				response.Close();
				return;
			}
			byte[] bytes = File.ReadAllBytes(path);
			Console.WriteLine("GET /web/" + name + " -> 200");
			response.ContentType = "image/png";
			response.ContentLength64 = bytes.Length;
			response.OutputStream.Write(bytes);
			response.Close();
		}

		// lobby.json's channels, each with the users in it now: {list:[{name, ch_id, count, max_count}]}.
		(int rcode, JsonNode data) ChannelList(Session session, JsonObject data)
		{
			JsonArray list = new JsonArray();
			foreach (JsonNode channel in LoadOr("lobby.json", new JsonObject())["channels"]?.AsArray() ?? new JsonArray())
			{
				JsonObject one = channel.DeepClone().AsObject();
				one["count"] = LobbyUsers((int?)channel["ch_id"] ?? 0).Count;
				list.Add(one);
			}
			return (0, new JsonObject { ["list"] = list });
		}

		// A lobby user's channel: its "channel", 1 without.
		static int UserChannel(JsonObject user)
		{
			return (int?)user["channel"] ?? 1;
		}

		// A user's look changed in lobby.json: "equip", what they last put on or took off
		// ({char_id, type, is_equip, id}), goes out as UpdateOtherPlayer; "view", whom they show
		// ({leader_id, id, appearance}, an empty id for the hero), as ChangeViewPlayer.
		static void LookPushes(JsonObject old, JsonObject user, List<JsonObject> pushes)
		{
			if (user["equip"] != null && !JsonNode.DeepEquals(old["equip"], user["equip"]))
			{
				pushes.Add(Push("UpdateOtherPlayer", new JsonObject { ["usn"] = user["usn"].DeepClone(), ["item"] = user["equip"].DeepClone() }));
			}
			if (user["view"] is JsonObject view && !JsonNode.DeepEquals(old["view"], view))
			{
				JsonObject changed = view.DeepClone().AsObject();
				changed["usn"] = user["usn"].DeepClone();
				pushes.Add(Push("ChangeViewPlayer", changed));
			}
		}
	}
}
