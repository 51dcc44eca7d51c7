// Stand-in for the game's server: the web listener, the lobby socket, the handlers behind them, and the pushes that edits of its data folder stand for.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Diagnostics;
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
	public class Server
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
			};

			// Lobby socket commands.
			m_commands = new Dictionary<string, Func<Session, JsonObject, (int rcode, JsonNode data)>>
			{
				["ChannelInfo"] = ChannelInfo,
				["EnterService"] = EnterService,
				["GlobalTime"] = GlobalTime,
			};
		}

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
					server.Stop();
					if (port != 0 || tries == 20)
					{
						throw;
					}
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

		// ---- Lobby commands ----

		// The channel, with the users in the lobby now.
		(int rcode, JsonNode data) ChannelInfo(Session session, JsonObject data)
		{
			int channelId = (int?)data["channel_id"] ?? 0;
			if (channelId == 0)
			{
				channelId = 1;
			}
			return (0, new JsonObject
			{
				["channel_id"] = channelId,
				["channel"] = new JsonObject { ["channel_id"] = channelId, ["user_list"] = LobbyUsers() },
			});
		}

		// Entering the lobby brings its users, after the reply.
		(int rcode, JsonNode data) EnterService(Session session, JsonObject data)
		{
			string service = (string)data["service"];
			if (service == "LOBBY")
			{
				session.InLobby = true;
				session.AfterReply.Add(Push("EntryLobby", LobbyUsers()));
			}
			return (0, new JsonObject { ["service"] = service });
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

		JsonArray LobbyUsers()
		{
			JsonArray users = new JsonArray();
			foreach (JsonObject user in m_lobbyUsers.Values)
			{
				users.Add(user.DeepClone());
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
				}
				else if (!first)
				{
					user["move_time"] = ServerTime();
					pushes.Add(Push("AddLobbyUser", new JsonObject { ["usn"] = usn, ["name"] = user["name"]?.DeepClone(), ["pos"] = user["pos"]?.DeepClone() }));
					pushes.Add(Push(MoveCmd(user), MoveData(user)));
				}
				users[usn] = user;
			}
			foreach (string usn in m_lobbyUsers.Keys)
			{
				if (!users.ContainsKey(usn))
				{
					pushes.Add(Push("DelLobbyUser", new JsonObject { ["usn"] = usn }));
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

		// For requests that change state, so the next start sees it.
		void Save(string file, JsonNode node)
		{
			File.WriteAllText(DataPath(file), node.ToJsonString(s_fileOptions) + "\n");
		}
	}
}
