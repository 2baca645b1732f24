// Starts the game in the host: `dotnet run --project host [-- SEED]`, then one command a line on standard input.
using System;

static class Program
{
	static void Main(string[] args)
	{
		int seed = args.Length > 0 ? int.Parse(args[0]) : Environment.TickCount;
		Host.Boot(seed);
		Console.Write(Host.Run("wait 0"));
		Console.WriteLine("ready (seed " + seed + "): tap NAME | touch | drag R,C R,C ... | hold NAME SECONDS | wait SECONDS | show | quit");
		string line;
		while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
			Console.Write(Host.Run(line));
	}
}
