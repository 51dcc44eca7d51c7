// Stand-in for the game's server: the web listener, the lobby socket, and the handlers behind them.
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
using System.Threading.Tasks;

namespace GameServer
{
	public class Server
	{
		static readonly JsonSerializerOptions s_fileOptions = new JsonSerializerOptions { WriteIndented = true, IndentCharacter = '\t', IndentSize = 1, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		readonly string m_dataFolder;
		readonly object m_lock = new object();
		readonly Stopwatch m_clock = Stopwatch.StartNew();
		readonly List<TcpClient> m_clients = new List<TcpClient>();
		readonly Dictionary<string, Func<JsonObject, (int rcode, JsonNode data)>> m_requests;
		readonly Dictionary<string, Func<JsonObject, (int rcode, JsonNode data)>> m_commands;
		HttpListener m_http;
		TcpListener m_lobby;

		public int Port { get; private set; }

		Server(string dataFolder)
		{
			m_dataFolder = Path.GetFullPath(dataFolder);

			// Web requests: POST /api/{Name}.
			m_requests = new Dictionary<string, Func<JsonObject, (int rcode, JsonNode data)>>
			{
				["FreeFieldList"] = FreeFieldList,
				["OptionUpdate"] = OptionUpdate,
			};

			// Lobby socket commands.
			m_commands = new Dictionary<string, Func<JsonObject, (int rcode, JsonNode data)>>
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
			_ = server.ServeHttp(server.m_http);
			_ = server.ServeLobby(server.m_lobby);
			return server;
		}

		public void Stop()
		{
			m_http?.Close();
			m_lobby?.Stop();
			lock (m_clients)
			{
				foreach (TcpClient client in m_clients)
				{
					client.Dispose();
				}
				m_clients.Clear();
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

		// Looks the name up, runs its handler (one at a time) and logs one line.
		(int rcode, JsonNode data) Handle(Dictionary<string, Func<JsonObject, (int rcode, JsonNode data)>> handlers, string kind, string name, JsonObject body)
		{
			if (!handlers.TryGetValue(name, out Func<JsonObject, (int rcode, JsonNode data)> handler))
			{
				Console.WriteLine(kind + " " + name + " -> 404 (unknown)");
				return (404, null);
			}
			(int rcode, JsonNode data) result;
			try
			{
				lock (m_lock)
				{
					result = handler(body);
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
				(rcode, data) = Handle(m_requests, request.HttpMethod, path.Substring(5), body);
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
				lock (m_clients)
				{
					m_clients.Add(client);
				}
				_ = Task.Run(() => ServeClient(client));
			}
		}

		// {"cmd","seq","data"} in; {"cmd","seq","rcode","data"} out. A push would have seq 0.
		async Task ServeClient(TcpClient client)
		{
			try
			{
				NetworkStream stream = client.GetStream();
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
					(int rcode, JsonNode replyData) = Handle(m_commands, "LOBBY", cmd, data);
					await Send(stream, new JsonObject { ["cmd"] = cmd, ["seq"] = seq, ["rcode"] = rcode, ["data"] = replyData });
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
				lock (m_clients)
				{
					m_clients.Remove(client);
				}
				client.Dispose();
			}
		}

		static async Task Send(NetworkStream stream, JsonObject message)
		{
			byte[] payload = Encoding.UTF8.GetBytes(message.ToJsonString());
			byte[] frame = new byte[4 + payload.Length];
			BinaryPrimitives.WriteInt32LittleEndian(frame, payload.Length);
			payload.CopyTo(frame, 4);
			await stream.WriteAsync(frame);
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

		// ---- Lobby commands ----

		(int rcode, JsonNode data) ChannelInfo(JsonObject data)
		{
			int channelId = (int?)data["channel_id"] ?? 0;
			return (0, new JsonObject { ["channel_id"] = channelId == 0 ? 1 : channelId, ["user_list"] = new JsonArray() });
		}

		(int rcode, JsonNode data) EnterService(JsonObject data)
		{
			return (0, new JsonObject { ["service"] = (string)data["service"] });
		}

		// The server's clock: seconds since it started.
		(int rcode, JsonNode data) GlobalTime(JsonObject data)
		{
			return (0, new JsonObject { ["time"] = m_clock.Elapsed.TotalSeconds });
		}

		// ---- Data folder: one JSON file per kind of state, read on each request ----

		JsonNode Load(string file)
		{
			return JsonNode.Parse(File.ReadAllText(Path.Combine(m_dataFolder, file)));
		}

		// For requests that change state, so the next start sees it.
		void Save(string file, JsonNode node)
		{
			File.WriteAllText(Path.Combine(m_dataFolder, file), node.ToJsonString(s_fileOptions) + "\n");
		}
	}
}
