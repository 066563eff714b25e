// Stand-in for Steamworks.NET's SteamGameServer (this host's game server and its listing); Steam is not available here.
namespace Steamworks
{
	public static class SteamGameServer
	{
		internal static string mod_dir = string.Empty, product = string.Empty, game_description = string.Empty, server_name = string.Empty, map_name = string.Empty;
		internal static bool password_protected, heartbeats;
		internal static int max_players, bot_players;

		public static void SetModDir(string pszModDir) { mod_dir = pszModDir; }
		public static void SetProduct(string pszProduct) { product = pszProduct; }
		public static void SetGameDescription(string pszGameDescription) { game_description = pszGameDescription; }
		public static void SetPasswordProtected(bool bPasswordProtected) { password_protected = bPasswordProtected; }
		public static void SetMaxPlayerCount(int cPlayersMax) { max_players = cPlayersMax; }
		public static void SetBotPlayerCount(int cBotplayers) { bot_players = cBotplayers; }
		public static void SetServerName(string pszServerName) { server_name = pszServerName; }
		public static void SetMapName(string pszMapName) { map_name = pszMapName; }
		public static void EnableHeartbeats(bool bActive) { heartbeats = bActive; }

		public static void LogOnAnonymous()
		{
			if (!SteamStandIn.game_server_running || SteamStandIn.game_server_logged_on) return;
			SteamStandIn.game_server_logged_on = true;
			CallbackDispatcher.Post(new SteamServersConnected_t(), true);
			CallbackDispatcher.Post(new GSPolicyResponse_t(), true);
		}

		public static void LogOff()
		{
			if (!SteamStandIn.game_server_logged_on) return;
			SteamStandIn.game_server_logged_on = false;
			CallbackDispatcher.Post(new SteamServersDisconnected_t(), true);
		}

		// Not VAC-secured: there is no anti-cheat here.
		public static bool BSecure() { return false; }

		public static CSteamID GetSteamID() { return SteamStandIn.game_server_running ? SteamStandIn.GameServerId : CSteamID.Nil; }
	}
}
