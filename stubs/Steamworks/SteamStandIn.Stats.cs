// Stand-in for Steam's stats, achievements and leaderboards service (Steam is not available here), kept as files in the stand-in's folder.
// Folder/stats/<steamid>.json = {"stats": {name: value}, "achievements": [name]} (written by StoreStats and ResetAllStats),
// Folder/leaderboards/<board name>.json = {"name", "scores": {steamid: score}}; every host on this machine reads the same files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace Steamworks
{
	internal static partial class SteamStandIn
	{
		internal sealed class StatsFile
		{
			public Dictionary<string, double> stats = new Dictionary<string, double>();
			public HashSet<string> achievements = new HashSet<string>();
		}

		internal sealed class LeaderboardFile
		{
			public string name;
			public Dictionary<ulong, int> scores = new Dictionary<ulong, int>();
		}

		/// <summary>The local user's stats as this host holds them: read by RequestCurrentStats, written by StoreStats.</summary>
		private static StatsFile local_stats;
		/// <summary>Leaderboard handles of this process and the board names they stand for.</summary>
		private static readonly Dictionary<ulong, string> leaderboard_names = new Dictionary<ulong, string>();
		private static readonly Dictionary<ulong, List<LeaderboardEntry_t>> downloaded_entries = new Dictionary<ulong, List<LeaderboardEntry_t>>();
		private static ulong next_leaderboard_handle = 1;

		private static string StatsPath(ulong user) { return Path.Combine(Directory.CreateDirectory(Path.Combine(Folder, "stats")).FullName, user + ".json"); }

		private static string BoardPath(string name)
		{
			string file = string.Concat(name.Select(ch => Path.GetInvalidFileNameChars().Contains(ch) ? '_' : ch));
			return Path.Combine(Directory.CreateDirectory(Path.Combine(Folder, "leaderboards")).FullName, file + ".json");
		}

		private static T ReadJson<T>(string path) where T : class
		{
			try {
				return File.Exists(path) ? JsonConvert.DeserializeObject<T>(File.ReadAllText(path)) : null;
			} catch (IOException) {
				return null;
			} catch (JsonException) {
				return null;
			}
		}

		/// <summary>The stats file of a user; null for another user who never stored any.</summary>
		private static StatsFile StatsOf(ulong user)
		{
			if (user == LocalUser.m_SteamID) {
				lock (gate) { return local_stats ??= ReadJson<StatsFile>(StatsPath(user)) ?? new StatsFile(); }
			}
			return ReadJson<StatsFile>(StatsPath(user));
		}

		/// <summary>Reads the local user's stored stats and achievements afresh.</summary>
		internal static void LoadLocalStats()
		{
			StatsFile read = ReadJson<StatsFile>(StatsPath(LocalUser.m_SteamID)) ?? new StatsFile();
			lock (gate) { local_stats = read; }
		}

		internal static bool GetStat(ulong user, string name, out double value)
		{
			value = 0;
			StatsFile stats = StatsOf(user);
			if (stats == null || name == null) return false;
			lock (gate) { stats.stats.TryGetValue(name, out value); }
			return true;
		}

		internal static bool SetStat(string name, double value)
		{
			if (name == null) return false;
			StatsFile stats = StatsOf(LocalUser.m_SteamID);
			lock (gate) { stats.stats[name] = value; }
			return true;
		}

		internal static bool GetAchievement(string name, out bool achieved)
		{
			StatsFile stats = StatsOf(LocalUser.m_SteamID);
			lock (gate) { achieved = name != null && stats.achievements.Contains(name); }
			return name != null;
		}

		internal static bool SetAchievement(string name)
		{
			if (name == null) return false;
			StatsFile stats = StatsOf(LocalUser.m_SteamID);
			lock (gate) { stats.achievements.Add(name); }
			return true;
		}

		private static void WriteLocalStats()
		{
			StatsFile stats = StatsOf(LocalUser.m_SteamID);
			string text;
			lock (gate) { text = JsonConvert.SerializeObject(stats, Formatting.Indented); }
			WriteFileAtomic(StatsPath(LocalUser.m_SteamID), text);
		}

		internal static bool StoreStats()
		{
			WriteLocalStats();
			CallbackDispatcher.Post(new UserStatsStored_t());
			return true;
		}

		internal static bool ResetAllStats(bool achievementsToo)
		{
			StatsFile stats = StatsOf(LocalUser.m_SteamID);
			lock (gate) {
				stats.stats.Clear();
				if (achievementsToo) stats.achievements.Clear();
			}
			WriteLocalStats();
			return true;
		}

		internal static SteamAPICall_t RequestUserStats(CSteamID user)
		{
			SteamAPICall_t call = CallbackDispatcher.NewCall();
			// Stats of a user who never stored any never arrive (as when Steam times out).
			if (StatsOf(user.m_SteamID) != null) {
				CallbackDispatcher.PostResult(call, new UserStatsReceived_t { m_nGameID = AppId.m_AppId, m_eResult = EResult.k_EResultOK, m_steamIDUser = user });
			}
			return call;
		}

		internal static SteamAPICall_t FindLeaderboard(string name)
		{
			SteamAPICall_t call = CallbackDispatcher.NewCall();
			ulong handle;
			lock (gate) {
				handle = leaderboard_names.FirstOrDefault(kv => kv.Value == name).Key;
				if (handle == 0) {
					handle = next_leaderboard_handle++;
					leaderboard_names[handle] = name;
				}
			}
			CallbackDispatcher.PostResult(call, new LeaderboardFindResult_t { m_hSteamLeaderboard = new SteamLeaderboard_t(handle), m_bLeaderboardFound = 1 });
			return call;
		}

		private static string BoardName(SteamLeaderboard_t handle)
		{
			lock (gate) { return leaderboard_names.TryGetValue(handle.m_SteamLeaderboard, out string name) ? name : null; }
		}

		private static List<KeyValuePair<ulong, int>> Ranked(LeaderboardFile board)
		{
			return board.scores.OrderByDescending(kv => kv.Value).ThenBy(kv => kv.Key).ToList();
		}

		internal static SteamAPICall_t UploadLeaderboardScore(SteamLeaderboard_t handle, ELeaderboardUploadScoreMethod method, int score)
		{
			SteamAPICall_t call = CallbackDispatcher.NewCall();
			LeaderboardScoreUploaded_t result = new LeaderboardScoreUploaded_t();
			string name = BoardName(handle);
			if (name != null) {
				string path = BoardPath(name);
				LeaderboardFile board = ReadJson<LeaderboardFile>(path) ?? new LeaderboardFile { name = name };
				ulong me = LocalUser.m_SteamID;
				bool had = board.scores.TryGetValue(me, out int old);
				bool replace = !had || method == ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodForceUpdate || score > old;
				if (replace) board.scores[me] = score;
				WriteFileAtomic(path, JsonConvert.SerializeObject(board, Formatting.Indented));
				result.m_bScoreChanged = (byte)(replace && (!had || old != score) ? 1 : 0);
				result.m_nGlobalRankNew = Ranked(board).FindIndex(kv => kv.Key == me) + 1;
			}
			CallbackDispatcher.PostResult(call, result);
			return call;
		}

		internal static SteamAPICall_t DownloadLeaderboardEntries(SteamLeaderboard_t handle, int start, int end)
		{
			SteamAPICall_t call = CallbackDispatcher.NewCall();
			List<LeaderboardEntry_t> entries = new List<LeaderboardEntry_t>();
			string name = BoardName(handle);
			LeaderboardFile board = name != null ? ReadJson<LeaderboardFile>(BoardPath(name)) : null;
			if (board != null) {
				List<KeyValuePair<ulong, int>> ranked = Ranked(board);
				int me = ranked.FindIndex(kv => kv.Key == LocalUser.m_SteamID);
				if (me >= 0) {
					for (int i = Math.Max(0, me + start); i <= Math.Min(ranked.Count - 1, me + end); i++) {
						entries.Add(new LeaderboardEntry_t { m_steamIDUser = new CSteamID(ranked[i].Key), m_nGlobalRank = i + 1, m_nScore = ranked[i].Value });
					}
				}
			}
			ulong entries_handle;
			lock (gate) {
				entries_handle = next_leaderboard_handle++;
				downloaded_entries[entries_handle] = entries;
			}
			CallbackDispatcher.PostResult(call, new LeaderboardScoresDownloaded_t { m_hSteamLeaderboard = handle, m_hSteamLeaderboardEntries = new SteamLeaderboardEntries_t(entries_handle), m_cEntryCount = entries.Count });
			return call;
		}

		internal static bool GetDownloadedLeaderboardEntry(SteamLeaderboardEntries_t handle, int index, out LeaderboardEntry_t entry)
		{
			entry = new LeaderboardEntry_t();
			lock (gate) {
				if (!downloaded_entries.TryGetValue(handle.m_SteamLeaderboardEntries, out List<LeaderboardEntry_t> list) || index < 0 || index >= list.Count) return false;
				entry = list[index];
				return true;
			}
		}
	}
}
