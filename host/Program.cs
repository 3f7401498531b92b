using System;
using System.IO;
using UnityEngine;

// The start: does Unity's part (builds the scene, runs the player loop) and reads commands.
public static class Program
{
	public static int Main(string[] args)
	{
		string save = Environment.GetEnvironmentVariable("GAME_SAVE_DIR") ?? Path.Combine(Directory.GetCurrentDirectory(), "save");
		TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
		Scene.Build(Path.GetFullPath(save));
		string line;
		bool woken = false;
		while ((line = input.ReadLine()) != null)
		{
			string word = line.Trim().Split(' ')[0];
			if (!woken && word != "set" && word != "network" && word != "" && !word.StartsWith("#"))
			{
				woken = true;
				Engine.Step(1);
			}
			if (!Commands.Run(line)) break;
		}
		Engine.Step(1);
		return 0;
	}
}
