// Host: `dotnet run --project example/Fentalor.Player -- [Scene]` starts the game at Scene (Logo)
// and reads the player's commands, one a line.
using System;
using Fentalor.Stubs;
using Fentalor.Host;

string scene = args.Length > 0 ? args[0] : "Logo";
GameServer server = null;
// ゲームのサーバーはこのマシンの代わりのサーバーへ
if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("UNITY_WWW_HOST")))
{
	server = new GameServer(0);
	Environment.SetEnvironmentVariable("UNITY_WWW_HOST", server.host);
	Console.WriteLine("[server] " + server.host);
}
Player.Start(scene);
string line;
while ((line = Console.ReadLine()) != null && Player.Run(line))
{
}
UnityEngine.EngineHost.Quit();
server?.Stop();
