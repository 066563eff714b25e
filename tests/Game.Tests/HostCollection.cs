using System;
using System.IO;
using Xunit;

namespace Game.Tests
{
	/// <summary>The engine is static: every test that drives the host runs in this one collection, one at a time,
	/// with the game's save folder and the Steam stand-in's folder fresh for the run.</summary>
	[CollectionDefinition("host", DisableParallelization = true)]
	public class HostCollection : ICollectionFixture<FreshFolders> { }

	public class FreshFolders
	{
		public FreshFolders()
		{
			string run = Path.Combine(Path.GetTempPath(), "game_tests_" + Guid.NewGuid().ToString("N"));
			Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(run, "game"));
			Environment.SetEnvironmentVariable("STEAM_STANDIN_DIR", Path.Combine(run, "steam"));
			// A Steam user of this run's own (its P2P port is made from the id), so test runs at the same time do not collide.
			if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("STEAM_USER_ID")))
				Environment.SetEnvironmentVariable("STEAM_USER_ID", (76561190000001000UL + (ulong)(Environment.ProcessId % 8000)).ToString());
		}
	}

	public static class Errors
	{
		/// <summary>What the game wrote to standard error (its logged exceptions) while the action ran.</summary>
		public static string During(Action action)
		{
			StringWriter errors = new StringWriter();
			TextWriter stderr = Console.Error;
			Console.SetError(errors);
			try { action(); }
			finally { Console.SetError(stderr); }
			return errors.ToString();
		}
	}
}
