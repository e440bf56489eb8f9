// Console start of the GameServer stand-in: port from the first argument, else GAMESERVER_PORT, else
// 18080; the optional second argument names the JSON file of resource packs the update check offers.
// Point the game at it with http_proxy=http://127.0.0.1:PORT.
using System;
using System.Threading;

internal static class Program
{
	public static void Main(string[] args)
	{
		string setting = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("GAMESERVER_PORT");
		int port = string.IsNullOrEmpty(setting) ? 18080 : int.Parse(setting);
		GameServer server = new GameServer(port, args.Length > 1 ? args[1] : null);
		server.Log = Console.Out;
		server.Start();
		Console.WriteLine("GameServer listening on 127.0.0.1:" + server.Port + " (run the game with http_proxy=http://127.0.0.1:" + server.Port + ")");
		Thread.Sleep(Timeout.Infinite);
	}
}
