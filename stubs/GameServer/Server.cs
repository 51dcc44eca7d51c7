// Stand-in for the game's server: the web listener, the lobby socket, the handlers behind them, and the pushes that edits of its data folder stand for.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;

namespace GameServer
{
	public partial class Server
	{
		static readonly JsonSerializerOptions s_fileOptions = new JsonSerializerOptions { WriteIndented = true, IndentCharacter = '\t', IndentSize = 1, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		readonly string m_dataFolder;
		readonly object m_lock = new object();
		readonly Stopwatch m_clock = Stopwatch.StartNew();
		readonly List<Session> m_sessions = new List<Session>();
		readonly Dictionary<string, Func<JsonObject, (int rcode, JsonNode data)>> m_requests;
		readonly Dictionary<string, Func<Session, JsonObject, (int rcode, JsonNode data)>> m_commands;
		HttpListener m_http;
		TcpListener m_lobby;
		bool m_stopped;

		// The lobby as last read from lobby.json: users by usn (their move_time stamped with the
		// server's clock when they moved), and how many chat lines there were.
		string m_lobbyText;
		Dictionary<string, JsonObject> m_lobbyUsers = new Dictionary<string, JsonObject>();
		int m_lobbyChatCount;
		// friends.json as last read, and its followers.
		string m_friendsText;
		List<string> m_followers = new List<string>();

		// One socket connection, and whether it entered the lobby.
		class Session
		{
			public TcpClient Client;
			public NetworkStream Stream;
			public readonly SemaphoreSlim WriteLock = new SemaphoreSlim(1, 1);
			public bool InLobby;
			// Whether it entered the dungeon service (a field), where other players' uses of objects reach it.
			public bool InField;
			// The lobby channel it is in (ChannelInfo moves it).
			public int Channel = 1;
			// Pushes that go out after the reply to the command being handled.
			public readonly List<JsonObject> AfterReply = new List<JsonObject>();
		}

		public int Port { get; private set; }

		Server(string dataFolder)
		{
			m_dataFolder = Path.GetFullPath(dataFolder);

			// Web requests: POST /api/{Name}.
			m_requests = new Dictionary<string, Func<JsonObject, (int rcode, JsonNode data)>>
			{
				["FreeFieldList"] = FreeFieldList,
				["OptionUpdate"] = OptionUpdate,
				["TutorialUpdate"] = TutorialUpdate,
				["NickNameChange"] = NickNameChange,
				["AchievementList"] = AchievementList,
				["AchievementReward"] = AchievementReward,
				["FollowingList"] = FollowingList,
				["FollowerList"] = FollowerList,
				["FriendsRecommendList"] = FriendsRecommendList,
				["HelperList"] = HelperList,
				["CharacterSearch"] = CharacterSearch,
				["FriendFollow"] = FriendFollow,
				["FriendUnfollow"] = FriendUnfollow,
				["CharacterInfo"] = CharacterInfo,
				["Auth"] = Auth,
				["DeviceCreate"] = DeviceCreate,
				["GuestCode"] = GuestCode,
				["Auth_GuestCode"] = Auth_GuestCode,
				["CharacterLogin"] = CharacterLogin,
				["Log"] = Log,
				["CharacterStats"] = CharacterStats,
				["GroupUpdate"] = GroupUpdate,
				["EventList"] = EventList,
				["EventAttend"] = EventAttend,
				["MailList"] = MailList,
				["MailReceive"] = MailReceive,
				["MailReceiveAll"] = MailReceiveAll,
				["GachaTicket"] = GachaTicket,
				["ShopGachaStep"] = ShopGachaStep,
				["LobbyReceiveItem"] = LobbyReceiveItem,
				["QuestChapterList"] = QuestChapterList,
				["QuestList"] = QuestList,
				["QuestStart"] = QuestStart,
				["QuestConfirm"] = QuestConfirm,
				["QuestUpdate"] = QuestUpdate,
				["QuestComplete"] = QuestComplete,
				["QuestGiveUp"] = QuestGiveUp,
				["FreeFieldStart"] = FreeFieldStart,
				["ItemLock"] = ItemLock,
				["ItemChange"] = ItemChange,
			};

			// Lobby socket commands.
			m_commands = new Dictionary<string, Func<Session, JsonObject, (int rcode, JsonNode data)>>
			{
				["ChannelInfo"] = ChannelInfo,
				["EnterService"] = EnterService,
				["GlobalTime"] = GlobalTime,
				["Chat"] = Chat,
				["DungeonLeave"] = DungeonLeave,
				["FieldPlayerSpawn"] = FieldPlayerSpawn,
				["AcceptHelp"] = AcceptHelp,
			};

			// Each area's file (Server.<Area>.cs) adds its own requests and commands.
			AddLoginHandlers();
			AddLobbyHandlers();
			AddShopHandlers();
			AddItemHandlers();
			AddQuestHandlers();
			AddBattleHandlers();
			AddFieldObjectHandlers();
		}

		partial void AddLoginHandlers();
		partial void AddLobbyHandlers();
		partial void AddShopHandlers();
		partial void AddItemHandlers();
		partial void AddQuestHandlers();
		partial void AddBattleHandlers();
		partial void AddFieldObjectHandlers();

		// Web on port, lobby on port + 1. Port 0 picks a free pair.
		public static Server Start(int port, string dataFolder)
		{
			Server server = new Server(dataFolder);
			for (int tries = 1; ; tries++)
			{
				try
				{
					server.Listen(port != 0 ? port : FreePort());
					break;
				}
				catch (Exception)
				{
					if (port != 0 || tries == 20)
					{
						server.Stop();
						throw;
					}
					// A taken port: only the listeners close; Stop would end the data watchers for good.
					server.m_http?.Close();
					server.m_lobby?.Stop();
				}
			}
			lock (server.m_lock)
			{
				server.ReadLobby();
				server.ReadFriends();
			}
			_ = server.ServeHttp(server.m_http);
			_ = server.ServeLobby(server.m_lobby);
			_ = server.WatchData();
			return server;
		}

		public void Stop()
		{
			m_stopped = true;
			m_http?.Close();
			m_lobby?.Stop();
			lock (m_sessions)
			{
				foreach (Session session in m_sessions)
				{
					session.Client.Dispose();
				}
				m_sessions.Clear();
			}
		}

		void Listen(int port)
		{
			m_http = new HttpListener();
			m_http.Prefixes.Add("http://127.0.0.1:" + port + "/");
			m_http.Start();
			m_lobby = new TcpListener(IPAddress.Loopback, port + 1);
			m_lobby.Start();
			Port = port;
		}

		static int FreePort()
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			return port;
		}

		// Runs the handler found for the name (one at a time) and logs one line.
		(int rcode, JsonNode data) Handle(string kind, string name, Func<(int rcode, JsonNode data)> handler)
		{
			if (handler == null)
			{
				Console.WriteLine(kind + " " + name + " -> 404 (unknown)");
				return (404, null);
			}
			(int rcode, JsonNode data) result;
			try
			{
				lock (m_lock)
				{
					result = handler();
				}
			}
			catch (Exception e)
			{
				Console.WriteLine(kind + " " + name + " -> 500 (" + e.Message + ")");
				return (500, null);
			}
			Console.WriteLine(kind + " " + name + " -> " + result.rcode);
			return result;
		}

