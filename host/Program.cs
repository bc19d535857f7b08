using System;
using System.IO;

/// <summary>
/// The start: `dotnet run --project host -- [script] [--data folder] [--screen 1280x720] [--seed n]`.
/// Settings may also come from GAME_DATA, GAME_SCREEN and GAME_SEED. Commands are read from the script
/// file, or from standard input without one.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		string script = null;
		string data = Environment.GetEnvironmentVariable("GAME_DATA") ?? "data";
		string screen = Environment.GetEnvironmentVariable("GAME_SCREEN") ?? "1280x720";
		string seed = Environment.GetEnvironmentVariable("GAME_SEED") ?? "0";
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
			else if (args[i] == "--screen" && i + 1 < args.Length) screen = args[++i];
			else if (args[i] == "--seed" && i + 1 < args.Length) seed = args[++i];
			else script = args[i];
		}
		string[] size = screen.Split('x');
		Directory.CreateDirectory(data);
		GameHost host = new GameHost(Path.GetFullPath(data), int.Parse(size[0]), int.Parse(size[1]), int.Parse(seed), Console.WriteLine);
		host.Boot();
		TextReader input = script == null ? Console.In : new StreamReader(script);
		string line;
		while (!host.Quit && (line = input.ReadLine()) != null)
			host.Run(line);
		host.Shutdown();
		return 0;
	}
}
