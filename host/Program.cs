// The start of the program: builds main_menu, then carries out the input lines from standard input or a file.
using System;
using System.IO;

namespace Host
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			TextReader input = args.Length > 0 ? File.OpenText(args[0]) : Console.In;
			// GAME_RANDOM_SEED seeds Unity's Random (the stand-in's) for a replayable galaxy; unset, each run rolls its own.
			if (int.TryParse(Environment.GetEnvironmentVariable("GAME_RANDOM_SEED"), out int seed)) UnityEngine.Random.InitState(seed);
			GameHost host = new GameHost();
			host.Start();
			string line;
			while (!host.QuitRequested && (line = input.ReadLine()) != null)
			{
				string shown = host.Run(line);
				if (shown.Length > 0)
				{
					Console.Out.Write(shown);
					Console.Out.Flush();
				}
			}
			return 0;
		}
	}
}
