// Starts the game in the host: `dotnet run --project host [-- SEED [PROFILE]]`, then one command a line on standard
// input. PROFILE is a file that keeps the PlayerPrefs between starts; without it the profile is new and in memory.
using System;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		int seed = args.Length > 0 ? int.Parse(args[0]) : Environment.TickCount;
		if (args.Length > 1)
			PlayerPrefs.Load(args[1]);
		Host.Boot(seed, args.Length < 2);
		Console.Write(Host.Run("wait 0"));
		Console.WriteLine("ready (seed " + seed + "): " + Host.Commands);
		string line;
		while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
			Console.Write(Host.Run(line));
		// The app ends: Unity writes the PlayerPrefs.
		PlayerPrefs.Save();
	}
}
