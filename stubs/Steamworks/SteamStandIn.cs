// Stand-in for the Steam client itself: who the local user is, this host's game server id, the stand-in's shared folder and the other users on this machine (Steam is not available here).
// Each host writes Folder/users/<steamid>.json = {"id", "name", "pid"} at start; other hosts read it for GetFriendPersonaName,
// and a user counts as online (a friend, a live lobby member) while that process runs.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Newtonsoft.Json;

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

		internal sealed class UserFile
		{
			public ulong id;
			public string name;
			public int pid;
		}

		private static bool started;
		private static readonly HashSet<ulong> online_users = new HashSet<ulong>();
		private static readonly Stopwatch since_user_scan = new Stopwatch();

		/// <summary>Writes this user's file and opens the user's P2P port; done once, from SteamAPI.Init or the first pump.</summary>
		internal static void Start()
		{
			lock (gate) {
				if (started) return;
				started = true;
			}
			UserFile me = new UserFile { id = LocalUser.m_SteamID, name = LocalUserName, pid = Environment.ProcessId };
			WriteFileAtomic(Path.Combine(Directory.CreateDirectory(Path.Combine(Folder, "users")).FullName, LocalUser.m_SteamID + ".json"), JsonConvert.SerializeObject(me));
			Endpoint(false);
			if (exit_hooked) return;
			exit_hooked = true;
			AppDomain.CurrentDomain.ProcessExit += (s, e) => { RemoveEndpoint(true); RemoveEndpoint(false); };
		}

		private static bool exit_hooked;

		/// <summary>From SteamAPI.Shutdown: the user signs off as a quitting game does; it leaves its lobbies, its P2P port closes
		/// and what it knew is forgotten, so a game started again in this process begins as a new one would.</summary>
		internal static void Stop()
		{
			List<ulong> mine;
			lock (gate) {
				mine = new List<ulong>();
				foreach (Lobby l in lobbies.Values) if (l.members.Contains(LocalUser.m_SteamID)) mine.Add(l.id);
				lobbies.Clear();
				lobby_search_result.Clear();
				lobby_filters.Clear();
				voice_recording = false;
				voice_buffer.Clear();
				persona_names.Clear();
				persona_names[LocalUser.m_SteamID] = LocalUserName;
				online_users.Clear();
				friends.Clear();
				since_user_scan.Reset();
				started = false;
			}
			foreach (ulong id in mine) ModifyLobby(id, x => RemoveMembers(x, new List<ulong> { LocalUser.m_SteamID }));
			RemoveEndpoint(false);
		}

		/// <summary>Writes through a temporary file and a rename, so readers never see half a file.</summary>
		internal static void WriteFileAtomic(string path, string text)
		{
			string temp = path + "." + Environment.ProcessId + ".tmp";
			File.WriteAllText(temp, text);
			File.Move(temp, path, true);
		}

		internal static UserFile ReadUser(ulong id)
		{
			try {
				return JsonConvert.DeserializeObject<UserFile>(File.ReadAllText(Path.Combine(Folder, "users", id + ".json")));
			} catch (IOException) {
				return null;
			} catch (JsonException) {
				return null;
			}
		}

		private static bool ProcessRuns(int pid)
		{
			try {
				using (Process p = Process.GetProcessById(pid)) return !p.HasExited;
			} catch (ArgumentException) {
				return false;
			} catch (InvalidOperationException) {
				return false;
			}
		}

		/// <summary>Once a second (true when it ran): who of the users on this machine still runs (friends list, online state).</summary>
		internal static bool ScanUsers()
		{
			if (since_user_scan.IsRunning && since_user_scan.ElapsedMilliseconds < 1000) return false;
			since_user_scan.Restart();
			HashSet<ulong> now = new HashSet<ulong>();
			string dir = Path.Combine(Folder, "users");
			if (Directory.Exists(dir)) {
				foreach (string file in Directory.GetFiles(dir, "*.json")) {
					if (!ulong.TryParse(Path.GetFileNameWithoutExtension(file), out ulong id) || id == LocalUser.m_SteamID) continue;
					UserFile u = ReadUser(id);
					if (u != null && ProcessRuns(u.pid)) now.Add(id);
				}
			}
			lock (gate) {
				online_users.Clear();
				online_users.UnionWith(now);
				friends.Clear();
				foreach (ulong id in now) friends.Add(new CSteamID(id));
			}
			return true;
		}

		/// <summary>False only for a user whose file names a process that no longer runs.</summary>
		internal static bool UserAlive(ulong id)
		{
			if (id == LocalUser.m_SteamID) return true;
			UserFile u = ReadUser(id);
			return u == null || ProcessRuns(u.pid);
		}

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
			if (id == GameServerId) return "Server";
			UserFile u = ReadUser(id.m_SteamID);
			if (u == null || u.name == null) return "[unknown]";
			lock (gate) { persona_names[id.m_SteamID] = u.name; }
			return u.name;
		}

		internal static bool IsOnline(CSteamID id)
		{
			lock (gate) { return id == LocalUser || online_users.Contains(id.m_SteamID); }
		}
	}
}
