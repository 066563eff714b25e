// Stand-in for the Steam client itself: who the local user is, this host's game server id and the stand-in's shared folder (Steam is not available here).
using System;
using System.Collections.Generic;
using System.IO;

namespace Steamworks
{
	/// <summary>
	/// The one place the Steam API stand-ins keep their state. Each running host is one Steam user
	/// (STEAM_USER_ID, STEAM_USER_NAME) and may run one game server. Split by area:
	/// SteamStandIn.P2P.cs (packets), SteamStandIn.Lobbies.cs, SteamStandIn.Stats.cs, SteamStandIn.Workshop.cs.
	/// </summary>
	internal static partial class SteamStandIn
	{
		internal static readonly object gate = new object();

		internal static readonly CSteamID LocalUser = new CSteamID(ReadUserId());
		internal static readonly string LocalUserName = Environment.GetEnvironmentVariable("STEAM_USER_NAME") is string n && n.Length > 0 ? n : "Player";
		// Anonymous game-server account (universe 1, account type 4) numbered after the user who hosts it.
		internal static readonly CSteamID GameServerId = new CSteamID(0x0140000000000000UL | (LocalUser.m_SteamID & 0xFFFFFFFFUL));
		internal static readonly AppId_t AppId = new AppId_t(uint.TryParse(Environment.GetEnvironmentVariable("STEAM_APP_ID"), out uint app) ? app : 573490u);

		/// <summary>Shared folder of the stand-in (STEAM_STANDIN_DIR, default under the temp folder).</summary>
		internal static string Folder
		{
			get {
				string dir = Environment.GetEnvironmentVariable("STEAM_STANDIN_DIR");
				if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Path.GetTempPath(), "steam_standin");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}

		internal static bool game_server_running;
		internal static bool game_server_logged_on;

		/// <summary>Names of the users this host knows of (itself, lobby members, peers).</summary>
		internal static readonly Dictionary<ulong, string> persona_names = new Dictionary<ulong, string> { { LocalUser.m_SteamID, LocalUserName } };
		/// <summary>Friends of the local user; filled by whatever learns of other users.</summary>
		internal static readonly List<CSteamID> friends = new List<CSteamID>();

		internal static bool voice_recording;
		/// <summary>Recorded voice bytes waiting for GetVoice; filled by whatever records.</summary>
		internal static readonly List<byte> voice_buffer = new List<byte>();

		private static ulong ReadUserId()
		{
			string s = Environment.GetEnvironmentVariable("STEAM_USER_ID");
			return ulong.TryParse(s, out ulong id) && id != 0 ? id : 76561190000000001UL;
		}

		internal static string NameOf(CSteamID id)
		{
			lock (gate) {
				if (persona_names.TryGetValue(id.m_SteamID, out string name)) return name;
			}
			return id == GameServerId ? "Server" : "[unknown]";
		}

		internal static bool IsOnline(CSteamID id)
		{
			lock (gate) { return persona_names.ContainsKey(id.m_SteamID); }
		}
	}
}
