// Stand-in for Steam's stats, achievements and leaderboards service (Steam is not available here), kept in this process.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Steamworks
{
	internal static partial class SteamStandIn
	{
		internal sealed class Leaderboard
		{
			public ulong handle;
			public string name;
			public readonly Dictionary<ulong, int> scores = new Dictionary<ulong, int>();
		}

		/// <summary>Stats by user, then by stat name.</summary>
		internal static readonly Dictionary<ulong, Dictionary<string, double>> user_stats = new Dictionary<ulong, Dictionary<string, double>>();
		internal static readonly HashSet<string> achievements = new HashSet<string>();
		internal static readonly Dictionary<ulong, Leaderboard> leaderboards = new Dictionary<ulong, Leaderboard>();
		private static readonly Dictionary<ulong, List<LeaderboardEntry_t>> downloaded_entries = new Dictionary<ulong, List<LeaderboardEntry_t>>();
		private static ulong next_leaderboard_handle = 1;

		/// <summary>Called after StoreStats and after a leaderboard upload; null does nothing.</summary>
		internal static Action StatsChanged;

		internal static Dictionary<string, double> StatsOf(ulong user, bool create)
		{
			lock (gate) {
				if (!user_stats.TryGetValue(user, out Dictionary<string, double> stats) && create) {
					stats = new Dictionary<string, double>();
					user_stats[user] = stats;
				}
				return stats;
			}
		}

		internal static bool GetStat(ulong user, string name, out double value)
		{
			value = 0;
			Dictionary<string, double> stats = StatsOf(user, user == LocalUser.m_SteamID);
			if (stats == null || name == null) return false;
			lock (gate) { stats.TryGetValue(name, out value); }
			return true;
		}

		internal static bool SetStat(string name, double value)
		{
			if (name == null) return false;
			Dictionary<string, double> stats = StatsOf(LocalUser.m_SteamID, true);
			lock (gate) { stats[name] = value; }
			return true;
		}

		internal static bool StoreStats()
		{
			CallbackDispatcher.Post(new UserStatsStored_t());
			StatsChanged?.Invoke();
			return true;
		}

		internal static bool ResetAllStats(bool achievementsToo)
		{
			lock (gate) {
				StatsOf(LocalUser.m_SteamID, true).Clear();
				if (achievementsToo) achievements.Clear();
			}
			return true;
		}

		internal static SteamAPICall_t RequestUserStats(CSteamID user)
		{
			SteamAPICall_t call = CallbackDispatcher.NewCall();
			// Stats of a user this host knows nothing of never arrive (as when Steam times out).
			if (StatsOf(user.m_SteamID, user == LocalUser) != null) {
				CallbackDispatcher.PostResult(call, new UserStatsReceived_t { m_nGameID = AppId.m_AppId, m_eResult = EResult.k_EResultOK, m_steamIDUser = user });
			}
			return call;
		}

		internal static SteamAPICall_t FindLeaderboard(string name)
		{
			SteamAPICall_t call = CallbackDispatcher.NewCall();
			Leaderboard board;
			lock (gate) {
				board = leaderboards.Values.FirstOrDefault(b => b.name == name);
				if (board == null) {
					board = new Leaderboard { handle = next_leaderboard_handle++, name = name };
					leaderboards[board.handle] = board;
				}
			}
			CallbackDispatcher.PostResult(call, new LeaderboardFindResult_t { m_hSteamLeaderboard = new SteamLeaderboard_t(board.handle), m_bLeaderboardFound = 1 });
			return call;
		}

		private static List<KeyValuePair<ulong, int>> Ranked(Leaderboard board)
		{
			return board.scores.OrderByDescending(kv => kv.Value).ThenBy(kv => kv.Key).ToList();
		}

		internal static SteamAPICall_t UploadLeaderboardScore(SteamLeaderboard_t handle, ELeaderboardUploadScoreMethod method, int score)
		{
			SteamAPICall_t call = CallbackDispatcher.NewCall();
			LeaderboardScoreUploaded_t result = new LeaderboardScoreUploaded_t();
			lock (gate) {
				if (leaderboards.TryGetValue(handle.m_SteamLeaderboard, out Leaderboard board)) {
					ulong me = LocalUser.m_SteamID;
					bool had = board.scores.TryGetValue(me, out int old);
					bool replace = !had || method == ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodForceUpdate || score > old;
					if (replace) board.scores[me] = score;
					result.m_bScoreChanged = (byte)(replace && (!had || old != score) ? 1 : 0);
					result.m_nGlobalRankNew = Ranked(board).FindIndex(kv => kv.Key == me) + 1;
				}
			}
			CallbackDispatcher.PostResult(call, result);
			StatsChanged?.Invoke();
			return call;
		}

		internal static SteamAPICall_t DownloadLeaderboardEntries(SteamLeaderboard_t handle, int start, int end)
		{
			SteamAPICall_t call = CallbackDispatcher.NewCall();
			List<LeaderboardEntry_t> entries = new List<LeaderboardEntry_t>();
			ulong entries_handle;
			lock (gate) {
				if (leaderboards.TryGetValue(handle.m_SteamLeaderboard, out Leaderboard board)) {
					List<KeyValuePair<ulong, int>> ranked = Ranked(board);
					int me = ranked.FindIndex(kv => kv.Key == LocalUser.m_SteamID);
					if (me >= 0) {
						for (int i = Math.Max(0, me + start); i <= Math.Min(ranked.Count - 1, me + end); i++) {
							entries.Add(new LeaderboardEntry_t { m_steamIDUser = new CSteamID(ranked[i].Key), m_nGlobalRank = i + 1, m_nScore = ranked[i].Value });
						}
					}
				}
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
