using System;
using System.IO;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

// Starts the game server stand-in on a free loopback port, on a copy of its data folder.
static class TestServer
{
	// The data folder of the server last started.
	public static string DataFolder;

	public static GameServer.Server Start()
	{
		string root = AppContext.BaseDirectory;
		while (!File.Exists(Path.Combine(root, "Game.sln")))
			root = Path.GetDirectoryName(root);
		string data = Path.Combine(Path.GetTempPath(), "game-server-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(data);
		foreach (string file in Directory.GetFiles(Path.Combine(root, "stubs", "GameServer", "data")))
			File.Copy(file, Path.Combine(data, Path.GetFileName(file)));
		DataFolder = data;
		return GameServer.Server.Start(0, data);
	}

	public static void LoadTables()
	{
		ResourceDB.ClearFlag();
		ResourceDB.Download();
		RunUntil(() => ResourceDB.IsLoadedFinish);
	}

	// The server stand-in, with the client's web requests pointed at it.
	public static GameServer.Server StartServer()
	{
		GameServer.Server server = Start();
		ClientNet.InitNet();
		ClientNet.webServer.BaseURL = "http://127.0.0.1:" + server.Port + "/api";
		return server;
	}

	// The server's account signed in as the character login builds it (its hero, allies and party), with the socket
	// pointed at the server's lobby port.
	public static GameServer.Server SignInWithSocket()
	{
		Engine.NewScene();
		LoadTables();
		GameServer.Server server = StartServer();
		UserAccount.USN = "1";
		UserAccount.LobbyIP = "127.0.0.1";
		UserAccount.LobbyPORT = server.Port + 1;
		bool loaded = false;
		ClientNet.webServer.REQ_CharacterLogin((rcode, data) => PlayerHeros.InitializePlayer(data, () => loaded = true));
		RunUntil(() => loaded);
		return server;
	}

	public static JsonNode ServerData(string file)
	{
		return JsonNode.Parse(File.ReadAllText(Path.Combine(DataFolder, file)));
	}

	// Changes the server's data file, as another player or a setup would.
	public static void EditServerData(string file, Action<JsonNode> edit)
	{
		JsonNode node = ServerData(file);
		edit(node);
		File.WriteAllText(Path.Combine(DataFolder, file), node.ToJsonString());
	}

	// Waits for a T to be up, and gives it.
	public static T Open<T>() where T : UnityEngine.Object
	{
		T found = null;
		RunUntil(() => (found = UnityEngine.Object.FindObjectOfType<T>()) != null);
		return found;
	}

	// Runs frames until done, for at most a few seconds of real time (more on a loaded machine).
	public static void RunUntil(Func<bool> done)
	{
		DateTime end = DateTime.Now.AddSeconds(15);
		while (!done() && DateTime.Now < end)
		{
			EngineLoop.RunFrame();
			System.Threading.Thread.Sleep(1);
		}
		Assert.True(done());
	}
}
