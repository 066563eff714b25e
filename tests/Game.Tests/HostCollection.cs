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
		}
	}
}