		// ---- HTTP ----

		async Task ServeHttp(HttpListener http)
		{
			while (true)
			{
				HttpListenerContext context;
				try
				{
					context = await http.GetContextAsync();
				}
				catch (Exception)
				{
					return;
				}
				_ = Task.Run(() => Answer(context));
			}
		}

		void Answer(HttpListenerContext context)
		{
			HttpListenerRequest request = context.Request;
			HttpListenerResponse response = context.Response;
			string path = request.Url.AbsolutePath;
			int rcode;
			JsonNode data;
			if (path == "/init")
			{
				rcode = 0;
				data = new JsonObject { ["base_url"] = "http://127.0.0.1:" + Port + "/api" };
				Console.WriteLine(request.HttpMethod + " init -> 0");
			}
			else if (path.StartsWith("/web/"))
			{
				ServeWebFile(path.Substring(5), response);
				return;
			}
			else if (path.StartsWith("/cdn/"))
			{
				ServeCdnFile(Path.GetFileName(path), response);
				return;
			}
			else if (path.StartsWith("/api/"))
			{
				JsonObject body;
				try
				{
					string text = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
					body = text.Trim().Length == 0 ? new JsonObject() : JsonNode.Parse(text).AsObject();
				}
				catch (Exception e)
				{
					Console.WriteLine(request.HttpMethod + " " + path + " -> HTTP 400 (" + e.Message + ")");
					response.StatusCode = 400;
					response.Close();
					return;
				}
				string name = path.Substring(5);
				m_requests.TryGetValue(name, out Func<JsonObject, (int rcode, JsonNode data)> handler);
				(rcode, data) = Handle(request.HttpMethod, name, handler == null ? null : () => handler(body));
			}
			else
			{
				Console.WriteLine(request.HttpMethod + " " + path + " -> HTTP 404");
				response.StatusCode = 404;
				response.Close();
				return;
			}
			byte[] bytes = Encoding.UTF8.GetBytes(new JsonObject { ["rcode"] = rcode, ["data"] = data }.ToJsonString());
			response.ContentType = "application/json; charset=utf-8";
			response.ContentLength64 = bytes.Length;
			response.OutputStream.Write(bytes);
			response.Close();
		}

		// The CDN of each server list entry: the patch list (bundle_controls.json) and the file of each bundle it lists,
		// from the data folder (blank: the bundles' art is missing); anything else is not served.
		void ServeCdnFile(string name, HttpListenerResponse response)
		{
			bool listed = name == "bundle_controls.json";
			foreach (JsonNode bundle in LoadOr("bundle_controls.json", new JsonObject())["bundleContents"]?.AsArray() ?? new JsonArray())
			{
				listed |= (string)bundle["bundleName"] == name;
			}
			if (!listed || !File.Exists(DataPath(name)))
			{
				Console.WriteLine("GET /cdn/" + name + " -> HTTP 404");
				response.StatusCode = 404;
				response.Close();
				return;
			}
			byte[] bytes = File.ReadAllBytes(DataPath(name));
			Console.WriteLine("GET /cdn/" + name + " -> 200");
			response.ContentLength64 = bytes.Length;
			response.OutputStream.Write(bytes);
			response.Close();
		}

		// ---- Lobby socket: frames are a 4-byte little-endian length, then UTF-8 JSON ----

		async Task ServeLobby(TcpListener lobby)
		{
			while (true)
			{
				TcpClient client;
				try
				{
					client = await lobby.AcceptTcpClientAsync();
				}
				catch (Exception)
				{
					return;
				}
				Session session = new Session { Client = client, Stream = client.GetStream() };
				lock (m_sessions)
				{
					m_sessions.Add(session);
				}
				_ = Task.Run(() => ServeClient(session));
			}
		}

		// {"cmd","seq","data"} in; {"cmd","seq","rcode","data"} out. A push has seq 0.
		async Task ServeClient(Session session)
		{
			TcpClient client = session.Client;
			try
			{
				NetworkStream stream = session.Stream;
				byte[] header = new byte[4];
				while (true)
				{
					await stream.ReadExactlyAsync(header);
					byte[] payload = new byte[BinaryPrimitives.ReadInt32LittleEndian(header)];
					await stream.ReadExactlyAsync(payload);
					JsonObject message = JsonNode.Parse(payload).AsObject();
					string cmd = (string)message["cmd"] ?? "";
					int seq = (int?)message["seq"] ?? 0;
					JsonObject data = message["data"] as JsonObject ?? new JsonObject();
					message.Remove("data");
					m_commands.TryGetValue(cmd, out Func<Session, JsonObject, (int rcode, JsonNode data)> handler);
					(int rcode, JsonNode replyData) = Handle("LOBBY", cmd, handler == null ? null : () => handler(session, data));
					await Send(session, new JsonObject { ["cmd"] = cmd, ["seq"] = seq, ["rcode"] = rcode, ["data"] = replyData });
					List<JsonObject> after;
					lock (m_lock)
					{
						after = new List<JsonObject>(session.AfterReply);
						session.AfterReply.Clear();
					}
					foreach (JsonObject push in after)
					{
						await Send(session, push);
					}
				}
			}
			catch (Exception e) when (e is IOException || e is ObjectDisposedException)
			{
				// The client closed the connection, or the server stopped.
			}
			catch (Exception e)
			{
				Console.WriteLine("LOBBY connection dropped: " + e.Message);
			}
			finally
			{
				lock (m_sessions)
				{
					m_sessions.Remove(session);
				}
				client.Dispose();
			}
		}

		// Replies and pushes may go out from two tasks at once, so a frame is written whole.
		static async Task Send(Session session, JsonObject message)
		{
			byte[] payload = Encoding.UTF8.GetBytes(message.ToJsonString());
			byte[] frame = new byte[4 + payload.Length];
			BinaryPrimitives.WriteInt32LittleEndian(frame, payload.Length);
			payload.CopyTo(frame, 4);
			await session.WriteLock.WaitAsync();
			try
			{
				await session.Stream.WriteAsync(frame);
			}
			finally
			{
				session.WriteLock.Release();
			}
		}

		static JsonObject Push(string cmd, JsonNode data)
		{
			return new JsonObject { ["cmd"] = cmd, ["seq"] = 0, ["rcode"] = 0, ["data"] = data };
		}

