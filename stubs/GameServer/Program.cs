// Stand-in for the game's server: the command line start; runs until stdin closes or Ctrl+C.
using System;
using System.IO;

namespace GameServer;

public static class Program
{
    public static int Main(string[] args)
    {
        string env = Environment.GetEnvironmentVariable("BELTERIO_SERVER_PORT"), dir = AppContext.BaseDirectory;
        string[] o = [string.IsNullOrEmpty(env) ? "5080" : env, Path.Join(dir, "accounts.json"), Path.Join(dir, "assets")];
        for (int i = 0; i < args.Length; i += 2)
        {
            int k = Array.IndexOf(["--port", "--data", "--assets"], args[i]);
            if (k < 0 || i + 1 == args.Length) o[0] = "";
            else o[k] = args[i + 1];
        }
        if (!int.TryParse(o[0], out int port) || port is < 0 or > 65535)
        {
            Console.Error.WriteLine("Usage: GameServer [--port N] [--data FILE] [--assets DIR]");
            return 2;
        }
        var server = new Server(o[1], o[2]);
        server.Start(port);
        Console.WriteLine($"Game server listening on http://127.0.0.1:{server.Port}");
        // Ctrl+C ends the process as usual; every change is already on disk.
        while (Console.In.ReadLine() != null) { }
        server.Stop();
        return 0;
    }
}
