// Stand-in for the game's server: answers the client's web requests and lobby socket from a folder of JSON files.
using System;
using System.IO;
using System.Threading;

namespace GameServer
{
	public static class Program
	{
		// dotnet run --project stubs/GameServer -- [port] [dataFolder]
		public static void Main(string[] args)
		{
			int port = args.Length > 0 ? int.Parse(args[0]) : 8090;
			string dataFolder = args.Length > 1 ? args[1] : DefaultDataFolder();
			Server server = Server.Start(port, dataFolder);
			Console.WriteLine("GameServer listening on http://127.0.0.1:" + server.Port + "/ and lobby port " + (server.Port + 1));
			Thread.Sleep(Timeout.Infinite);
		}

		// The data folder beside GameServer.csproj, found going up from the build output.
		static string DefaultDataFolder()
		{
			DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory);
			while (dir != null && !File.Exists(Path.Combine(dir.FullName, "GameServer.csproj")))
			{
				dir = dir.Parent;
			}
			return dir != null ? Path.Combine(dir.FullName, "data") : "data";
		}
	}
}