		// Sends the pushes to the sessions in the lobby, or to all with lobbyOnly false.
		void PushTo(bool lobbyOnly, List<JsonObject> pushes)
		{
			if (pushes.Count == 0)
			{
				return;
			}
			List<Session> sessions;
			lock (m_sessions)
			{
				sessions = m_sessions.FindAll(session => session.InLobby || !lobbyOnly);
			}
			foreach (Session session in sessions)
			{
				foreach (JsonObject push in pushes)
				{
					// A push about a lobby user goes to that user's channel only.
					if (push["channel"] != null && (int)push["channel"] != session.Channel)
					{
						continue;
					}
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

		// ---- Web requests ----

		(int rcode, JsonNode data) FreeFieldList(JsonObject body)
		{
			return (0, Load("free_fields.json"));
		}

		// Stores the option keys sent into the account's option.
		(int rcode, JsonNode data) OptionUpdate(JsonObject body)
		{
			JsonObject account = Load("account.json").AsObject();
			if (!(account["option"] is JsonObject option))
			{
				option = new JsonObject();
				account["option"] = option;
			}
			if (body["option"] is JsonObject sent)
			{
				foreach (KeyValuePair<string, JsonNode> pair in sent)
				{
					option[pair.Key] = pair.Value?.DeepClone();
				}
			}
			Save("account.json", account);
			return (0, new JsonObject { ["option"] = option.DeepClone() });
		}

		// Stores the tutorials done (the main step and the event tutorials) as the account's tutorialOption.
		(int rcode, JsonNode data) TutorialUpdate(JsonObject body)
		{
			JsonObject account = Load("account.json").AsObject();
			account["tutorialOption"] = body["tutorialOption"]?.DeepClone() ?? new JsonObject();
			Save("account.json", account);
			return (0, new JsonObject { ["tutorialOption"] = account["tutorialOption"].DeepClone() });
		}

		(int rcode, JsonNode data) NickNameChange(JsonObject body)
		{
			JsonObject account = Load("account.json").AsObject();
			account["nick_name"] = (string)body["nick_name"] ?? "";
			Save("account.json", account);
			return (0, new JsonObject { ["nick_name"] = account["nick_name"].DeepClone() });
		}

		(int rcode, JsonNode data) AchievementList(JsonObject body)
		{
			return (0, Load("achievements.json"));
		}

		// Marks the achievement's next step as claimed: its index joins completed_steps.
		(int rcode, JsonNode data) AchievementReward(JsonObject body)
		{
			string id = (string)body["achievement_id"];
			JsonArray list = Load("achievements.json").AsArray();
			JsonObject record = null;
			foreach (JsonNode node in list)
			{
				if ((string)node["achievement_id"] == id)
				{
					record = node.AsObject();
				}
			}
			if (record == null)
			{
				record = new JsonObject { ["achievement_id"] = id, ["count"] = 0, ["completed_steps"] = new JsonArray() };
				list.Add(record);
			}
			JsonArray steps = record["completed_steps"].AsArray();
			steps.Add(steps.Count);
			Save("achievements.json", list);
			return (0, record.DeepClone());
		}

		(int rcode, JsonNode data) FollowingList(JsonObject body)
		{
			return (0, new JsonObject { ["plrs"] = Players(UsnList(Load("friends.json")["following"])) });
		}

		// A page of followers from offset; offset comes back as the next page's.
		(int rcode, JsonNode data) FollowerList(JsonObject body)
		{
			List<string> followers = UsnList(Load("friends.json")["followers"]);
			int offset = Math.Clamp((int?)body["offset"] ?? 0, 0, followers.Count);
			int limit = (int?)body["limit"] ?? 10;
			List<string> page = followers.GetRange(offset, Math.Min(limit, followers.Count - offset));
			return (0, new JsonObject { ["plrs"] = Players(page), ["offset"] = offset + page.Count, ["total"] = followers.Count });
		}

		// Pages count from 1.
		(int rcode, JsonNode data) FriendsRecommendList(JsonObject body)
		{
			List<string> recommends = UsnList(Load("friends.json")["recommends"]);
			int page = Math.Max((int?)body["page"] ?? 1, 1);
			int limit = (int?)body["limit"] ?? 10;
			int pages = (recommends.Count + limit - 1) / limit;
			int start = Math.Min((page - 1) * limit, recommends.Count);
			List<string> slice = recommends.GetRange(start, Math.Min(limit, recommends.Count - start));
			return (0, new JsonObject { ["plrs"] = Players(slice), ["page"] = page, ["pages"] = pages });
		}

		(int rcode, JsonNode data) HelperList(JsonObject body)
		{
			string type = (string)body["type"] ?? "";
			return (0, new JsonObject { ["plrs"] = Players(UsnList(Load("friends.json")["helpers"]?[type])) });
		}

		// The players whose nickname holds the name, in any case.
		(int rcode, JsonNode data) CharacterSearch(JsonObject body)
		{
			string name = (string)body["nick_name"] ?? "";
			List<string> found = new List<string>();
			foreach (JsonNode player in Load("players.json").AsArray())
			{
				if (((string)player["account"]["nick_name"]).Contains(name, StringComparison.OrdinalIgnoreCase))
				{
					found.Add((string)player["account"]["usn"]);
				}
			}
			return (0, Players(found));
		}

		(int rcode, JsonNode data) FriendFollow(JsonObject body)
		{
			string usn = (string)body["target_usn"];
			if (FindPlayer(Load("players.json").AsArray(), usn) == null)
			{
				return (404, null);
			}
			JsonObject friends = Load("friends.json").AsObject();
			List<string> following = UsnList(friends["following"]);
			if (!following.Contains(usn))
			{
				friends["following"].AsArray().Add(usn);
				Save("friends.json", friends);
			}
			return (0, new JsonObject());
		}

		(int rcode, JsonNode data) FriendUnfollow(JsonObject body)
		{
			string usn = (string)body["target_usn"];
			JsonObject friends = Load("friends.json").AsObject();
			List<string> following = UsnList(friends["following"]);
			following.Remove(usn);
			friends["following"] = new JsonArray(following.ConvertAll(u => (JsonNode)u).ToArray());
			Save("friends.json", friends);
			return (0, new JsonObject());
		}

		// The players asked for, in the order asked; unknown ones are left out.
		(int rcode, JsonNode data) CharacterInfo(JsonObject body)
		{
			return (0, Players(UsnList(body["usns"])));
		}

		// ---- Sign-in: devices.json holds the registered devices, each on the data folder's account ----

		static JsonObject FindDevice(JsonArray devices, string id, string type)
		{
			foreach (JsonNode device in devices)
			{
				if ((string)device["platform_id"] == id && (string)device["platform_type"] == type)
				{
					return device.AsObject();
				}
			}
			return null;
		}

		// A registered device gets a new token and the lobby socket's address; an unknown one 1000.
		(int rcode, JsonNode data) Auth(JsonObject body)
		{
			string id = (string)body["platform_id"] ?? "";
			string type = (string)body["platform_type"] ?? "";
			JsonArray devices = Load("devices.json").AsArray();
			JsonObject device = FindDevice(devices, id, type);
			if (id.Length == 0 || device == null)
			{
				return (1000, null);
			}
			return (0, SignIn(devices, device));
		}

		// Gives the device a new token, saves the devices, and answers what Auth answers.
		JsonObject SignIn(JsonArray devices, JsonObject device)
		{
			bool firstUser = (bool?)device["is_first_user"] ?? false;
			string token = Guid.NewGuid().ToString("N");
			device["auth_token"] = token;
			device["is_first_user"] = false;
			Save("devices.json", devices);
			return new JsonObject
			{
				["usn"] = device["usn"]?.DeepClone(),
				["auth_token"] = token,
				["lobby_host"] = "127.0.0.1",
				["lobby_port"] = Port + 1,
				["grade"] = (int?)device["grade"] ?? 0,
				["is_first_user"] = firstUser,
			};
		}

		// A new guest code for the device signed in with the request's token, kept on that device.
		(int rcode, JsonNode data) GuestCode(JsonObject body)
		{
			string token = (string)body["auth_token"] ?? "";
			JsonArray devices = Load("devices.json").AsArray();
			JsonObject device = null;
			foreach (JsonNode node in devices)
			{
				if (token.Length > 0 && (string)node["auth_token"] == token)
				{
					device = node.AsObject();
				}
			}
			if (device == null)
			{
				return (1000, null);
			}
			const string letters = "ABCDEFGHJKLMNPQRSTUVWXYZ23456789";
			char[] code = new char[8];
			for (int i = 0; i < code.Length; i++)
			{
				code[i] = letters[Random.Shared.Next(letters.Length)];
			}
			string time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
			device["guest_code"] = new string(code);
			device["guest_code_time"] = time;
			Save("devices.json", devices);
			return (0, new JsonObject { ["guest_code"] = new string(code), ["guest_code_time"] = time });
		}

		// Signs in a guest account with its issued code and moves it to the asking device (its
		// platform); the code is used up. A wrong code gets 1700, an unknown id 1000.
		(int rcode, JsonNode data) Auth_GuestCode(JsonObject body)
		{
			string id = (string)body["platform_id"] ?? "";
			string type = (string)body["platform_type"] ?? "";
			string code = (string)body["guest_code"] ?? "";
			JsonArray devices = Load("devices.json").AsArray();
			JsonObject device = FindDevice(devices, id, type);
			if (id.Length == 0 || device == null)
			{
				return (1000, null);
			}
			string issued = (string)device["guest_code"] ?? "";
			if (issued.Length == 0 || !string.Equals(issued, code.Trim(), StringComparison.OrdinalIgnoreCase))
			{
				return (1700, null);
			}
			device["platform"] = body["platform"]?.DeepClone();
			device.Remove("guest_code");
			device.Remove("guest_code_time");
			return (0, SignIn(devices, device));
		}

		// Registers the device on the account; a device with no id (a new guest) is given one.
		(int rcode, JsonNode data) DeviceCreate(JsonObject body)
		{
			string id = (string)body["platform_id"] ?? "";
			string type = (string)body["platform_type"] ?? "";
			if (id.Length == 0)
			{
				id = "guest-" + Guid.NewGuid().ToString("N");
			}
			JsonArray devices = Load("devices.json").AsArray();
			if (FindDevice(devices, id, type) == null)
			{
				devices.Add(new JsonObject
				{
					["platform_id"] = id,
					["platform_type"] = type,
					["platform"] = body["platform"]?.DeepClone(),
					["usn"] = Load("account.json")["usn"]?.DeepClone(),
					["grade"] = 0,
					["is_first_user"] = true,
				});
				Save("devices.json", devices);
			}
			return (0, new JsonObject { ["platform_id"] = id });
		}

		// The player: the account, its hero, allies and party groups, and the inventory. 1100 with no hero.
		(int rcode, JsonNode data) CharacterLogin(JsonObject body)
		{
			JsonNode hero = Load("character.json");
			if (!(hero["character"] is JsonObject))
			{
				return (1100, null);
			}
			return (0, new JsonObject
			{
				["account"] = Load("account.json"),
				["character"] = hero["character"].DeepClone(),
				["allys"] = hero["allys"]?.DeepClone() ?? new JsonArray(),
				["groups"] = hero["groups"]?.DeepClone() ?? new JsonArray(),
				["inven_items"] = Load("inventory.json"),
			});
		}

		// The client's error reports, kept in logs.json.
		(int rcode, JsonNode data) Log(JsonObject body)
		{
			JsonArray logs = LoadOr("logs.json", new JsonArray()).AsArray();
			logs.Add(new JsonObject { ["usn"] = body["usn"]?.DeepClone(), ["log"] = body["log"]?.DeepClone() });
			Save("logs.json", logs);
			return (0, new JsonObject());
		}

		// The hero's stats, and those of the allies asked for.
		(int rcode, JsonNode data) CharacterStats(JsonObject body)
		{
			JsonNode hero = Load("character.json");
			List<string> itemIds = UsnList(body["item_ids"]);
			JsonArray allys = new JsonArray();
			foreach (JsonNode ally in hero["allys"]?.AsArray() ?? new JsonArray())
			{
				if (itemIds.Contains((string)ally["item_id"]))
				{
					allys.Add(new JsonObject { ["item_id"] = ally["item_id"].DeepClone(), ["stats"] = ally["stats"]?.DeepClone() });
				}
			}
			return (0, new JsonObject
			{
				["character"] = new JsonObject { ["stats"] = hero["character"]?["stats"]?.DeepClone() },
				["allys"] = allys,
			});
		}

		// The group sent becomes the one of its group_num in character.json, and the account's group in use.
		(int rcode, JsonNode data) GroupUpdate(JsonObject body)
		{
			int groupNum = (int?)body["group_num"] ?? 0;
			if (groupNum < 1)
			{
				return (404, null);
			}
			JsonObject group = new JsonObject
			{
				["group_num"] = groupNum,
				["team_skill"] = body["team_skill"]?.DeepClone() ?? "",
				["monsters"] = body["monsters"]?.DeepClone() ?? new JsonArray(),
			};
			JsonObject hero = Load("character.json").AsObject();
			if (!(hero["groups"] is JsonArray groups))
			{
				groups = new JsonArray();
				hero["groups"] = groups;
			}
			int index = groups.Count;
			for (int i = 0; i < groups.Count; i++)
			{
				if ((int?)groups[i]["group_num"] == groupNum)
				{
					index = i;
				}
			}
			if (index < groups.Count)
			{
				groups[index] = group;
			}
			else
			{
				groups.Add(group);
			}
			JsonObject account = Load("account.json").AsObject();
			account["group_num"] = groupNum;
			Save("character.json", hero);
			Save("account.json", account);
			return (0, new JsonObject { ["group_num"] = groupNum, ["group"] = group.DeepClone() });
		}

		// ---- Events: events.json is the event list, attendance.json each attend event's cards ----

		(int rcode, JsonNode data) EventList(JsonObject body)
		{
			return (0, WithWebAddresses(Load("events.json").AsArray()));
		}

		// Today's day (is_today) of the event's cards is marked as attended; the day's reward mail
		// ("mail", as mails.json holds them), if it has one, goes to the mailbox the first time.
		(int rcode, JsonNode data) EventAttend(JsonObject body)
		{
			string eventId = (string)body["event_id"] ?? "";
			JsonObject attendance = Load("attendance.json").AsObject();
			if (!(attendance[eventId] is JsonObject record))
			{
				return (404, null);
			}
			JsonArray mails = Load("mails.json").AsArray();
			foreach (JsonNode card in record["cards"]?.AsArray() ?? new JsonArray())
			{
				foreach (JsonNode daily in card["dailys"]?.AsArray() ?? new JsonArray())
				{
					if ((bool?)daily["is_today"] == true)
					{
						if ((bool?)daily["is_reward"] != true && daily["mail"] != null)
						{
							mails.Add(daily["mail"].DeepClone());
						}
						daily["is_reward"] = true;
					}
				}
			}
			Save("mails.json", mails);
			Save("attendance.json", attendance);
			JsonObject reply = record.DeepClone().AsObject();
			reply["event_id"] = eventId;
			return (0, reply);
		}

		// ---- Mail: mails.json is the mailbox; a mail taken adds its goods to the account and inventory ----

		// Pages count from 1.
		(int rcode, JsonNode data) MailList(JsonObject body)
		{
			JsonArray mails = Load("mails.json").AsArray();
			int page = Math.Max((int?)body["page"] ?? 1, 1);
			int limit = Math.Max((int?)body["limit"] ?? 10, 1);
			int pages = (mails.Count + limit - 1) / limit;
			JsonArray list = new JsonArray();
			for (int i = (page - 1) * limit; i < Math.Min(page * limit, mails.Count); i++)
			{
				list.Add(mails[i].DeepClone());
			}
			return (0, new JsonObject { ["page"] = page, ["pages"] = pages, ["list"] = list });
		}

		(int rcode, JsonNode data) MailReceive(JsonObject body)
		{
			string mailId = (string)body["mail_id"];
			JsonArray mails = Load("mails.json").AsArray();
			JsonNode mail = null;
			foreach (JsonNode node in mails)
			{
				if ((string)node["id"] == mailId)
				{
					mail = node;
				}
			}
			if (mail == null)
			{
				return (404, null);
			}
			mails.Remove(mail);
			JsonObject account = Load("account.json").AsObject();
			JsonArray inventory = Load("inventory.json").AsArray();
			JsonObject hero = Load("character.json").AsObject();
			JsonArray items = new JsonArray();
			TakeMail(mail, account, inventory, hero, items);
			Save("mails.json", mails);
			Save("account.json", account);
			Save("inventory.json", inventory);
			Save("character.json", hero);
			return (0, new JsonObject { ["items"] = items, ["account"] = account.DeepClone() });
		}

		// Takes the mails from offset, limit of them; the next batch starts at the same offset, as
		// the mails taken leave the box.
		(int rcode, JsonNode data) MailReceiveAll(JsonObject body)
		{
			JsonArray mails = Load("mails.json").AsArray();
			int offset = Math.Clamp((int?)body["offset"] ?? 0, 0, mails.Count);
			int limit = Math.Max((int?)body["limit"] ?? 10, 1);
			List<JsonNode> batch = new List<JsonNode>();
			for (int i = offset; i < Math.Min(offset + limit, mails.Count); i++)
			{
				batch.Add(mails[i]);
			}
			JsonObject account = Load("account.json").AsObject();
			JsonArray inventory = Load("inventory.json").AsArray();
			JsonObject hero = Load("character.json").AsObject();
			JsonArray items = new JsonArray();
			foreach (JsonNode mail in batch)
			{
				mails.Remove(mail);
				TakeMail(mail, account, inventory, hero, items);
			}
			Save("mails.json", mails);
			Save("account.json", account);
			Save("inventory.json", inventory);
			Save("character.json", hero);
			return (0, new JsonObject
			{
				["account"] = account.DeepClone(),
				["err_count"] = 0,
				["succ_count"] = batch.Count,
				["items"] = items,
				["offset"] = offset,
				["limit"] = limit,
				["total"] = mails.Count,
				["receive_flag"] = batch.Count > 0 && mails.Count > offset,
			});
		}

		// A mail's gold, crystal and points go to the account, its item to the inventory (or the allies).
		void TakeMail(JsonNode mail, JsonObject account, JsonArray inventory, JsonObject hero, JsonArray items)
		{
			AddTo(account, "gold", (int?)mail["gold"] ?? 0);
			AddTo(account, "free_crystal", (int?)mail["crystal"] ?? 0);
			AddTo(account, "friend_point", (int?)mail["friend_point"] ?? 0);
			AddTo(account, "elite_point", (int?)mail["elite_point"] ?? 0);
			JsonNode item = mail["item"];
			if (item != null && !string.IsNullOrEmpty((string)item["id"]))
			{
				items.Add(AddItem(inventory, hero, (string)item["id"], (string)item["item_type"], (int?)item["amount"] ?? 1, (string)item["quality"]));
			}
		}

		static void AddTo(JsonObject account, string key, int amount)
		{
			if (amount != 0)
			{
				account[key] = ((int?)account[key] ?? 0) + amount;
			}
		}

		// Stores an item got and returns its entry: a material adds to its stack, an ally joins the
		// allies (at level 1, with its first stats from ally_stats.json and no skills), anything else is a new entry.
		JsonObject AddItem(JsonArray inventory, JsonObject hero, string id, string type, int count, string quality)
		{
			string itemId = Guid.NewGuid().ToString("N").Substring(0, 24);
			long created = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
			if (type == "Ally")
			{
				JsonObject ally = new JsonObject
				{
					["item_id"] = itemId,
					["id"] = id,
					["appearance"] = new JsonObject { ["weapon"] = new JsonObject { ["pk"] = 0, ["level"] = 0 }, ["costume"] = new JsonObject { ["pk"] = 0 } },
					["stats"] = FirstStats(id),
					["skills"] = new JsonArray(),
					["created"] = created,
				};
				if (!(hero["allys"] is JsonArray allys))
				{
					allys = new JsonArray();
					hero["allys"] = allys;
				}
				allys.Add(ally);
				JsonObject entry = ally.DeepClone().AsObject();
				entry["type"] = type;
				entry["count"] = 1;
				return entry;
			}
			if (type == "Material")
			{
				foreach (JsonNode node in inventory)
				{
					if ((string)node["id"] == id && (string)node["type"] == type)
					{
						node["count"] = ((int?)node["count"] ?? 0) + count;
						return node.DeepClone().AsObject();
					}
				}
			}
			JsonObject added = new JsonObject
			{
				["item_id"] = itemId,
				["id"] = id,
				["type"] = type,
				["count"] = count,
				["quality"] = quality ?? "",
				["is_lock"] = false,
				["created"] = created,
			};
			inventory.Add(added);
			return added.DeepClone().AsObject();
		}

		// ---- Bag items: inventory.json entries by item_id ----

		static JsonObject FindItem(JsonArray inventory, string itemId)
		{
			foreach (JsonNode item in inventory)
			{
				if ((string)item["item_id"] == itemId)
				{
					return item.AsObject();
				}
			}
			return null;
		}

		// Stores the item's is_lock. 404 for an item not in the bag.
		(int rcode, JsonNode data) ItemLock(JsonObject body)
		{
			JsonArray inventory = Load("inventory.json").AsArray();
			JsonObject item = FindItem(inventory, (string)body["item_id"] ?? "");
			if (item == null)
			{
				return (404, null);
			}
			item["is_lock"] = (bool?)body["is_lock"] ?? false;
			Save("inventory.json", inventory);
			return (0, new JsonObject());
		}

		// Stores who wears the item (is_equip, equip_char = char_id) or that nobody does. When the hero
		// wears it, its appearance's slot ("weapon", "armor_helmet", ...) names the item too, as the
		// character login reads it. 404 for an item not in the bag.
		(int rcode, JsonNode data) ItemChange(JsonObject body)
		{
			JsonArray inventory = Load("inventory.json").AsArray();
			JsonObject item = FindItem(inventory, (string)body["item_id"] ?? "");
			if (item == null)
			{
				return (404, null);
			}
			bool isEquip = (bool?)body["is_equip"] ?? false;
			string charId = (string)body["char_id"] ?? "";
			item["is_equip"] = isEquip;
			if (isEquip)
			{
				item["equip_char"] = charId;
			}
			else
			{
				item.Remove("equip_char");
			}
			Save("inventory.json", inventory);

			JsonObject hero = Load("character.json").AsObject();
			string slot = ((string)body["slot"] ?? "").ToLower();
			if (hero["character"] is JsonObject character && (string)character["id"] == charId
				&& character["appearance"] is JsonObject appearance && appearance.ContainsKey(slot))
			{
				JsonObject worn = new JsonObject { ["id"] = isEquip ? (string)item["id"] : "" };
				if (slot == "weapon")
				{
					worn["level"] = isEquip ? (int?)item["level"] ?? 0 : 0;
				}
				appearance[slot] = worn;
				Save("character.json", hero);
			}
			return (0, new JsonObject());
		}

		// A new ally's stats: level 1, with the hp and mana ally_stats.json gives its id (0 without).
		JsonObject FirstStats(string allyId)
		{
			JsonNode stats = LoadOr("ally_stats.json", new JsonObject())[allyId];
			return new JsonObject
			{
				["level"] = 1,
				["exp"] = 0,
				["hp"] = (int?)stats?["max_hp"] ?? 0,
				["max_hp"] = (int?)stats?["max_hp"] ?? 0,
				["mana"] = (int?)stats?["max_mana"] ?? 0,
				["max_mana"] = (int?)stats?["max_mana"] ?? 0,
			};
		}

		// ---- Entry costs: entry_costs.json gives what starting a quest ("quests": {quest_id: [...]})
		// or a field ("free_fields": {free_field_id: {bag_id: [...]}}) takes from the bag, as [{id, amount}] ----

		// Takes the cost from the inventory's stacks of each id (a stack left empty goes) and lists
		// what was taken as delete_items; null when the bag holds too few, and nothing is taken.
		static JsonArray TakeCost(JsonArray inventory, JsonNode cost)
		{
			JsonArray deleted = new JsonArray();
			foreach (JsonNode one in cost?.AsArray() ?? new JsonArray())
			{
				string id = (string)one["id"];
				int left = (int?)one["amount"] ?? 0;
				foreach (JsonNode item in new List<JsonNode>(inventory))
				{
					if (left <= 0 || (string)item["id"] != id)
					{
						continue;
					}
					int count = (int?)item["count"] ?? 1;
					int taken = Math.Min(count, left);
					left -= taken;
					if (count == taken)
					{
						inventory.Remove(item);
					}
					else
					{
						item["count"] = count - taken;
					}
					deleted.Add(new JsonObject { ["item_id"] = item["item_id"]?.DeepClone(), ["amount"] = taken });
				}
				if (left > 0)
				{
					return null;
				}
			}
			return deleted;
		}

		// ---- Gacha: gacha.json holds the gacha table ("products") and the step-up gachas' steps ----

		// A ticket's draw of the gacha's product, which costs nothing more (see Draw in Server.Shop.cs).
		(int rcode, JsonNode data) GachaTicket(JsonObject body)
		{
			JsonObject product = FindGachaProduct((string)body["gacha_id"], (string)body["product_id"]);
			if (product == null)
			{
				return (404, null);
			}
			JsonArray inventory = Load("inventory.json").AsArray();
			JsonObject hero = Load("character.json").AsObject();
			JsonObject reply = Draw(product, inventory, hero);
			Save("inventory.json", inventory);
			Save("character.json", hero);
			return (0, reply);
		}

		(int rcode, JsonNode data) ShopGachaStep(JsonObject body)
		{
			return (0, new JsonObject { ["steps"] = Load("gacha.json")["steps"]?.DeepClone() ?? new JsonArray() });
		}

		// ---- Lobby production: produces.json gives each produce's material and count ----

		// The material goes to the inventory, and the produce's last_at in the account is stamped now.
		(int rcode, JsonNode data) LobbyReceiveItem(JsonObject body)
		{
			string produceId = (string)body["produce_id"] ?? "";
			if (!(Load("produces.json")[produceId] is JsonObject produce))
			{
				return (404, null);
			}
			int count = (int?)produce["count"] ?? 1;
			JsonArray inventory = Load("inventory.json").AsArray();
			JsonObject material = AddItem(inventory, null, (string)produce["material_id"], "Material", count, "");
			JsonObject account = Load("account.json").AsObject();
			if (!(account["item_produces"] is JsonArray produces))
			{
				produces = new JsonArray();
				account["item_produces"] = produces;
			}
			JsonNode stamp = null;
			foreach (JsonNode node in produces)
			{
				if ((string)node["produce_id"] == produceId)
				{
					stamp = node;
				}
			}
			if (stamp == null)
			{
				stamp = new JsonObject { ["produce_id"] = produceId };
				produces.Add(stamp);
			}
			stamp["last_at"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
			Save("inventory.json", inventory);
			Save("account.json", account);
			return (0, new JsonObject { ["produce_count"] = count, ["new_material"] = material });
		}

		// ---- Quests: quests.json holds each chapter's scenes and each scene's quests ----

		(int rcode, JsonNode data) QuestChapterList(JsonObject body)
		{
			string chapterId = (string)body["chapter_id"] ?? "";
			return (0, Load("quests.json")["chapters"]?[chapterId]?.DeepClone() ?? new JsonArray());
		}

		(int rcode, JsonNode data) QuestList(JsonObject body)
		{
			string sceneId = (string)body["scene_id"] ?? "";
			return (0, Load("quests.json")["scenes"]?[sceneId]?.DeepClone() ?? new JsonArray());
		}

		static JsonObject FindQuest(JsonNode quests, string questId)
		{
			if (quests["scenes"] is JsonObject scenes)
			{
				foreach (KeyValuePair<string, JsonNode> scene in scenes)
				{
					foreach (JsonNode quest in scene.Value.AsArray())
					{
						if ((string)quest["quest_id"] == questId)
						{
							return quest.AsObject();
						}
					}
				}
			}
			return null;
		}

		// Runs the change on the quest asked for, saves, and answers {quest} (and the account if asked).
		(int rcode, JsonNode data) ChangeQuest(JsonObject body, bool withAccount, Action<JsonObject, JsonObject> change)
		{
			JsonObject quests = Load("quests.json").AsObject();
			JsonObject quest = FindQuest(quests, (string)body["quest_id"]);
			if (quest == null)
			{
				return (404, null);
			}
			change(quests, quest);
			Save("quests.json", quests);
			JsonObject reply = new JsonObject { ["quest"] = quest.DeepClone() };
			if (withAccount)
			{
				reply["account"] = Load("account.json");
			}
			return (0, reply);
		}

		// The quest becomes the one in progress, its objectives counted anew; its entry cost leaves
		// the bag. 1300 when the bag holds too few.
		(int rcode, JsonNode data) QuestStart(JsonObject body)
		{
			string questId = (string)body["quest_id"] ?? "";
			JsonArray inventory = Load("inventory.json").AsArray();
			JsonArray deleted = TakeCost(inventory, LoadOr("entry_costs.json", new JsonObject())["quests"]?[questId]);
			if (deleted == null)
			{
				return (1300, null);
			}
			(int rcode, JsonNode data) result = ChangeQuest(body, false, (quests, quest) =>
			{
				quests["current"] = quest["quest_id"].DeepClone();
				quest["objectives"] = new JsonArray();
			});
			if (result.rcode == 0)
			{
				Save("inventory.json", inventory);
				result.data["delete_items"] = deleted;
			}
			return result;
		}

		(int rcode, JsonNode data) QuestConfirm(JsonObject body)
		{
			return ChangeQuest(body, false, (quests, quest) => quest["is_new"] = false);
		}

		// Counts one more of the objective (type, sub_type, id).
		(int rcode, JsonNode data) QuestUpdate(JsonObject body)
		{
			return ChangeQuest(body, false, (quests, quest) =>
			{
				if (!(quest["objectives"] is JsonArray objectives))
				{
					objectives = new JsonArray();
					quest["objectives"] = objectives;
				}
				foreach (JsonNode objective in objectives)
				{
					if ((string)objective["type"] == (string)body["type"] && (string)objective["sub_type"] == (string)body["sub_type"] && (string)objective["id"] == (string)body["id"])
					{
						objective["count"] = ((int?)objective["count"] ?? 0) + 1;
						return;
					}
				}
				objectives.Add(new JsonObject { ["type"] = body["type"]?.DeepClone(), ["sub_type"] = body["sub_type"]?.DeepClone(), ["id"] = body["id"]?.DeepClone(), ["count"] = 1 });
			});
		}

		(int rcode, JsonNode data) QuestComplete(JsonObject body)
		{
			return ChangeQuest(body, true, (quests, quest) =>
			{
				quests["current"] = null;
				quest["is_completed"] = true;
				quest["success_count"] = ((int?)quest["success_count"] ?? 0) + 1;
			});
		}

		(int rcode, JsonNode data) QuestGiveUp(JsonObject body)
		{
			return ChangeQuest(body, true, (quests, quest) => quests["current"] = null);
		}

		// ---- Fields: field.json holds where the player is ----

		// Enters the open field with the bag chosen; the entry cost of the field and bag leaves the
		// bag. 1300 when the bag holds too few.
		(int rcode, JsonNode data) FreeFieldStart(JsonObject body)
		{
			string fieldId = (string)body["free_field_id"] ?? "";
			string bagId = (string)body["bag_id"] ?? "";
			bool known = false;
			foreach (JsonNode field in Load("free_fields.json").AsArray())
			{
				known |= (string)field["free_field_id"] == fieldId;
			}
			if (!known)
			{
				return (404, null);
			}
			JsonArray inventory = Load("inventory.json").AsArray();
			JsonArray deleted = TakeCost(inventory, LoadOr("entry_costs.json", new JsonObject())["free_fields"]?[fieldId]?[bagId]);
			if (deleted == null)
			{
				return (1300, null);
			}
			Save("inventory.json", inventory);
			JsonObject state = LoadOr("field.json", new JsonObject()).AsObject();
			state["free_field_id"] = fieldId;
			state["bag_id"] = bagId;
			Save("field.json", state);
			return (0, new JsonObject { ["free_field_id"] = fieldId, ["bag_id"] = bagId, ["delete_items"] = deleted });
		}

		// ---- Lobby commands ----

		// Moves the session to the channel (0 stays in its own), with the users in it now.
		(int rcode, JsonNode data) ChannelInfo(Session session, JsonObject data)
		{
			int channelId = (int?)data["channel_id"] ?? 0;
			if (channelId != 0)
			{
				session.Channel = channelId;
			}
			return (0, new JsonObject
			{
				["channel_id"] = session.Channel,
				["channel"] = new JsonObject { ["channel_id"] = session.Channel, ["user_list"] = LobbyUsers(session.Channel) },
			});
		}

		// Entering the lobby brings its users, after the reply, and a call for help waiting.
		(int rcode, JsonNode data) EnterService(Session session, JsonObject data)
		{
			string service = (string)data["service"];
			session.InField = service == "Dungeon";
			if (service == "LOBBY")
			{
				session.InLobby = true;
				session.AfterReply.Add(Push("EntryLobby", LobbyUsers(session.Channel)));
				AskForHelp(session);
			}
			return (0, new JsonObject { ["service"] = service });
		}

		// A chat line; a command ("!gold") is only logged, as the stand-in has no cheats.
		(int rcode, JsonNode data) Chat(Session session, JsonObject data)
		{
			Console.WriteLine("LOBBY chat " + (string)data["type"] + ": " + (string)data["msg"]);
			return (0, new JsonObject { ["type"] = data["type"]?.DeepClone(), ["msg"] = data["msg"]?.DeepClone() });
		}

		// Leaves the dungeon: the player is on no map.
		(int rcode, JsonNode data) DungeonLeave(Session session, JsonObject data)
		{
			JsonObject state = LoadOr("field.json", new JsonObject()).AsObject();
			state["map_id"] = null;
			Save("field.json", state);
			session.InField = false;
			return (0, new JsonObject());
		}

		// The player is placed; the duel it is there for starts after the reply (SpawnDuel).
		(int rcode, JsonNode data) FieldPlayerSpawn(Session session, JsonObject data)
		{
			JsonObject state = LoadOr("field.json", new JsonObject()).AsObject();
			state["pos"] = data["pos"]?.DeepClone();
			Save("field.json", state);
			SpawnDuel(session, state);
			return (0, new JsonObject { ["pos"] = data["pos"]?.DeepClone() });
		}

		// Joins a field on the map: the map's data from maps.json, with the field entered.
		(int rcode, JsonNode data) AcceptHelp(Session session, JsonObject data)
		{
			string mapId = (string)data["map_id"] ?? "";
			if (!(Load("maps.json")[mapId] is JsonObject map))
			{
				return (404, null);
			}
			string key = (string)data["field_server_key"];
			int fieldId = (int?)data["field_id"] ?? 0;
			JsonObject state = LoadOr("field.json", new JsonObject()).AsObject();
			state["field_server_key"] = string.IsNullOrEmpty(key) ? "local" : key;
			state["field_id"] = fieldId == 0 ? 1 : fieldId;
			state["help_usn"] = data["help_usn"]?.DeepClone();
			state["map_id"] = mapId;
			Save("field.json", state);
			JsonObject reply = map.DeepClone().AsObject();
			reply["field_server_key"] = state["field_server_key"].DeepClone();
			reply["field_id"] = state["field_id"].DeepClone();
			return (0, reply);
		}

		// The server's clock: seconds since it started.
		(int rcode, JsonNode data) GlobalTime(Session session, JsonObject data)
		{
			return (0, new JsonObject { ["time"] = ServerTime() });
		}

		double ServerTime()
		{
			return m_clock.Elapsed.TotalSeconds;
		}

		// ---- Players: players.json holds the other players, friends.json who is followed ----

		static List<string> UsnList(JsonNode node)
		{
			List<string> list = new List<string>();
			if (node is JsonArray array)
			{
				foreach (JsonNode item in array)
				{
					list.Add((string)item);
				}
			}
			return list;
		}

		static JsonObject FindPlayer(JsonArray players, string usn)
		{
			foreach (JsonNode player in players)
			{
				if ((string)player["account"]["usn"] == usn)
				{
					return player.AsObject();
				}
			}
			return null;
		}

		// The players of the usns, each with its friend state as this account sees it.
		JsonArray Players(List<string> usns)
		{
			JsonArray players = Load("players.json").AsArray();
			JsonNode friends = Load("friends.json");
			List<string> following = UsnList(friends["following"]);
			List<string> followers = UsnList(friends["followers"]);
			JsonArray result = new JsonArray();
			foreach (string usn in usns)
			{
				JsonObject player = FindPlayer(players, usn);
				if (player == null)
				{
					continue;
				}
				player = player.DeepClone().AsObject();
				if (!(player["friend"] is JsonObject friend))
				{
					friend = new JsonObject { ["reuse_left_time"] = 0, ["helped_count"] = 0 };
					player["friend"] = friend;
				}
				friend["is_follow"] = following.Contains(usn);
				friend["is_follower"] = followers.Contains(usn);
				result.Add(player);
			}
			return result;
		}

		// ---- The lobby: lobby.json holds the other users in it and what they say ----

		// The users in the channel.
		JsonArray LobbyUsers(int channel)
		{
			JsonArray users = new JsonArray();
			foreach (JsonObject user in m_lobbyUsers.Values)
			{
				if (UserChannel(user) == channel)
				{
					users.Add(user.DeepClone());
				}
			}
			return users;
		}

		// Watches the data folder: a user edited into lobby.json or friends.json is what other players
		// did, and goes out as pushes.
		async Task WatchData()
		{
			while (!m_stopped)
			{
				await Task.Delay(100);
				List<JsonObject> lobbyPushes;
				List<JsonObject> friendPushes;
				lock (m_lock)
				{
					try
					{
						lobbyPushes = ReadLobby();
						friendPushes = ReadFriends();
					}
					catch (Exception e) when (e is IOException || e is JsonException || e is InvalidOperationException)
					{
						// Caught mid-write; read again next time.
						continue;
					}
				}
				PushTo(true, lobbyPushes);
				PushTo(false, friendPushes);
			}
		}

		// Reads lobby.json if it changed: users who came, left or moved, and new chat lines.
		List<JsonObject> ReadLobby()
		{
			List<JsonObject> pushes = new List<JsonObject>();
			string path = DataPath("lobby.json");
			string text = File.Exists(path) ? File.ReadAllText(path) : "{}";
			if (text == m_lobbyText)
			{
				return pushes;
			}
			JsonNode lobby = JsonNode.Parse(text);
			bool first = m_lobbyText == null;

			Dictionary<string, JsonObject> users = new Dictionary<string, JsonObject>();
			foreach (JsonNode node in lobby["users"]?.AsArray() ?? new JsonArray())
			{
				JsonObject user = node.DeepClone().AsObject();
				string usn = (string)user["usn"];
				user["move_time"] ??= 0;
				int userPushes = pushes.Count;
				if (m_lobbyUsers.TryGetValue(usn, out JsonObject old))
				{
					if (!SamePlace(old, user))
					{
						user["move_time"] = ServerTime();
						pushes.Add(Push(MoveCmd(user), MoveData(user)));
					}
					else
					{
						user["move_time"] = old["move_time"].DeepClone();
					}
					LookPushes(old, user, pushes);
				}
				else if (!first)
				{
					user["move_time"] = ServerTime();
					pushes.Add(Push("AddLobbyUser", new JsonObject { ["usn"] = usn, ["name"] = user["name"]?.DeepClone(), ["pos"] = user["pos"]?.DeepClone() }));
					pushes.Add(Push(MoveCmd(user), MoveData(user)));
				}
				for (int i = userPushes; i < pushes.Count; i++)
				{
					pushes[i]["channel"] = UserChannel(user);
				}
				users[usn] = user;
			}
			foreach (KeyValuePair<string, JsonObject> pair in m_lobbyUsers)
			{
				if (!users.ContainsKey(pair.Key))
				{
					JsonObject push = Push("DelLobbyUser", new JsonObject { ["usn"] = pair.Key });
					push["channel"] = UserChannel(pair.Value);
					pushes.Add(push);
				}
			}

			JsonArray chat = lobby["chat"]?.AsArray() ?? new JsonArray();
			if (!first)
			{
				for (int i = Math.Min(m_lobbyChatCount, chat.Count); i < chat.Count; i++)
				{
					JsonObject line = chat[i].DeepClone().AsObject();
					line["type"] ??= "CHAT_TALK";
					pushes.Add(Push("Chat", line));
				}
			}

			m_lobbyUsers = users;
			m_lobbyChatCount = chat.Count;
			m_lobbyText = text;
			return pushes;
		}

		static bool SamePlace(JsonObject a, JsonObject b)
		{
			return JsonNode.DeepEquals(a["pos"], b["pos"]) && JsonNode.DeepEquals(a["tpos"], b["tpos"]) && (int?)a["move_type"] == (int?)b["move_type"];
		}

		// move_type 0 moves toward tpos; a stopped or spawned user faces tpos.
		static string MoveCmd(JsonObject user)
		{
			return ((int?)user["move_type"] ?? 0) == 0 ? "MoveToTarget" : "MoveStop";
		}

		static JsonObject MoveData(JsonObject user)
		{
			return new JsonObject
			{
				["usn"] = user["usn"].DeepClone(),
				["pos"] = user["pos"]?.DeepClone(),
				["tpos"] = user["tpos"]?.DeepClone(),
				["move_type"] = user["move_type"]?.DeepClone(),
				["move_time"] = user["move_time"].DeepClone(),
			};
		}

		// Reads friends.json if it changed: a new follower is told as Follow, or as FollowBack when
		// this account follows them already.
		List<JsonObject> ReadFriends()
		{
			List<JsonObject> pushes = new List<JsonObject>();
			string path = DataPath("friends.json");
			string text = File.Exists(path) ? File.ReadAllText(path) : "{}";
			if (text == m_friendsText)
			{
				return pushes;
			}
			JsonNode friends = JsonNode.Parse(text);
			List<string> followers = UsnList(friends["followers"]);
			List<string> following = UsnList(friends["following"]);
			if (m_friendsText != null)
			{
				foreach (string usn in followers)
				{
					if (!m_followers.Contains(usn))
					{
						pushes.Add(Push(following.Contains(usn) ? "FollowBack" : "Follow", new JsonObject { ["usn"] = usn }));
					}
				}
			}
			m_followers = followers;
			m_friendsText = text;
			return pushes;
		}

		// ---- Data folder: one JSON file per kind of state, read on each request ----

		string DataPath(string file)
		{
			return Path.Combine(m_dataFolder, file);
		}

		JsonNode Load(string file)
		{
			return JsonNode.Parse(File.ReadAllText(DataPath(file)));
		}

		// A file a request creates when first it stores something there.
		JsonNode LoadOr(string file, JsonNode empty)
		{
			return File.Exists(DataPath(file)) ? Load(file) : empty;
		}

		// For requests that change state, so the next start sees it.
		void Save(string file, JsonNode node)
		{
			// Written beside it and moved in place, so a reader never sees a half-written file.
			string path = DataPath(file);
			File.WriteAllText(path + ".tmp", node.ToJsonString(s_fileOptions) + "\n");
			File.Move(path + ".tmp", path, true);
		}
	}
}
