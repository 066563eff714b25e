// Stand-in for Steamworks.NET's SteamAPI and GameServer entry points (Steam is not available here).
namespace Steamworks
{
	public static class SteamAPI
	{
		public static bool Init()
		{
			SteamStandIn.Start();
			return true;
		}

		/// <summary>Looks at the shared folder and the P2P links for news, then hands out the user-side callbacks queued since the last call; the host calls it every frame.</summary>
		public static void RunCallbacks()
		{
			SteamStandIn.Start();
			SteamStandIn.PollLobbies();
			SteamStandIn.CheckLinks(false);
			CallbackDispatcher.RunFrame(false);
		}

		public static void Shutdown()
		{
			SteamStandIn.Stop();
			CallbackDispatcher.Clear(false);
		}
	}

	public static class GameServer
	{
		/// <summary>Starts this host's game server: it listens for P2P packets on its own port from now on.</summary>
		public static bool Init(uint unIP, ushort usSteamPort, ushort usGamePort, ushort usQueryPort, EServerMode eServerMode, string pchVersionString)
		{
			SteamStandIn.game_server_running = true;
			SteamStandIn.Endpoint(true);
			return true;
		}

		/// <summary>Hands out the game-server callbacks queued since the last call.</summary>
		public static void RunCallbacks()
		{
			SteamStandIn.CheckLinks(true);
			CallbackDispatcher.RunFrame(true);
		}

		public static void Shutdown()
		{
			SteamStandIn.game_server_running = false;
			SteamStandIn.game_server_logged_on = false;
			SteamStandIn.RemoveEndpoint(true);
			CallbackDispatcher.Clear(true);
		}
	}
}
