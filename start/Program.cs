// The start: plays the engine's part. Loads scene 0 (or the index given), runs frames, and turns
// each line typed on standard input into the player's input (see Commands).
using System;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		Commands.Boot(args.Length > 0 ? int.Parse(args[0]) : 0);
		string line;
		while (!Engine.quitRequested && (line = Console.ReadLine()) != null)
			if (!Commands.Execute(line, Console.Out)) break;
		return 0;
	}
}
